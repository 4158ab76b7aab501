/*
 * Holds the state of a profile-editing screen as bindable properties: plain fields for text
 * values, an image for the avatar, observable collections for option lists and schools, and
 * integer ids for the chosen sex, ethnicity and political option. Every setter stores the new
 * value and then raises PropertyChanged with the property's own name, so a WPF binding refreshes
 * whichever control shows it. Datedict and the nested Schools class follow the same pattern for
 * single items, so changes inside an option or school entry also notify. Nothing here loads,
 * checks or saves data; callers fill and read the properties.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace onlineClass.UserHead
{
    public class ChangeUserInfoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with none, a set just stores the
        /// value. The string must match the property name exactly, because bindings look properties
        /// up by that name. No comparison with the old value is made, so setting the same value
        /// again still notifies.
        /// </summary>
        private void SetPropertyChanged(string str)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// Replacing the whole collection notifies through PropertyChanged, but adding or removing
        /// items does not go through this setter: ObservableCollection reports those changes
        /// through its own CollectionChanged event. The collection starts empty rather than null,
        /// so a binding can show it before any data arrives.
        /// </summary>
        private ObservableCollection<Datedict> m_ListInterest = new ObservableCollection<Datedict>();
        public ObservableCollection<Datedict> ListInterest
        {
            get { return m_ListInterest; }
            set
            {
                m_ListInterest = value;
                SetPropertyChanged("ListInterest");
            }
        }

        private ObservableCollection<Datedict> m_ListPolitical = new ObservableCollection<Datedict>();
        public ObservableCollection<Datedict> ListPolitical
        {
            get { return m_ListPolitical; }
            set
            {
                m_ListPolitical = value;
                SetPropertyChanged("ListPolitical");
            }
        }

        private ObservableCollection<Datedict> m_National = new ObservableCollection<Datedict>();
        /// <summary>
        /// The property name differs from its field m_National; the notified string "ListNationals"
        /// follows the property name, which is what bindings resolve.
        /// </summary>
        public ObservableCollection<Datedict> ListNationals
        {
            get { return m_National; }
            set
            {
                m_National = value;
                SetPropertyChanged("ListNationals");
            }
        }


        private ObservableCollection<Datedict> m_Sex = new ObservableCollection<Datedict>();
        public ObservableCollection<Datedict> ListSex
        {
            get { return m_Sex; }
            set
            {
                m_Sex = value;
                SetPropertyChanged("ListSex");
            }
        }

        /// <summary>
        /// Starts at -1, unlike SelectId, which starts at 0. Nothing in this class ties the value
        /// to an entry in ListSex, whose ID values are strings, so any conversion between the two
        /// happens outside.
        /// </summary>
        private int m_iSelectIdSex = -1;
        public int SelectSexId
        {
            get { return m_iSelectIdSex; }
            set
            {
                m_iSelectIdSex = value;
                SetPropertyChanged("SelectSexId");
            }
        }

        private int m_iSelectIdNational = -1;
        public int SelectNationalId
        {
            get { return m_iSelectIdNational; }
            set
            {
                m_iSelectIdNational = value;
                SetPropertyChanged("SelectNationalId");
            }
        }

        private int m_iSelectIdPolitical = -1;
        public int SelectPoliticallId
        {
            get { return m_iSelectIdPolitical; }
            set
            {
                m_iSelectIdPolitical = value;
                // The notified name keeps the property's spelling with the doubled l. Changing one
                // without the other would leave bindings on this property without updates.
                SetPropertyChanged("SelectPoliticallId");
            }
        }

        /// <summary>
        /// One school entry, nested inside the view model. It has its own PropertyChanged, so edits
        /// to a single entry in ListSchools refresh its row without replacing the collection.
        /// </summary>
        public class Schools : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private void SetPropertyChanged(string str)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(str));
                }
            }

            private int m_iUserID;
            public int iUserid
            {
                get { return m_iUserID; }
                set
                {
                    m_iUserID = value;
                    SetPropertyChanged("iUserid");
                }
            }

            private string m_strSchoolName;
            public string strSchoolName
            {
                get { return m_strSchoolName; }
                set
                {
                    m_strSchoolName = value;
                    SetPropertyChanged("strSchoolName");
                }
            }

            private int m_iSchoolID;
            public int iSchoolID
            {
                get { return m_iSchoolID; }
                set
                {
                    m_iSchoolID = value;
                    SetPropertyChanged("iSchoolID");
                }
            }
        }

        /// <summary>
        /// Starts at the int default of 0, unlike the three -1 selection ids above.
        /// </summary>
        private int m_iSelectId;
        public int SelectId
        {
            get { return m_iSelectId; }
            set
            {
                m_iSelectId = value;
                SetPropertyChanged("SelectId");
            }
        }

        /// <summary>
        /// Holds the displayed avatar image. It is separate from the UserHead string below, and
        /// neither setter updates the other, so a caller that changes one must set the other itself
        /// if both are bound.
        /// </summary>
        private ImageSource m_ImgHead;
        public ImageSource ImgHeadSource
        {
            get { return m_ImgHead ; }
            set
            {
                m_ImgHead = value;
                SetPropertyChanged("ImgHeadSource");
            }
        }

        private ObservableCollection<Schools> m_Schools = new ObservableCollection<Schools>();
        public ObservableCollection<Schools> ListSchools
        {
            get { return m_Schools ; }
            set
            {
                m_Schools = value;
                SetPropertyChanged("ListSchools");
            }
        }

        #region 用户基本信息
        private string m_UserHead;
        public string UserHead
        {
            get { return m_UserHead ; }
            set
            {
                m_UserHead = value;
                SetPropertyChanged("UserHead");
            }
        }

        /// <summary>
        /// Every text field in this region starts as null and is stored exactly as given.
        /// </summary>
        private string m_strUserName;
        public string strUserName
        {
            get { return m_strUserName; }
            set
            {
                m_strUserName = value;
                SetPropertyChanged("strUserName");
            }
        }

        private string m_strUserAlias;
        public string UserAlias
        {
            get { return m_strUserAlias; }
            set
            {
                m_strUserAlias = value;
                SetPropertyChanged("UserAlias");
            }

        }

        private string m_educationNumber;
        public string EducationNumber
        {
            get { return m_educationNumber; }
            set
            {
                m_educationNumber = value;
                SetPropertyChanged("EducationNumber");
            }

        }

        private string m_ExaminationNumber;
        public string ExaminationNumber
        {
            get { return m_ExaminationNumber; }
            set
            {
                m_ExaminationNumber = value;
                SetPropertyChanged("ExaminationNumber");
            }

        }
        

        private string m_strMobilePhone;
        public string strMobilePhone
        {
            get { return m_strMobilePhone; }
            set
            {
                m_strMobilePhone = value;
                SetPropertyChanged("strMobilePhone");
            }
        }


        /// <summary>
        /// The date is kept as a string, so its format is whatever the caller sets; the same holds
        /// for FromTeachingDate.
        /// </summary>
        private string m_strBirthday;
        public string Birthday
        {
            get { return m_strBirthday; }
            set
            {
                m_strBirthday = value;
                SetPropertyChanged("Birthday");
            }
        }

        private string m_strIDNo;
        public string IDNO
        {
            get { return m_strIDNo; }
            set
            {
                m_strIDNo = value;
                SetPropertyChanged("IDNO");
            }
        }

        private string m_FromTeachingDate;
        public string FromTeachingDate
        {
            get { return m_FromTeachingDate; }
            set
            {
                m_FromTeachingDate = value;
                SetPropertyChanged("FromTeachingDate");
            }
        }


        private string m_strAddress;
        public string Address
        {
            get { return m_strAddress; }
            set
            {
                m_strAddress = value;
                SetPropertyChanged("Address");
            }
        }

        private string m_strQQ;
        public string QQ
        {
            get { return m_strQQ; }
            set
            {
                m_strQQ = value;
                SetPropertyChanged("QQ");
            }
        }

        private string m_strEMail;
        public string EMail
        {
            get { return m_strEMail; }
            set
            {
                m_strEMail = value;
                SetPropertyChanged("EMail");
            }
        }

        private string m_strWeibo;
        public string Weibo
        {
            get { return m_strWeibo; }
            set
            {
                m_strWeibo = value;
                SetPropertyChanged("Weibo");
            }
        }


        /// <summary>
        /// Three fixed slots rather than a list, so at most three professions can be held, and each
        /// notifies under its own name.
        /// </summary>
        private string m_professions1;
        public string Professions1
        {
            get { return m_professions1; }
            set
            {
                m_professions1 = value;
                SetPropertyChanged("Professions1");
            }
        }

        private string m_professions2;
        public string Professions2
        {
            get { return m_professions2; }
            set
            {
                m_professions2 = value;
                SetPropertyChanged("Professions2");
            }
        }

        private string m_professions3;
        public string Professions3
        {
            get { return m_professions3; }
            set
            {
                m_professions3 = value;
                SetPropertyChanged("Professions3");
            }
        }

        #endregion
    }

	

    /// <summary>
    /// An option-list entry used by the sex, ethnicity, political status and interest collections:
    /// a display name, a string ID and a check flag. Each notifies on change, so a bound item
    /// updates in place.
    /// </summary>
    public class Datedict : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void SetPropertyChanged(string str)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
        private string m_ValueName;
        public string ValueName
        {
            get { return m_ValueName; }
            set
            {
                m_ValueName = value;
                SetPropertyChanged("ValueName");
            }
        }

        private string m_id;
        public string ID
        {
            get { return m_id; }
            set
            {
                m_id = value;
                SetPropertyChanged("ID");
            }
        }

        /// <summary>
        /// A per-item flag, so several entries in one list can be true at the same time, unlike the
        /// single int selection ids held by the view model.
        /// </summary>
        private bool m_BCheck;
        public bool BChecked
        {
            get { return m_BCheck; }
            set
            {
                m_BCheck = value;
                SetPropertyChanged("BChecked");
            }
        }
    }
}
