/*
 * A bindable value store: each public property wraps one private field, and its setter writes the
 * field and then raises PropertyChanged with that property's name so that WPF bindings read the
 * value again. No property depends on another or checks another, so callers may set them in any
 * order. The only state shared across properties is the PropertyChanged event. Nothing here
 * validates, converts or clamps values; the class simply holds what it is given.
 */
using System.Windows;
using System.ComponentModel;

namespace onlineClass.VLCView
{
    /// <summary>
    /// Implementing INotifyPropertyChanged is what lets WPF bindings subscribe to PropertyChanged
    /// and refresh when a setter runs.
    /// </summary>
    public class VideoPlayViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The window position and size fields start at 0 until dX, dY, dWidth and dHeight are set.
        /// </summary>
        private double m_dViewX;
        private double m_dViewY;
        private double m_dViewW;
        private double m_dViewH;
        /// <summary>
        /// The label strings start as null, so bound labels show nothing until a value is assigned.
        /// </summary>
        private string m_strTitle;
        private string m_strPopularity;
        private string m_strSound;
        private string m_strTime;
        /// <summary>
        /// Slider values are not tied to their min and max fields: setting PlaySilderValue to 500
        /// while PlaySilderMaxValue is 100 stores 500 unchanged, because no setter compares them.
        /// </summary>
        private long m_lPlaySilder;
        private long m_lSoundSilder;
        private long m_lPlaySilderMax;
        private long m_lPlaySilderMin;
        private long m_iSoundSilderMax;
        private long m_iSoundSilderMin;
        /// <summary>
        /// These flags start false and are only stored and announced; nothing in this class acts on
        /// them.
        /// </summary>
        private bool m_bRSWindowsMaxState;
        private bool m_bRSWindowsFullState;
        private bool m_bHideTabControl;
        private bool m_bLeftMouseDown;

        /// <summary>
        /// Defaults to WindowState.Normal, the enum's zero value, until VideoPlayBtnViewWinState is
        /// set.
        /// </summary>
        private WindowState m_BtnWinState;
        /// <summary>
        /// The only field with an initializer, so a binding that reads fRate before any set gets
        /// 1.0 rather than 0.
        /// </summary>
        private float m_fRate = 1.0f;

        /// <summary>
        /// This is null while nothing is subscribed, which is why every setter checks it before
        /// raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public float fRate
        {
            get { return m_fRate; }
            // Like every setter here, this raises the event even when the new value equals the old
            // one. The string passed must match the property name exactly, or a bound view is not
            // told of the change.
            set { m_fRate = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("fRate")); }

        }
        public bool bHideTabControl
        {
            get { return m_bHideTabControl; }
            set { m_bHideTabControl = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("bHideTabControl")); }

        }
        public bool bLeftMouseDown
        {
            get { return m_bLeftMouseDown; }
            set { m_bLeftMouseDown = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("bLeftMouseDown")); }

        }
        public bool bRSWindowsMaxState
        {
            get { return m_bRSWindowsMaxState; }
            set { m_bRSWindowsMaxState = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("bRSWindowsMaxState")); }

        }
        public bool bRSWindowsFullState
        {
            get { return m_bRSWindowsFullState; }
            set { m_bRSWindowsFullState = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("bRSWindowsFullState")); }

        }
        /// <summary>
        /// The sound slider range and value are stored separately, as with the play slider, and no
        /// setter keeps SoundSilderValue between SoundSilderMinValue and SoundSilderMaxValue.
        /// </summary>
        public long SoundSilderMaxValue
        {
            get { return m_iSoundSilderMax; }
            set { m_iSoundSilderMax = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("SoundSilderMaxValue")); }

        }
        public long SoundSilderMinValue
        {
            get { return m_iSoundSilderMin; }
            set { m_iSoundSilderMin = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("SoundSilderMinValue")); }

        }
        public long SoundSilderValue
        {
            get { return m_lSoundSilder; }
            set { m_lSoundSilder = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("SoundSilderValue")); }

        }
        public long PlaySilderMaxValue
        {
            get { return m_lPlaySilderMax; }
            set { m_lPlaySilderMax = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("PlaySilderMaxValue")); }

        }
        public long PlaySilderMinValue
        {
            get { return m_lPlaySilderMin; }
            set { m_lPlaySilderMin = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("PlaySilderMinValue")); }

        }
        public long PlaySilderValue
        {
            get { return m_lPlaySilder; }
            set { m_lPlaySilder = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("PlaySilderValue")); }

        }
        public string LabSoundValue
        {
            get { return m_strSound; }
            set { m_strSound = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("LabSoundValue")); }

        }
        public string LabPlayTime
        {
            get { return m_strTime; }
            set { m_strTime = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("LabPlayTime")); }

        }
        public string LabPopularity
        {
            get { return m_strPopularity; }
            set { m_strPopularity = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("LabPopularity")); }

        }
        public string LabTitle
        {
            get { return m_strTitle; }
            set { m_strTitle = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("LabTitle")); }

        }
        /// <summary>
        /// Bindings must use these exact names, dX, dY, dWidth and dHeight, because those are the
        /// names the setters announce.
        /// </summary>
        public double dX
        {
            get { return m_dViewX; }
            set { m_dViewX = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dX")); }

        }
        public double dY
        {
            get { return m_dViewY; }
            set { m_dViewY = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dY")); }

        }
        public double dWidth
        {
            get { return m_dViewW; }
            set { m_dViewW = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dWidth")); }

        }
        public double dHeight
        {
            get { return m_dViewH; }
            set { m_dViewH = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("dHeight")); }

        }
        /// <summary>
        /// Passes the WindowState through unchanged; it is not linked to bRSWindowsMaxState or
        /// bRSWindowsFullState, so each must be set on its own.
        /// </summary>
        public WindowState VideoPlayBtnViewWinState
        {
            get { return m_BtnWinState; }
            set { m_BtnWinState = value; if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("VideoPlayBtnViewWinState")); }

        }
    }
}
