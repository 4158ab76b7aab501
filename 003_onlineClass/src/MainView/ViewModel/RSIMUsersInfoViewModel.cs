/*
 * Holds one user's contact and profile details for display. These are three integer IDs (GroupId,
 * UserID, PrimaryKeyId), a member weight, name and nickname, a header image string, school, sex,
 * position, department, phone number and email. Each setter stores the value as given and always
 * raises PropertyChanged, so a shown profile updates in place. Unset integers stay 0 and unset
 * strings stay null, and bindings show these as they are. Nothing checks formats, so a phone
 * number or email is kept exactly as assigned.
 */
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    public class RSIMUsersInfoViewModel : INotifyPropertyChanged
    {
        private int m_iGroupId;
        private int m_imemberWeight;
        private string m_strName;
        private string m_strNickName;
        private string m_strHeader;
        private int m_iUserid;
        private int m_iPrimaryKeyId;
        private string m_strSchool;
        private string m_strSex;
        private string m_strPosition;
        private string m_strDepartment;
        private string m_strPhoneNumber;
        private string m_strEmail;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is public, so other code can force a refresh by name. It does nothing when no
        /// handler is attached.
        /// </summary>
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// 班级
        /// </summary>
        public int GroupId
        {
            get
            {
                return m_iGroupId;
            }
            set
            {
                m_iGroupId = value;
                // GroupId, UserID and PrimaryKeyId are independent. Setting one never changes
                // another.
                SetPropertyChanged("GroupId");
            }
        }


        public int MemberWeight
        {
            get
            {
                return m_imemberWeight;
            }
            set
            {
                // Any int is accepted. Nothing here limits or checks the value.
                m_imemberWeight = value;
                SetPropertyChanged("MemberWeight");
            }
        }

        public string StrName
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
                SetPropertyChanged("StrName");
            }
        }

        public string StrNickName
        {
            get
            {
                return m_strNickName;
            }
            set
            {
                m_strNickName = value;
                // StrName and StrNickName are stored separately. Nothing falls back from one to
                // the other when either is null or empty.
                SetPropertyChanged("StrNickName");
            }
        }

        public string ImgHeader
        {
            get
            {
                return m_strHeader;
            }
            set
            {
                m_strHeader = value;
                // The header is kept as a plain string. It is neither loaded nor checked here.
                SetPropertyChanged("ImgHeader");
            }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        public int UserID
        {
            get
            {
                return m_iUserid;
            }
            set
            {
                m_iUserid = value;
                // Raises even when the ID is unchanged.
                SetPropertyChanged("UserID");
            }
        }


        public int PrimaryKeyId
        {
            get
            {
                return m_iPrimaryKeyId;
            }
            set
            {
                m_iPrimaryKeyId = value;
                SetPropertyChanged("PrimaryKeyId");
            }
        }

        public string StrSchool
        {
            get
            {
                return m_strSchool;
            }
            set
            {
                m_strSchool = value;
                SetPropertyChanged("StrSchool");
            }
        }

        public string StrSex
        {
            get
            {
                return m_strSex;
            }
            set
            {
                m_strSex = value;
                // Stored as free text, not a flag or enum, so any string is accepted.
                SetPropertyChanged("StrSex");
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public string StrPosition
        {
            get
            {
                return m_strPosition;
            }
            set
            {
                m_strPosition = value;
                SetPropertyChanged("StrPosition");
            }
        }

        public string StrDepartment
        {
            get
            {
                return m_strDepartment;
            }
            set
            {
                m_strDepartment = value;
                SetPropertyChanged("StrDepartment");
            }
        }

        public string StrPhoneNumber
        {
            get
            {
                return m_strPhoneNumber;
            }
            set
            {
                m_strPhoneNumber = value;
                // Phone number and email are stored unvalidated, and empty strings are kept as
                // empty.
                SetPropertyChanged("StrPhoneNumber");
            }
        }

        public string StrEmail
        {
            get
            {
                return m_strEmail;
            }
            set
            {
                m_strEmail = value;
                SetPropertyChanged("StrEmail");
            }
        }
    }
}
