/*
 * Keeps the panel's texts, cover image and four geometry numbers behind public properties that a
 * WPF binding can read. Each setter stores the value in its private field and then raises
 * PropertyChanged with that property's own name, which is how the bound view knows to reread just
 * that value. No call order is needed, and nothing is validated or computed.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace onlineClass.VLCView
{ 
    /// <summary>
    /// WPF bindings look for INotifyPropertyChanged; without it the view would read each value once
    /// and never update.
    /// </summary>
    public class VideoPlayPreViewLivingViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for dX, dY, dWidth and dHeight; they stay 0 until first set.
        /// </summary>
        double m_dViewX;
        double m_dViewY;
        double m_dViewW;
        double m_dViewH;



        string m_strCourseName;
        string m_strStartTime;
        string m_strTime;
        ImageSource m_ImageCover;
        /// <summary>
        /// This is null while nobody has subscribed, so every setter checks it before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Accepts any ImageSource, including null, which leaves a bound image showing nothing.
        /// </summary>
        public System.Windows.Media.ImageSource ImageCover
        {
            get
            {
                return m_ImageCover;
            }
            set
            {
                m_ImageCover = value;
                if (PropertyChanged != null)
                {
                    // The string must match the property name exactly; with a misspelling the
                    // event still fires but the binding ignores it.
                    PropertyChanged(this, new PropertyChangedEventArgs("ImageCover"));
                }
            }
        }
        /// <summary>
        /// Stored as given, with no formatting or check; every assignment raises the event, even
        /// one equal to the current value.
        /// </summary>
        public string LabCourseName
        {
            get       
            {
                return m_strCourseName;
            }
            set
            {

                m_strCourseName = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LabCourseName"));
                }
            }
        }

        public string LabStartTime
        {
            get
            {
                return m_strStartTime;
            }
            set
            {

                m_strStartTime = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LabStartTime"));
                    
                }
            }
        }

        public string LabTime
        {
            get
            {
                return m_strTime;
            }
            set
            {
                m_strTime = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LabTime"));

                }
            }
          
        }



        /// <summary>
        /// Like the other three geometry setters, this accepts any double, including negative
        /// values or NaN, with no clamping.
        /// </summary>
        public double dX
        {
            get
            {
                return m_dViewX;
            }
            set
            {
                m_dViewX = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dX"));

                }
            }
        }

        public double dY
        {
            get
            {
                return m_dViewY;
            }
            set
            {
                m_dViewY = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dY"));

                }
            }
        }

        public double dWidth
        {
            get
            {
                return m_dViewW;
            }
            set
            {
                m_dViewW = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dWidth"));

                }
            }
        }
        public double dHeight
        {
            get
            {
                return m_dViewH;
            }
            set
            {
                m_dViewH = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("dHeight"));

                }
            }
        }


    }
}
