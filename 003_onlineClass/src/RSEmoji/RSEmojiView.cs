/*
 * Shows a borderless emoji picker with a recently used row above the full set, each bound to its
 * own collection of EmojiData. Callers add emoji through AddEmmoji; a click on any image moves it
 * to the front of the recent row, stores its source in m_ClickEmoji, hides the window and raises
 * the bubbling EmojiMouseDown event. A listener reads m_ClickEmoji when that event fires. One
 * shared window is handed out by GetInstance.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.ComponentModel;
using System.IO;

namespace onlineClass.RSEmoji
{
    /// <summary>
    /// Interaction logic for RSEmojiView.xaml
    /// </summary>
    public partial class RSEmojiView : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Created on first GetInstance and never cleared here, so the window is only hidden, never
        /// rebuilt.
        /// </summary>
        private static RSEmojiView staticInstance = null;

        //定义路由事件
        public static readonly RoutedEvent EmojiMouseDownEvent = EventManager.RegisterRoutedEvent("EmojiMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl));
        //CLR包装
        public event RoutedEventHandler EmojiMouseDown
        {
            add { this.AddHandler(EmojiMouseDownEvent, value); }
            remove { this.RemoveHandler(EmojiMouseDownEvent, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private ObservableCollection<EmojiData> _listEmojiData;
        public ObservableCollection<EmojiData> listEmojiData
        {
            get
            {
                return _listEmojiData;
            }
            set
            {
                if (_listEmojiData != value)
                {
                    _listEmojiData = value;
                    RaisePropertyChanged("listEmojiData");
                }
            }
        }

        private ObservableCollection<EmojiData> _listOftenEmojiData;
        public ObservableCollection<EmojiData> listOftenEmojiData
        {
            get
            {
                return _listOftenEmojiData;
            }
            set
            {
                if (_listOftenEmojiData != value)
                {
                    _listOftenEmojiData = value;
                    RaisePropertyChanged("listOftenEmojiData");
                }
            }
        }

        public static RSEmojiView GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSEmojiView();
            }
            return staticInstance;
        }

        /// <summary>
        /// The collections are made before ItemsSource is set, and ItemsSource is assigned directly
        /// rather than bound, so the controls keep showing these two instances even if the
        /// properties are later replaced.
        /// </summary>
        public RSEmojiView()
        {
            InitializeComponent();
            listEmojiData = new ObservableCollection<EmojiData>();
            listOftenEmojiData = new ObservableCollection<EmojiData>();

            DefaultEmojiControl.ItemsSource = listEmojiData;
            OftenEmojiControl.ItemsSource = listOftenEmojiData;
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Holds the source string of the last clicked image, written just before EmojiMouseDown is
        /// raised.
        /// </summary>
        public String m_ClickEmoji;

        /// <summary>
        /// A null path is ignored; type 1 puts the emoji at the front of the recent row, and any
        /// other type appends it to the full set.
        /// </summary>
        public void AddEmmoji(string Path, int type)
        {
            if (Path == null)
            {
                return;
            }
            if (type == 1)
            {
                listOftenEmojiData.Insert(0, new EmojiData { ClickableEmoji = Path });
            }
            else
            {
                listEmojiData.Add(new EmojiData { ClickableEmoji = Path });
            }
        }


        public class EmojiData
        {
            /// <summary>
            /// Every set raises ClickableEmoji change, even when the value is the same.
            /// </summary>
            string _ClickableEmoji;
            public string ClickableEmoji
            {
                get { return _ClickableEmoji; }
                set
                {
                    _ClickableEmoji = value;
                    SetPropertyChanged("ClickableEmoji");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            public void SetPropertyChanged(string str)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(str));
                }
            }
        }



        /// <summary>
        /// The sender must be a Border whose Child is an Image, as both item templates provide.
        /// </summary>
        private void EmojiControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var image = (sender as Border).Child as Image;
            m_ClickEmoji = image.Source.ToString();

            // Caps the recent row: at 22 items the last is dropped first, so with 22 items and a
            // new emoji the row goes to 21 and then back to 22.
            if (listOftenEmojiData.Count >= 22)
            {
                listOftenEmojiData.RemoveAt(listOftenEmojiData.Count - 1);
            }

            if (listOftenEmojiData.Count > 0)
            {
                // Clicking the emoji already at the front changes nothing; otherwise any earlier
                // copy is removed so the row holds each emoji once.
                if (listOftenEmojiData[0].ClickableEmoji != m_ClickEmoji && m_ClickEmoji != null)
                {
                    foreach (var source in listOftenEmojiData)
                    {
                        if (source.ClickableEmoji == m_ClickEmoji)
                        {
                            var index = listOftenEmojiData.IndexOf(source);
                            listOftenEmojiData.RemoveAt(index);
                            // Stops right after the removal, because continuing a foreach over a
                            // changed collection throws.
                            break;
                        }
                    }
                    AddEmmoji(m_ClickEmoji, 1);
                }
            }
            else
            {
                AddEmmoji(m_ClickEmoji, 1);
            }

            // Hidden before the event is raised, so handlers see the picker already closed.
            this.Visibility = Visibility.Hidden;
            RoutedEventArgs args = new RoutedEventArgs(EmojiMouseDownEvent, this);
            this.RaiseEvent(args);
        }
        private void EmojiBorder_MouseEnter(object sender, MouseEventArgs e)
        {
        }
    }
}
