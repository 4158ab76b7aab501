/*
 * Draws one character cell that scrolls its inner stackPanel vertically by its top margin, so that
 * row Num, one cell Height tall, is in view. Setting Num computes a target offset and runs an
 * eased 2.3 s margin animation.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows;

namespace MivaTro
{
    /// <summary>
    /// RSRollingNumberItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSRollingNumberItemControl : UserControl,INotifyPropertyChanged
    {
        Thickness _MarginTop = new Thickness(0, 0, 0, 0);
        public Thickness MarginTop
        {
            get { return _MarginTop; }
            set
            {
                _MarginTop = value;
                OnPropertyChanged("MarginTop");
            }
        }
        double _Num;
        public double Num { get { return _Num; } set {

                ExponentialEase ease = new ExponentialEase { EasingMode = EasingMode.EaseOut };

                ThicknessAnimation animation = new ThicknessAnimation();
                animation.EasingFunction = ease;
                animation.From = new Thickness(0, 0 - _Num * this.Height, 0, 0);
                var oldTop = MarginTop.Top;
        
                var newTop = 0 - value * this.Height;
                // A smaller value targets the row 16 further down so the roll keeps moving
                // forward: old 7 to new 2 at Height 40 animates from -280 to -720, not back to
                // -80.
                if (value < _Num)
                    newTop = 0 - (value+16) * this.Height;
                _Num = value;
                // Only symbol codes 11 to 15 make the cell square; digits and the point (10) keep
                // the parent's width.
                if (_Num > 10)
                    this.Width = this.Height;
                OnPropertyChanged("Num");
                MarginTop = new Thickness(0, newTop, 0, 0);
                var newTop2 = MarginTop.Top;
              

                animation.To = MarginTop;
                // oldTop equals the old resting offset, so an unchanged value starts no animation.
                if (oldTop != newTop2)
                {
                    animation.Duration = TimeSpan.FromMilliseconds(2300);
                    stackPanel.BeginAnimation(MarginProperty, animation);
                }
                // MarginTop is left at -value*Height, which the next call reads as the old
                // position.
                MarginTop = new Thickness(0, 0 - value * this.Height, 0, 0);
                

            }
        }
        public RSRollingNumberItemControl()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
