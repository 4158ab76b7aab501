/*
 * Fills the course information view from a CourseInfo record: the course name, the score text and
 * star row, the description, and the cover image fetched through RSShellFun.GetOnlineImg.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace onlineClass.VLCView
{
    /// <summary>
    /// CourseInfoPage.xaml 的交互逻辑
    /// </summary>
    public partial class CourseInfoPage : UserControl
    {
        public CourseInfoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化课程基本信息
        /// </summary>
        /// <param name="courseInfo"></param>
        public void InitCourseInfo(RSShellData.CourseInfo courseInfo)
        {
            //显示课程名称
            this.LabCourseName.Content = courseInfo.m_strCourseName;

            //课程是否收藏
            if (courseInfo.m_iCollected == 0)
            {
                Application.Current.FindResource("VideoWinUserInfoLikeBtn").ToString();
            }
            else
            {
                Application.Current.FindResource("VideoWinUserInfoLikedBtn").ToString();
            }

            //读取课程评分
            if (courseInfo.m_iCourseScore <= 5 && courseInfo.m_iCourseScore >= 0)
            {
                // A score from 0 to 5 is shown as the number followed by the "Score" resource
                // text. Any other value leaves both the label and the stars as they were.
                this.LabScore.Content = string.Format("{0}{1}", courseInfo.m_iCourseScore, Application.Current.FindResource("Score").ToString());
                
                //设置课程评分星星
                for (int index = 0; index < this.SpScore.Children.Count; index++)
                {
                    if (this.SpScore.Children[index].GetType() == typeof(Image))
                    {
                        string strStarName = (this.SpScore.Children[index]as Image).Name;
                        // Each star Image's Name must end in one digit giving its rank, and a star
                        // is filled when that rank is at most the score. For score 3, stars ending
                        // 1 to 3 are filled and 4 and 5 are empty. int.Parse throws if a name ends
                        // in a non-digit.
                        if (int.Parse(strStarName.Substring(strStarName.Length-1,1)) <= courseInfo.m_iCourseScore)
                        {
                            (this.SpScore.Children[index] as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar.png"));
                        }
                        else
                        {
                            (this.SpScore.Children[index] as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar_N.png"));
                        }
                    }


                }

            }

            // The description and cover are set whether or not the score was in range.
            this.tbShowMultiLine.Text = courseInfo.m_strCourseInfo;
            this.ImgCover.Source = RSShellFun.GetOnlineImg(courseInfo.m_strCoverUrl);

        }
    }
}
