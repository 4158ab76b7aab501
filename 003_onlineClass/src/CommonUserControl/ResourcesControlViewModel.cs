using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// 资源项(上传附件)视model
    /// </summary>
    public class ResourcesControlViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private ImageSource m_ImgIconSource = null;
        public ImageSource ImgIconSource
        {
            get { return m_ImgIconSource; }
            set { m_ImgIconSource = value; SetPropertyChanged("ImgIconSource"); }
        }

        private string m_strFileName = null;
        public string LabFileName
        {
            get { return m_strFileName; }
            set { m_strFileName = value; SetPropertyChanged("LabFileName"); }
        }

        private string m_strSizeValue = null;
        public string LabSizeValue
        {
            get { return m_strSizeValue; }
            set { m_strSizeValue = value; SetPropertyChanged("LabSizeValue"); }
        }

        private Visibility m_SPSizeVisibility = Visibility.Visible;
        public Visibility SPSizeVisibility
        {
            get { return m_SPSizeVisibility; }
            set { m_SPSizeVisibility = value; SetPropertyChanged("SPSizeVisibility"); }
        }

        //上传进度
        private double m_dUploadSliderValue = 0;
        public double UploadSliderValue
        {
            get { return m_dUploadSliderValue; }
            set { m_dUploadSliderValue = value; SetPropertyChanged("UploadSliderValue"); }
        }

        private double m_dUploadSliderMinValue = 0;
        public double UploadSliderMinValue
        {
            get { return m_dUploadSliderMinValue; }
            set { m_dUploadSliderMinValue = value; SetPropertyChanged("UploadSliderMinValue"); }
        }

        private double m_dUploadSliderMaxValue = 100;
        public double UploadSliderMaxValue
        {
            get { return m_dUploadSliderMaxValue; }
            set { m_dUploadSliderMaxValue = value; SetPropertyChanged("UploadSliderMaxValue"); }
        }

        private Visibility m_UploadSliderVisibility = Visibility.Collapsed;
        public Visibility UploadSliderVisibility
        {
            get { return m_UploadSliderVisibility; }
            set { m_UploadSliderVisibility = value; SetPropertyChanged("UploadSliderVisibility"); }
        }

        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }
}
