/*
 * Builds two clickable lists in code for a course: a video list in SPVideoList and a document list
 * in SPDocList, each made of a title label followed by one Grid row per item whose Name carries
 * the item's index. Mouse enter and leave handlers recolor a row's name label. Click handlers
 * parse the index back out of the row's Name and pass it to the App's AppController through
 * OperateEvent. RefreshVideoList stores the playing video's index in iPlayingVideoid, which the
 * leave handler reads so that row stays highlighted. RefreshVideoList finds rows by their position
 * after the title label, so AddCourseVideoList must have built the list first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using XamlAnimatedGif;

namespace onlineClass.VLCView
{
    /// <summary>
    /// CourseContentPage.xaml 的交互逻辑
    /// </summary>
    public partial class CourseContentPage : UserControl
    {

        /// <summary>
        /// Index of the video currently marked as playing, set only by RefreshVideoList. It starts
        /// at 0, so until that call the row named video0 is the one MouseLeaveCourseVideoList
        /// leaves green.
        /// </summary>
        private int iPlayingVideoid;

        public CourseContentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 添加课程视频列表
        /// </summary>
        /// <param name="courseContent"></param>
        public void AddCourseVideoList(RSShellData.CourseContent courseContent)
        {
            //清空课程视频列表
            this.SPVideoList.Children.Clear();

            //判断是否有视频数据
            if (courseContent.m_listVideo.Count() <= 0)
            {
                //设置视频列表隐藏
                this.SPVideoList.Visibility = Visibility.Collapsed;
            }
            else
            {
                //设置视频列表显示
                this.SPVideoList.Visibility = Visibility.Visible;
            }

            //添加视频列表标题
            Label labVideoListTitle = new Label();
            // The title is added even when the list is empty and collapsed, so SPVideoList holds
            // one title plus one Grid per video, and video index i is child i + 1, an offset
            // RefreshVideoList depends on. FindResource throws if the resource key is missing.
            labVideoListTitle.Content = Application.Current.FindResource("VideoWinCourseVideoList").ToString();
            labVideoListTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
            labVideoListTitle.FontFamily = new FontFamily("Microsoft YaHei");
            labVideoListTitle.FontWeight = FontWeights.Regular;
            labVideoListTitle.Padding = new Thickness(20, 0, 0, 0);
            labVideoListTitle.FontSize = 14;
            this.SPVideoList.Children.Add(labVideoListTitle);

            //遍历课程视频列表
            for (int index = 0; index < courseContent.m_listVideo.Count(); index++)
            {
                //创建视频图片小图标
                Image imgVideo = new Image();
                // Every video row uses the same icon, loaded from the application's packaged
                // resources by pack URI.
                imgVideo.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgVideo.png"));
                imgVideo.Margin = new Thickness(7, 0, 0, 0);

                //创建视频播放动画图标
                Image imgPlayGif = new Image();
                // The animated play indicator is set through XamlAnimatedGif instead of Source.
                // Its Name "Gif" is how RefreshVideoList tells it apart from the static icon, and
                // it stays hidden until that method marks the row as playing.
                AnimationBehavior.SetSourceUri(imgPlayGif, new Uri("pack://application:,,,/Image/Res/GifPlay.gif"));
                imgPlayGif.Name = "Gif";
                imgPlayGif.Width = 15;
                imgPlayGif.Height = 15;
                imgPlayGif.VerticalAlignment = VerticalAlignment.Center;
                imgPlayGif.HorizontalAlignment = HorizontalAlignment.Center;
                imgPlayGif.Visibility = Visibility.Hidden;

                //创建视频名称Label
                Label labVideoName = new Label();
                labVideoName.Content = courseContent.m_listVideo[index].m_strVideoName;
                labVideoName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                labVideoName.FontFamily = new FontFamily("Microsoft YaHei");
                labVideoName.FontWeight = FontWeights.Regular;
                labVideoName.Padding = new Thickness(0, 0, 0, 0);
                labVideoName.Margin = new Thickness(0, 0, 0, 0);
                labVideoName.FontSize = 13;

                //创建视频时长Label
                Label labVideoDuration = new Label();
                // The raw duration value is turned into display text by RSShellFun.Time2String.
                labVideoDuration.Content = RSShellFun.Time2String(courseContent.m_listVideo[index].m_iDuration);
                labVideoDuration.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                labVideoDuration.FontFamily = new FontFamily("Microsoft YaHei");
                labVideoDuration.FontWeight = FontWeights.Regular;
                labVideoDuration.Padding = new Thickness(0, 0, 0, 0);
                labVideoDuration.Margin = new Thickness(0, 5, 0, 0);
                labVideoDuration.FontSize = 12;

                //创建视频信息StackPanel
                StackPanel spVieoInfo = new StackPanel();
                spVieoInfo.Margin = new Thickness(10, 0, 0, 0);
                spVieoInfo.Orientation = Orientation.Vertical;
                // The name label must stay the first child, because the hover handlers and
                // RefreshVideoList recolor Children[0] of this panel.
                spVieoInfo.Children.Add(labVideoName);
                spVieoInfo.Children.Add(labVideoDuration);

                //创建视频信息Grid
                Grid gridVideoInfo = new Grid();
                // The row's Name encodes its position: index 3 gives "video3", and the leave and
                // click handlers strip the five-character "video" prefix with Remove(0, 5) and
                // parse the rest back to 3.
                gridVideoInfo.Name = string.Format("video{0}", index);
                gridVideoInfo.Margin = new Thickness(0, 20, 0, 0);
                // A nearly transparent but non-null background lets the whole row, including the
                // gaps between its children, take part in hit testing, so hover and click work
                // anywhere on it.
                gridVideoInfo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01FFFFFF"));
                // Columns are 15 pixels for the play animation, 47 pixels for the video icon, and
                // the remaining width for name and duration.
                gridVideoInfo.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(15) });
                gridVideoInfo.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(47) });
                gridVideoInfo.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
                Grid.SetColumn(imgVideo, 1);
                Grid.SetColumn(imgPlayGif, 0);
                Grid.SetColumn(spVieoInfo, 2);
                gridVideoInfo.Children.Add(imgVideo);
                gridVideoInfo.Children.Add(imgPlayGif);
                gridVideoInfo.Children.Add(spVieoInfo);
                // The panel was cleared at the top of the method, so each call replaces the old
                // rows instead of appending to them.
                gridVideoInfo.MouseEnter += MouseEnterCourseVideoList;
                gridVideoInfo.MouseLeave += MouseLeaveCourseVideoList;
                gridVideoInfo.MouseLeftButtonDown += MouseLeftButtonDownCourseVideoList;
                gridVideoInfo.Cursor = Cursors.Hand;

                //将视频信息Grid添加视频列表
                this.SPVideoList.Children.Add(gridVideoInfo);
            }

        }

        /// <summary>
        /// 鼠标进入课程视频列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseEnterCourseVideoList(object sender, MouseEventArgs e)
        {
            //获取视频Grid中的StackPanel
            foreach (var item in (sender as Grid).Children)
            {
                // The exact-type check finds the info panel; its first child is the name label,
                // which turns green on hover.
                if (item.GetType() == typeof(StackPanel))
                {
                    //获取视频StackPanel中的名称Label，并将内容改为绿色
                    (((item as StackPanel).Children[0] as Label)).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                }
            }
        }

        /// <summary>
        /// 鼠标离开课程视频列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeaveCourseVideoList(object sender, MouseEventArgs e)
        {
            //判断是否为当前视频
            if (int.Parse(((Grid)sender).Name.Remove(0, 5)) == iPlayingVideoid)
            {
                // The playing row keeps its green name after the pointer leaves. Its index comes
                // from the same "video" prefix strip that the click handler uses before it raises
                // the open event and the refresh event with that index.
                return;
            }

            //获取视频Grid中的StackPanel
            foreach (var item in (sender as Grid).Children)
            {
                // Any row other than the playing one goes back to white when the pointer leaves.
                if (item.GetType() == typeof(StackPanel))
                {
                    //获取视频StackPanel中的名称Label，并将内容改为白色
                    (((item as StackPanel).Children[0] as Label)).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                }
            }
        }

        /// <summary>
        /// 鼠标按下课程视频列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeftButtonDownCourseVideoList(object sender, MouseButtonEventArgs e)
        {
            //获取视频id打开视频
            int iVideoId = int.Parse(((Grid)sender).Name.Remove(0, 5));

            //发送打开处理事件
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.CourseVideoViewToOpenVideoEvent, iVideoId);

            //发送播放视频事件
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RefreshVideoViewPlayingVideoUIEvent, iVideoId);
        }

        /// <summary>
        /// 刷新课程视频列表
        /// </summary>
        /// <param name="id"></param>
        public void RefreshVideoList(int id)
        {
            //记录播放视频ID
            iPlayingVideoid = id;

            //判断是否有视频数据，没有则直接返回
            if (this.SPVideoList.Children.Count <= 0)
            {
                // If the list was never built there are no rows to reset, but the id is already
                // stored above, so later leave events still use it.
                return;
            }

            //遍历视频Grid
            foreach (var item in this.SPVideoList.Children)
            {
                // First pass resets every row: name labels go white and play animations are
                // hidden. The title label fails the Grid check and is skipped.
                if (item.GetType() == typeof(Grid))
                {
                    //遍历Grid中控件
                    foreach (var tem in (item as Grid).Children)
                    {
                        if (tem.GetType() == typeof(StackPanel))
                        {
                            //获取视频信息StackPanel中的名称，并将内容改为白色
                            (((tem as StackPanel).Children[0] as Label)).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                        }
                        if (tem.GetType() == typeof(Image))
                        {
                            // The static video icon is also an Image, so the Name check keeps it
                            // visible and hides only the animation.
                            if ((tem as Image).Name == "Gif")
                            {
                                //将视频动画图标设置为隐藏
                                (tem as Image).Visibility = Visibility.Hidden;
                            }
                        }

                    }
                }
            }

            // The row for video id is child id + 1 because the title label sits at index 0; for
            // example, id 2 selects Children[3]. A negative id, or one at or past the last row,
            // leaves every row in its reset state, which clears the highlight.
            if (id >= 0 && (id + 1) < this.SPVideoList.Children.Count && this.SPVideoList.Children.Count > 1)
            {
                //根据id获取当前播放的视频
                var element = this.SPVideoList.Children[id + 1];

                // The chosen row gets a green name and a visible play animation, matching what
                // MouseLeaveCourseVideoList preserves for iPlayingVideoid.
                if (element.GetType() == typeof(Grid))
                {
                    //遍历Grid中控件
                    foreach (var tem in (element as Grid).Children)
                    {
                        if (tem.GetType() == typeof(StackPanel))
                        {
                            //获取视频信息StackPanel中的名称，并将内容改为绿色
                            (((tem as StackPanel).Children[0] as Label)).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                        }
                        if (tem.GetType() == typeof(Image))
                        {
                            if ((tem as Image).Name == "Gif")
                            {
                                //将视频动画图标设置为显示
                                (tem as Image).Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加课程资料列表
        /// </summary>
        /// <param name="courseContent"></param>
        public void AddCourseDocList(RSShellData.CourseContent courseContent)
        {
            //清空课程资料列表
            this.SPDocList.Children.Clear();

            //判断是否有资料数据，有则添加资料标题
            if (courseContent.m_listFile.Count() > 0)
            {
                //添加资料列表标题
                Label labDocListTitle = new Label();
                // Unlike the video list, the document title is added only when there are files, so
                // an empty file list leaves SPDocList with no children.
                labDocListTitle.Content = Application.Current.FindResource("VideoWinCourseDocList").ToString();
                labDocListTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                labDocListTitle.FontFamily = new FontFamily("Microsoft YaHei");
                labDocListTitle.FontWeight = FontWeights.Regular;
                labDocListTitle.Padding = new Thickness(20, 0, 0, 0);
                labDocListTitle.FontSize = 14;
                this.SPDocList.Children.Add(labDocListTitle);
            }

            //遍历课程资料列表
            for (int index = 0; index < courseContent.m_listFile.Count(); index++)
            {
                //创建资料图片小图标
                Image imgDoc = new Image();
                // The file type string chooses the row icon through RSShellFun.GetDocResImg.
                imgDoc.Source = RSShellFun.GetDocResImg(courseContent.m_listFile[index].m_strFileType);
                imgDoc.Margin = new Thickness(7, 0, 0, 0);

                //创建资料名称Label
                Label labDocName = new Label();
                labDocName.Content = courseContent.m_listFile[index].m_strFileName;
                labDocName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                labDocName.FontFamily = new FontFamily("Microsoft YaHei");
                labDocName.FontWeight = FontWeights.Regular;
                labDocName.Padding = new Thickness(0, 0, 0, 0);
                labDocName.Margin = new Thickness(0, 0, 0, 0);
                labDocName.FontSize = 13;

                //创建资料大小图片小图标
                Image imgDocSize = new Image();
                imgDocSize.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgSize.png"));
                imgDocSize.Width = 15;

                //创建示资料大小Label
                Label labDocSize = new Label();
                // The size is shown as the text already held in m_strFileSize, with no formatting
                // here.
                labDocSize.Content = courseContent.m_listFile[index].m_strFileSize;
                labDocSize.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                labDocSize.FontFamily = new FontFamily("Microsoft YaHei");
                labDocSize.FontWeight = FontWeights.Regular;
                labDocSize.Padding = new Thickness(0, 0, 0, 0);
                labDocSize.Margin = new Thickness(6, 5, 0, 0);
                labDocSize.FontSize = 12;

                //创建资料大小StackPanel
                StackPanel spDocSize = new StackPanel();
                spDocSize.Margin = new Thickness(0, 5, 0, 0);
                spDocSize.Orientation = Orientation.Horizontal;
                spDocSize.Children.Add(imgDocSize);
                spDocSize.Children.Add(labDocSize);

                //创建资料信息StackPanel
                StackPanel spDocInfo = new StackPanel();
                spDocInfo.Margin = new Thickness(10, 0, 0, 0);
                spDocInfo.Orientation = Orientation.Vertical;
                spDocInfo.Children.Add(labDocName);
                // Name label first, then the size panel. The hover handlers take the first Label
                // they meet, which is this name label, because the size label sits inside the
                // nested panel.
                spDocInfo.Children.Add(spDocSize);

                //创建资料信息Grid
                Grid gridDocInfo = new Grid();
                // Doc rows are named "doc" plus the index, so "doc4" for index 4, and the click
                // handler strips the three-character prefix with Remove(0, 3) to recover 4. Column
                // 0 is left empty because document rows have no play animation.
                gridDocInfo.Name = string.Format("doc{0}", index);

                // Same near-transparent background as the video rows, so the whole row responds to
                // the mouse.
                gridDocInfo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01FFFFFF"));
                gridDocInfo.Margin = new Thickness(0, 20, 0, 0);
                gridDocInfo.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(15) });
                gridDocInfo.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(47) });
                gridDocInfo.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });
                Grid.SetColumn(imgDoc, 1);
                Grid.SetColumn(spDocInfo, 2);
                gridDocInfo.Children.Add(imgDoc);
                gridDocInfo.Children.Add(spDocInfo);
                gridDocInfo.Cursor = Cursors.Hand;
                gridDocInfo.MouseEnter += MouseEnterCourseDocList;
                gridDocInfo.MouseLeave += MouseLeaveCourseDocList;
                gridDocInfo.MouseLeftButtonDown += MouseLeftButtonDownCourseDocList;

                //将资料信息Grid添加资料列表
                this.SPDocList.Children.Add(gridDocInfo);
            }
        }

        /// <summary>
        /// 鼠标进入课程资料列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseEnterCourseDocList(object sender, MouseEventArgs e)
        {
            //遍历课程资料列表
            foreach (var item in (sender as Grid).Children)
            {
                // Only the first StackPanel in the row, the info panel, is searched; the outer
                // break stops the loop after it.
                if (item.GetType() == typeof(StackPanel))
                {
                    //遍历资料信息中的StackPanel
                    foreach (var tem in (item as StackPanel).Children)
                    {
                        if (tem.GetType() == typeof(Label))
                        {
                            //获取资料名称Label，并将内容改为绿色
                            (tem as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                            // Stopping at the first Label keeps the grey size label unchanged.
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 鼠标离开课程资料列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeaveCourseDocList(object sender, MouseEventArgs e)
        {
            //遍历课程资料列表
            foreach (var item in (sender as Grid).Children)
            {
                if (item.GetType() == typeof(StackPanel))
                {
                    //遍历资料信息中的StackPanel
                    foreach (var tem in (item as StackPanel).Children)
                    {
                        // Document rows have no playing state, so leaving always restores white.
                        if (tem.GetType() == typeof(Label))
                        {
                            //获取资料名称Label，并将内容改为白色
                            (tem as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 鼠标按下课程资料列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeftButtonDownCourseDocList(object sender, MouseButtonEventArgs e)
        {
            //获取资料id打开资料
            int iResId = int.Parse(((Grid)sender).Name.Remove(0, 3));

            //发送打开处理事件
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.CourseVideoViewToOpenResEvent, iResId);
        }


    }
}
