/*
 * Supplies default relative image paths for the left navigation bar, the window buttons, the logo
 * and the message icon, each exposed as a property with a public backing field. Instance
 * properties report changes through PropertyChanged by way of SetPropertyChanged. The static ones
 * (ImgMax, ImgMaxOver, ImgMessageReturn) raise the static StaticPropertyChanged event with a null
 * sender, which is the pattern WPF uses to notify bindings to static properties. Writing a backing
 * field directly skips both notifications, so views refresh only when a value is assigned through
 * its property. The window-button images come in pairs, such as ImgMin and ImgMinOver.
 */
using System;
using System.ComponentModel;

namespace onlineClass
{
    public class RSThemesImagePath : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, which must match the property's name for a
        /// binding to pick up the change. With no subscriber it does nothing.
        /// </summary>
        private void SetPropertyChanged(string str)
        {
            // 通知views
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(str));
        }

        #region property 左侧导航图标

        /// <summary>
        /// Paths are relative with backslash separators, and this class never checks that the files
        /// exist.
        /// </summary>
        public string m_ImgSwitchBarWork = @"MainView\LeftBar\ImgBarWork.png";
        public string ImgSwitchBarWork
        {
            get { return m_ImgSwitchBarWork; }
            set
            {
                m_ImgSwitchBarWork = value;
                this.SetPropertyChanged("ImgSwitchBarWork");
            }
        }

        public string m_ImgSwitchBarAddressBook = @"MainView\LeftBar\ImgBarAddrbook.png";
        public string ImgSwitchBarAddressBook
        {
            get { return m_ImgSwitchBarAddressBook; }
            set
            {
                m_ImgSwitchBarAddressBook = value;
                this.SetPropertyChanged("ImgSwitchBarAddressBook");
            }
        }

        public string m_ImgSwitchBarMessage = @"MainView\LeftBar\ImgBarIM.png";
        public string ImgSwitchBarMessage
        {
            get { return m_ImgSwitchBarMessage; }
            set
            {
                m_ImgSwitchBarMessage = value;
                this.SetPropertyChanged("ImgSwitchBarMessage");
            }
        }

        public string m_ImgSmallSwitchBarAgency = @"MainView\LeftBar\ImgAgency.png";
        public string ImgSmallSwitchBarAgency
        {
            get { return m_ImgSmallSwitchBarAgency; }
            set
            {
                m_ImgSmallSwitchBarAgency = value;
                this.SetPropertyChanged("ImgSmallSwitchBarAgency");
            }
        }

        public string m_ImgSmallSwitchBarSchedule = @"MainView\LeftBar\ImgSchedule.png";
        public string ImgSmallSwitchBarSchedule
        {
            get { return m_ImgSmallSwitchBarSchedule; }
            set
            {
                m_ImgSmallSwitchBarSchedule = value;
                this.SetPropertyChanged("ImgSmallSwitchBarSchedule");
            }
        }

        public string m_ImgSmallSwitchBarMail = @"MainView\LeftBar\ImgMail.png";
        public string ImgSmallSwitchBarMail
        {
            get { return m_ImgSmallSwitchBarMail; }
            set
            {
                m_ImgSmallSwitchBarMail = value;
                this.SetPropertyChanged("ImgSmallSwitchBarMail");
            }
        }

        public string m_ImgSmallSwitchBarMore = @"MainView\LeftBar\ImgBarMore.png";
        public string ImgSmallSwitchBarMore
        {
            get { return m_ImgSmallSwitchBarMore; }
            set
            {
                m_ImgSmallSwitchBarMore = value;
                this.SetPropertyChanged("ImgSmallSwitchBarMore");
            }
        }
        #endregion //property

        /// <summary>
        /// ImgMin holds the _N file and ImgMinOver the plain file. The same naming holds for the
        /// max, normal, close and user-info pairs.
        /// </summary>
        public string m_ImgMin = @"MainView\ImgMin_N.png";
        public string ImgMin
        {
            get { return m_ImgMin; }
            set
            {
                m_ImgMin = value;
                this.SetPropertyChanged("ImgMin");
            }
        }

        public string m_ImgMinOver = @"MainView\ImgMin.png";
        public string ImgMinOver
        {
            get { return m_ImgMinOver; }
            set
            {
                m_ImgMinOver = value;
                this.SetPropertyChanged("ImgMinOver");
            }
        }

        /// <summary>
        /// WPF looks for a static event with exactly this name and the
        /// EventHandler&lt;PropertyChangedEventArgs&gt; type to refresh bindings to static
        /// properties. The name in the event arguments must match ImgMax, ImgMaxOver or
        /// ImgMessageReturn.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        /// <summary>
        /// Static, so one value is shared by every instance. Setting it through ImgMax updates
        /// every view bound to it at once.
        /// </summary>
        public static string m_ImgMax = @"MainView\ImgMax_N.png";
        public static string ImgMax
        {
            get { return m_ImgMax; }
            set
            {
                m_ImgMax = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("ImgMax"));
            }
        }

        public static string m_ImgMaxOver = @"MainView\ImgMax.png";
        public static string ImgMaxOver
        {
            get { return m_ImgMaxOver; }
            set
            {
                m_ImgMaxOver = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("ImgMaxOver"));
            }
        }
        public string m_ImgNormal = @"MainView\ImgNormal_N.png";
        public string ImgNormal
        {
            get { return m_ImgNormal; }
            set
            {
                m_ImgNormal = value;
                this.SetPropertyChanged("ImgNormal");
            }
        }

        public string m_ImgNormalOver = @"MainView\ImgNormal.png";
        /// <summary>
        /// This property is named ImgMinNoraml but reads and writes m_ImgNormalOver. Its
        /// notification uses the name ImgMinNoraml, so bindings must use that name.
        /// </summary>
        public string ImgMinNoraml
        {
            get { return m_ImgNormalOver; }
            set
            {
                m_ImgNormalOver = value;
                this.SetPropertyChanged("ImgMinNoraml");
            }
        }

        public string m_ImgClose = @"MainView\ImgClose_N.png";
        public string ImgClose
        {
            get { return m_ImgClose; }
            set
            {
                m_ImgClose = value;
                this.SetPropertyChanged("ImgClose");
            }
        }

        public string m_ImgCloseOver = @"MainView\ImgClose.png";
        public string ImgCloseOver
        {
            get { return m_ImgCloseOver; }
            set
            {
                m_ImgCloseOver = value;
                this.SetPropertyChanged("ImgCloseOver");
            }
        }

        public string m_ImgLogo = @"Res\Imglogo.png";
        public string ImgLogo
        {
            get { return m_ImgLogo; }
            set
            {
                m_ImgLogo = value;
                this.SetPropertyChanged("ImgLogo");
            }
        }

        /// <summary>
        /// Static like ImgMax, so its notifications go through StaticPropertyChanged rather than
        /// the instance event.
        /// </summary>
        public static string m_ImgMessageReturn = @"Res\ImgSuccess.png";
        public static string ImgMessageReturn
        {
            get { return m_ImgMessageReturn; }
            set
            {
                m_ImgMessageReturn = value;
                // The sender is null because the property belongs to the type, not to an instance.
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("ImgMessageReturn"));
            }
        }

        /// <summary>
        /// Defaults to the _N image and is paired with ImgSwitchUserInfoOver, which holds the plain
        /// file.
        /// </summary>
        public string m_ImgSwitchUserInfo = @"MainView\ImgUserInfoSwitch_N.png";
        public string ImgSwitchUserInfo
        {
            get { return m_ImgSwitchUserInfo; }
            set
            {
                m_ImgSwitchUserInfo = value;
                this.SetPropertyChanged("ImgSwitchUserInfo");
            }
        }

        public string m_ImgSwitchUserInfoOver = @"MainView\ImgUserInfoSwitch.png";
        public string ImgSwitchUserInfoOver
        {
            get { return m_ImgSwitchUserInfoOver; }
            set
            {
                m_ImgSwitchUserInfoOver = value;
                this.SetPropertyChanged("ImgSwitchUserInfoOver");
            }
        }
    }
}
