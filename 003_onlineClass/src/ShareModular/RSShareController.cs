/*
 * Builds the two course-sharing dialogs, a share-link window and a share-poster window. Each
 * method casts its argument to VideoPlayModelstandard and calls Get3ClassesShareLinkQRCodeUrl
 * before reading m_ShareLinkQRCodeUrl. It then fills localized format strings from application
 * resources with the user's name, the course type, speaker, name and introduction, and shows the
 * window modally. Both methods read the shared RSShellData user fields and treat m_iCourseType as
 * a 1-based index into g_strCourseType.
 */
using System.Windows;
using System.Windows.Controls;
using onlineClass.VLCViewModel;
using System.Security.Cryptography;

namespace onlineClass.ShareModular
{
    public class RSShareController
    {
        public void CreateShareLinkView(object data)
        {
            // The argument must be a VideoPlayModelstandard; any other type throws
            // InvalidCastException here.
            VideoPlayModelstandard tempdata = (VideoPlayModelstandard)data;
            // Called first because m_ShareLinkQRCodeUrl is read afterwards, in the title format
            // below.
            tempdata.Get3ClassesShareLinkQRCodeUrl();
            RSUrlLinkView urllink = new RSUrlLinkView();
            string tempname = RSShellData.g_UserRealName;
            // m_iCourseType is 1-based: a value of 1 selects g_strCourseType[0], while 0 or a
            // value past the array length throws IndexOutOfRangeException.
            string temptype = RSShellData.g_strCourseType[tempdata.m_CourseCommonForLivingPreview.m_iCourseType - 1];
            string temptitle = string.Format((Application.Current.FindResource("ShareLinkFormat").ToString()), tempname, temptype, tempdata.m_ShareLinkQRCodeUrl);
            string strspeaker = string.Format((Application.Current.FindResource("ShareLinkSpeakerFormat").ToString()), tempdata.m_CourseCommonForLivingPreview.m_strSpeaker);
            string strcoursecontent = string.Format((Application.Current.FindResource("ShareLinkContentFormat").ToString()), tempdata.m_CourseCommonForLivingPreview.m_strCourseName);
            urllink.Init(temptitle, strspeaker, strcoursecontent);
            // ShowDialog blocks this call until the user closes the window.
            urllink.ShowDialog();
        }

        public void CreateShareBillView(object data)
        {
            VideoPlayModelstandard tempdata = (VideoPlayModelstandard)data;
            tempdata.Get3ClassesShareLinkQRCodeUrl();
            RSShareBillView sharebillview = new RSShareBillView();
            string tempname = RSShellData.g_UserRealName;
            string temptitle = string.Format((Application.Current.FindResource("ShareBillFormat").ToString()), RSShellData.g_strCourseType[tempdata.m_CourseCommonForLivingPreview.m_iCourseType - 1]);
            string tempsharelinkqrcode = tempdata.m_ShareLinkQRCodeUrl;
            string tempnamestr = string.Format((Application.Current.FindResource("ShareBillCourseNameFormat").ToString()), tempdata.m_CourseCommonForLivingPreview.m_strCourseName);
            // A null or empty introduction is replaced by the ShareBillCourseContentNull resource
            // text before formatting.
            string tempcoursecontentstr = string.Format((Application.Current.FindResource("ShareBillCourseContentFormat").ToString()), (tempdata.m_CourseCommonForLivingPreview.m_strCourseIntroduce == null || tempdata.m_CourseCommonForLivingPreview.m_strCourseIntroduce == "") ? Application.Current.FindResource("ShareBillCourseContentNull").ToString() : tempdata.m_CourseCommonForLivingPreview.m_strCourseIntroduce);
            string coverurl = tempdata.m_CourseCommonForLivingPreview.m_strCoverUrl;
            string tempheadimg = RSShellData.g_UserHeadImgPath;
            sharebillview.Init(tempheadimg, tempname, temptitle, coverurl, tempnamestr, tempcoursecontentstr, tempsharelinkqrcode, tempdata.m_CourseCommonForLivingPreview.m_strCourseName);
            sharebillview.ShowDialog();
        }
    }
}
