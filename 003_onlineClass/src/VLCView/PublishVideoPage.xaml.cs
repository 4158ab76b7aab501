/*
 * Shows a course's videos as clickable rows and provides a second form for editing the course's
 * name, introduction, cover and attached resource files. Every action is reported to the
 * application controller via `OperateEvent` rather than handled here. The controller can call back
 * into `RefreshVideoList` and the resource methods. `AddPublishVideoList` stores the shared
 * `PublishInfo` in `m_Info`, and all later form and resource methods read and change that object
 * directly. The Submit button switches from the video view to the form, and Cancel switches back.
 * OK writes the form fields into `m_Info` and sends it on.
 */
using onlineClass.CommonUserControl;
using static onlineClass.RSShellData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using XamlAnimatedGif;

namespace onlineClass.VLCView
{
    /// <summary>
    /// PublishVideoPage.xaml 的交互逻辑
    /// </summary>
    public partial class PublishVideoPage : UserControl
    {
        /// <summary>
        /// Two entries for the add-resource popup, one for local upload and one for net-desk
        /// upload, filled once by `InitPupopView` in the constructor.
        /// </summary>
        List<RSPupopViewResInfo> m_list=new List<RSPupopViewResInfo>();
        /// <summary>
        /// Index of the row shown as playing. Until `RefreshVideoList` sets it, it keeps the `int`
        /// default 0, so `MouseLeavePublishVideoList` treats row 0 as playing.
        /// </summary>
        int iPlayingVideoid;
        /// <summary>
        /// Created on the first add-button release, and created again whenever the previous window
        /// is no longer loaded.
        /// </summary>
        RSPupopListViewControl m_PupopView = null;
        /// <summary>
        /// Shared object that this page edits in place. `AddPublishVideoList` must run before any
        /// form or resource method, because they all dereference it.
        /// </summary>
        PublishInfo m_Info;
        public PublishVideoPage()
        {
            InitializeComponent();
            // The popup entries are built here so they exist before the add button can be clicked.
            InitPupopView();
        }
        public void AddPublishVideoList(PublishInfo Info)
        {
            m_Info = Info;
            // The list is rebuilt from scratch, so calling this again with new info replaces all
            // rows instead of appending.
            SPVideoList.Children.Clear();
            for (int i = 0; i < Info.m_listVideo.Count(); i++)
            {
                Image imgIconThe = new Image();
                imgIconThe.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgVideo.png"));
                imgIconThe.Margin = new Thickness(7, 0, 0, 0);

                Image imgGif = new Image();
                AnimationBehavior.SetSourceUri(imgGif, new Uri("pack://application:,,,/Image/Res/GifPlay.gif"));
                imgGif.Name = "Gif";
                imgGif.Width = 15;
                imgGif.Height = 15;
                imgGif.VerticalAlignment = VerticalAlignment.Center;
                imgGif.HorizontalAlignment = HorizontalAlignment.Center;
                // Starts hidden; `RefreshVideoList` shows it only in the playing row, found by the
                // name "Gif".
                imgGif.Visibility = Visibility.Collapsed;

                Label labFileName = new Label();
                labFileName.Content = Info.m_listVideo[i].m_strVideoName;
                labFileName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                labFileName.FontFamily = new FontFamily("Microsoft YaHei");
                labFileName.Padding = new Thickness(0, 0, 0, 0);
                labFileName.Margin = new Thickness(0);
                labFileName.FontSize = 13;
                labFileName.FontWeight = FontWeights.Regular;

                Label labFileSize = new Label();
                // The secondary line shows the video's duration (`m_iDuration`) as formatted by
                // `Time2String`.
                labFileSize.Content = RSShellFun.Time2String(Info.m_listVideo[i].m_iDuration);
                labFileSize.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                labFileSize.FontFamily = new FontFamily("Microsoft YaHei");
                labFileSize.Padding = new Thickness(0, 0, 0, 0);
                labFileSize.Margin = new Thickness(0,5,0,0);
                labFileSize.FontSize = 12;
                labFileSize.FontWeight = FontWeights.Regular;

                StackPanel spIconTheNameSize = new StackPanel();
                spIconTheNameSize.Margin = new Thickness(10, 0, 0, 0);
                spIconTheNameSize.Orientation = Orientation.Vertical;
                spIconTheNameSize.Children.Add(labFileName);
                spIconTheNameSize.Children.Add(labFileSize);

                Image imgDel = new Image();
                imgDel.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose_N.png"));
                imgDel.Margin = new Thickness(5, 0, 15, 0);
                // The name lets the delete image be told apart from the row's other images.
                imgDel.Name = "ImgDel";
                imgDel.Width = 10;
                imgDel.Height = 10;
                imgDel.VerticalAlignment = VerticalAlignment.Center;
                imgDel.HorizontalAlignment = HorizontalAlignment.Right;
                imgDel.MouseEnter += new MouseEventHandler(MouseEnterPublishVideoListDelItem);
                imgDel.MouseLeave += new MouseEventHandler(MouseLeavePublishVideoListDelItem);
                // These handlers resolve the row index from the parent Grid's name, so the image
                // must stay a direct child of the row Grid.
                imgDel.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDownPublishVideoListDelItem);

                Grid GridItem = new Grid();
                // The index is encoded in the name. Handlers recover it by removing the
                // 5-character prefix "video", so "video12" gives 12.
                GridItem.Name = string.Format("video{0}", i);
                GridItem.Margin = new Thickness(0, 20, 0, 0);
                GridItem.VerticalAlignment = VerticalAlignment.Stretch;
                GridItem.HorizontalAlignment = HorizontalAlignment.Stretch;
                // A nearly transparent but non-null background makes the empty parts of the row
                // hit-testable. A null background would let clicks between the child elements fall
                // through.
                GridItem.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01FFFFFF"));

                ColumnDefinition column0 = new ColumnDefinition();
                // The columns, left to right, are a 15px playing gif, a 47px video icon, a star
                // column for name and duration, and 30px for the delete image.
                column0.Width = new GridLength(15,GridUnitType.Pixel);
                GridItem.ColumnDefinitions.Add(column0);

                ColumnDefinition column1 = new ColumnDefinition();
                column1.Width = new GridLength(47, GridUnitType.Pixel);
                GridItem.ColumnDefinitions.Add(column1);

                ColumnDefinition column2 = new ColumnDefinition();
                column2.Width = new GridLength(2,GridUnitType.Star);
                GridItem.ColumnDefinitions.Add(column2);

                ColumnDefinition column3 = new ColumnDefinition();
                column3.Width = new GridLength(30,GridUnitType.Pixel);
                GridItem.ColumnDefinitions.Add(column3);

                Grid.SetColumn(imgIconThe,1);
                Grid.SetColumn(imgGif, 0);
                Grid.SetColumn(spIconTheNameSize, 2);
                Grid.SetColumn(imgDel, 3);
                GridItem.Children.Add(imgIconThe);
                GridItem.Children.Add(imgGif);
                GridItem.Children.Add(spIconTheNameSize);
                GridItem.Children.Add(imgDel);
                GridItem.MouseEnter += new MouseEventHandler(MouseEnterPublishVideoList);
                GridItem.MouseLeave += new MouseEventHandler(MouseLeavePublishVideoList);
                GridItem.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDownPublishVideoList);
                GridItem.Cursor = Cursors.Hand;
                // Row order in `SPVideoList` matches the order of `m_listVideo`, which
                // `RefreshVideoList` relies on when it indexes `Children[id]`.
                SPVideoList.Children.Add(GridItem);
            }
        }
        void MouseEnterPublishVideoListDelItem(object sender, MouseEventArgs e)
        {
            (sender as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose.png"));
        }
        void MouseLeavePublishVideoListDelItem(object sender, MouseEventArgs e)
        {
            (sender as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose_N.png"));
        }
        void MouseLeftButtonDownPublishVideoListDelItem(object sender, MouseButtonEventArgs e)
        {

            // The parent Grid's name holds the row index, so "video3" asks the controller to
            // delete video 3.
            int index = int.Parse(((sender as Image).Parent as Grid).Name.Remove(0, 5));
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.DeleteVideoViewVideoEvent, index);
            // Marking the event handled stops the row's own click handler from also opening the
            // video. That handler is registered without handledEventsToo.
            e.Handled = true;
        }
        void MouseEnterPublishVideoList(object sender, MouseEventArgs e)
        {
            // Only the first child of the StackPanel, the name label, is turned green; the
            // duration label is left alone.
            foreach (var item in (sender as Grid).Children)
            {
                if (item.GetType() == typeof(System.Windows.Controls.StackPanel))
                {
                    (((item as StackPanel).Children[0]) as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                }
            }
        }
        void MouseLeavePublishVideoList(object sender, MouseEventArgs e)
        {
            // The playing row keeps its green name when the mouse leaves, so the highlight set by
            // `RefreshVideoList` survives hovering.
            if (int.Parse((sender as Grid).Name.Remove(0,5)) == iPlayingVideoid)
            {
                return;
            }
            foreach (var item in (sender as Grid).Children)
            {
                if (item.GetType() == typeof(System.Windows.Controls.StackPanel))
                {
                    (((item as StackPanel).Children[0]) as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    // Each row holds a single StackPanel, so the loop can stop after recoloring
                    // it.
                    return;
                }
            }
        }

        /// <summary>
        /// Moves the playing highlight to row `id`. It first resets every row to a white name and
        /// hidden gif, then colors the name green and shows the gif on the chosen row.
        /// </summary>
        public void RefreshVideoList(int id)
        {
            iPlayingVideoid = id;
            foreach (var item in SPVideoList.Children)
            {
                if (item.GetType() == typeof(System.Windows.Controls.Grid))
                {
                    foreach (var itemChild in (item as Grid).Children)
                    {
                        if (itemChild.GetType() == typeof(System.Windows.Controls.StackPanel))
                        {
                            (((itemChild as StackPanel).Children[0]) as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                        }
                        if (itemChild.GetType() == typeof(System.Windows.Controls.Image))
                        {
                            if ((itemChild as Image).Name == "Gif")
                            {
                                (itemChild as Image).Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
            // Out-of-range ids leave every row unhighlighted. With 3 rows, id 2 passes (3 <= 3)
            // while id 3 (4 <= 3) and -1 fail.
            if (id >= 0 && ((id + 1) <= SPVideoList.Children.Count))
            {
                UIElement node = SPVideoList.Children[id];
                if (node.GetType() == typeof(System.Windows.Controls.Grid))
                {
                    foreach (var itemChild in (node as Grid).Children)
                    {
                        if (itemChild.GetType() == typeof(System.Windows.Controls.StackPanel))
                        {
                            (((itemChild as StackPanel).Children[0]) as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                        }
                        if (itemChild.GetType() == typeof(System.Windows.Controls.Image))
                        {
                            if ((itemChild as Image).Name == "Gif")
                            {
                                (itemChild as Image).Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }

        void MouseLeftButtonDownPublishVideoList(object sender, MouseButtonEventArgs e)
        {
            // Two events are raised in order: open the clicked video, then refresh the
            // playing-video UI. The second is how `RefreshVideoList` gets called for this index.
            int index = int.Parse((sender as Grid).Name.Remove(0, 5));
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.PublishVideoViewToOpenVideoEvent, index);
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.RefreshVideoViewPlayingVideoUIEvent, index);
        }

        private void BtnSubmit_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnSubmit.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnSubmit_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnSubmit.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnSubmit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The form is filled from `m_Info` before it becomes visible, so it shows the latest
            // name, introduction and resource list.
            InitPublishInfo();
            GridPublishVideo.Visibility = Visibility.Collapsed;
            GridPublishinfo.Visibility = Visibility.Visible;
        }

        private void InitPublishInfo()
        {
            this.tbCourseNameMultiLine.Text = m_Info.m_strName;
            this.tbCourseInfoMultiLine.Text = m_Info.m_strIntroduce;
            // The cover image is loaded only when a URL exists; otherwise the cover control is
            // left as it is.
            if (m_Info.m_strCoverUrl!=null)
            {
                userCover.BtnImg1.BorderThickness = new Thickness(0);
                userCover.ImgCover.Source = RSShellFun.GetOnlineImg(m_Info.m_strCoverUrl);
            }
            // This rebuilds the resource rows from `m_Info.m_listFile`, so changes to `m_Info`
            // made since the form was last shown appear here.
            InitPublishReslistFile();
        }

        public void DeletePublishResItem(string name)
        {
            // Only the first entry with a matching file name is removed. If none matches, the list
            // is unchanged but still redrawn.
            int count = m_Info.m_listFile.Count;
            for (int i = 0; i < count; i++)
            {
                if (m_Info.m_listFile[i].m_strFileName == name)
                {
                    m_Info.m_listFile.RemoveAt(i);
                    break;
                }
            }
            InitPublishReslistFile();
        }

        public void AddPublishResItem(List<NetDeskInfo> list)
        {
            // Net-desk files are matched by id against entries already in the list. An id repeated
            // within `list` itself is added once, because the second copy finds the first one just
            // added.
            foreach (var item in list)
            {
                bool isFind = false;
                for (int i = 0; i < m_Info.m_listFile.Count; i++)
                {
                    if (m_Info.m_listFile[i].m_strid == item.m_strfileId)
                    {
                        isFind = true;
                        break;
                    }
                }
                if (!isFind)
                {
                    fileInfo info = new fileInfo();
                    info.m_strFileName = item.m_strfileName;
                    info.m_strFilePath = item.m_strfilePath;
                    info.m_strFileSize = item.m_strfileSizeStr;
                    info.m_iSize = item.m_ifileSize;
                    info.m_strid = item.m_strfileId;
                    info.m_strFileType = item.m_strfileExt;
                    m_Info.m_listFile.Add(info);
                }
            }
            // After merging, the whole resource list is rebuilt; all rows come out in the finished
            // state with the size shown and no upload slider.
            InitPublishReslistFile();
        }

        public void AddLocalPublishResItem(string filePath)
        {
            bool isFind = false;
            // The file name is the text after the last backslash, so "C:\docs\a.pdf" gives
            // "a.pdf". With no backslash, `LastIndexOf` returns -1 and the whole path is kept.
            string fileName = filePath.Substring(filePath.LastIndexOf(@"\")+1);
            for (int i = 0; i < m_Info.m_listFile.Count; i++)
            {
                // Local files are matched by file name, not id, because they have no id until the
                // upload completes.
                if (m_Info.m_listFile[i].m_strFileName == fileName)
                {
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                fileInfo info = new fileInfo();
                info.m_strFileName = fileName;
                info.m_iResInfoId = m_Info.m_iResInfoId;
                info.m_strFilePath = filePath;
                // The size stays null until `AddLocalPublishResItemComplate` copies the uploaded
                // file's details in.
                info.m_strFileSize = null;
                m_Info.m_listFile.Add(info);
                // A single row is appended here instead of rebuilding the list, and that row is
                // the one handed to the upload.
                AddResListFile(info);
            }
        }
        /// <summary>
        /// Completes a local upload by copying the server-side details into the list entry with the
        /// same file name. Only the data changes; the displayed rows are not rebuilt here.
        /// </summary>
        public void AddLocalPublishResItemComplate(fileInfo info)
        {
            for (int i = 0; i < m_Info.m_listFile.Count;i++)  
            {
                if (m_Info.m_listFile[i].m_strFileName == info.m_strFileName)
                {
                    m_Info.m_listFile[i].m_strFileName = info.m_strFileName;
                    m_Info.m_listFile[i].m_strFilePath = info.m_strFilePath;
                    m_Info.m_listFile[i].m_strFileSize = info.m_strFileSize;
                    m_Info.m_listFile[i].m_iSize = info.m_iSize;
                    m_Info.m_listFile[i].m_strid = info.m_strid;
                    m_Info.m_listFile[i].m_strFileType = info.m_strFileType;
                    return;
                }
            }
        }
        private void InitPublishReslistFile()
        {
            spDocList.Children.Clear();
            // An empty list shows a placeholder image, which `AddResListFile` recognizes and
            // removes when the first local file is added.
            if (m_Info.m_listFile.Count<=0)
            {
                Image imgNotCourseImg = new Image();
                imgNotCourseImg.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNotRecord.png"));
                imgNotCourseImg.Name = "imgNotRecord";
                imgNotCourseImg.Width = 80;
                imgNotCourseImg.Height = 75;
                imgNotCourseImg.Margin = new Thickness(0, 10, 0, 0);
                imgNotCourseImg.VerticalAlignment = VerticalAlignment.Center;
                imgNotCourseImg.HorizontalAlignment = HorizontalAlignment.Center;
                spDocList.Children.Add(imgNotCourseImg);
            }
            for (int i = 0; i < m_Info.m_listFile.Count; i++)
            {
                ResourcesControl res = new ResourcesControl();
                // Rows are named "res0", "res1", ... in list order.
                res.Name = string.Format("res{0}", i);
                // Every rebuilt row is shown finished, with the size visible and the upload slider
                // hidden.
                res.InitHadSize();
                res.m_vm.SPSizeVisibility = Visibility.Visible;
                res.m_vm.UploadSliderVisibility = Visibility.Collapsed;
                res.m_vm.ImgIconSource = RSShellFun.GetDocResImg(m_Info.m_listFile[i].m_strFileName);
                res.m_vm.LabFileName = m_Info.m_listFile[i].m_strFileName;
                res.m_vm.LabSizeValue = m_Info.m_listFile[i].m_strFileSize;
                res.Margin=new Thickness(0,10,20,0);
                spDocList.Children.Add(res);
            }
        }
        /// <summary>
        /// Appends a row in the uploading state and asks the controller to upload the file. The row
        /// is passed along in `UpLoadInfo` so progress can be shown on it.
        /// </summary>
        private void AddResListFile(fileInfo info)
        {
            // This reads `Children[0]` and so needs at least one child; `InitPublishReslistFile`
            // ensures that by adding the placeholder when the list is empty. An Image first child
            // means the placeholder, which is cleared before the real row goes in.
            if (spDocList.Children[0].GetType()==typeof(System.Windows.Controls.Image))
            {
                spDocList.Children.Clear();
            }
            ResourcesControl res = new ResourcesControl();
            // The name uses the child count after any placeholder is cleared. With two rows
            // present the new row is "res2"; with only the placeholder it is "res0".
            res.Name = string.Format("res{0}", spDocList.Children.Count);
            res.InitHadSize();
            res.m_vm.ImgIconSource = RSShellFun.GetDocResImg(info.m_strFileName);
            res.m_vm.SPSizeVisibility = Visibility.Collapsed;
            res.m_vm.UploadSliderVisibility = Visibility.Visible;
            res.m_vm.LabFileName = info.m_strFileName;
            res.m_vm.LabSizeValue = info.m_strFileSize;
            res.Margin = new Thickness(0, 10, 20, 0);          
            spDocList.Children.Add(res);

            UpLoadInfo upinfo = new UpLoadInfo();
            upinfo.m_strfile = info.m_strFilePath;
            upinfo.m_UI = res;
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.UploadSingleFileEvent, upinfo);
        }
        void InitPupopView()
        {
            RSPupopViewResInfo info1 = new RSPupopViewResInfo();
            // The display texts come from application resources under these keys. `FindResource`
            // throws if a key is absent.
            info1.strShow = Application.Current.FindResource("LoaclUpload").ToString();
            info1.Appevent = AppOperateEvent.PublishVideoViewLocalUploadEvent;
            m_list.Add(info1);

            RSPupopViewResInfo info2 = new RSPupopViewResInfo();
            info2.strShow = Application.Current.FindResource("NetDeskUpload").ToString();
            info2.Appevent = AppOperateEvent.PublishVideoViewNetDeskUploadEvent;
            m_list.Add(info2);
        }

        /// <summary>
        /// Capturing the mouse on press makes the release reach `BtnAdd_MouseLeftButtonUp` even if
        /// the pointer has moved off the button.
        /// </summary>
        private void BtnAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as UIElement).CaptureMouse();
        }
        private void BtnAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UIElement uie = sender as UIElement;
            uie.ReleaseMouseCapture();
            Point p = new Point();
            p = uie.TranslatePoint(p, this);
            // A closed popup window reports `IsLoaded` false, so a fresh one is built and given
            // the two entries.
            if (m_PupopView == null || m_PupopView.IsLoaded == false)
            {
                m_PupopView = new RSPupopListViewControl();
                m_PupopView.Init(m_list, false);
            }
            Point newP;
            UIElement element = e.Source as UIElement;
            newP = Mouse.GetPosition(element);
            // The screen position of the mouse minus its position inside the source element gives
            // that element's top-left corner on screen.
            Point p2 = (e.Source as FrameworkElement).PointToScreen(newP);
            // The popup is placed relative to that corner, shifted by half the button's size and a
            // small fixed offset. `sender` is expected to be a Border, since its `Width` and
            // `Height` are read through that cast.
            m_PupopView.Left = p2.X - newP.X - (uie as Border).Width / 2 + 5;
            m_PupopView.Top = p2.Y - newP.Y + (uie as Border).Height / 2 + 10;
            m_PupopView.Show();
        }

        private void BtnOk_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnOk.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnOk_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnOk.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The name and introduction textboxes are copied into `m_Info` only here. Cancel
            // leaves them out, but resource list edits have already been made in `m_Info`
            // directly.
            m_Info.m_strCover = userCover.m_CustomCover;
            m_Info.m_strName = tbCourseNameMultiLine.Text;
            m_Info.m_strIntroduce = tbCourseInfoMultiLine.Text;
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.PublishVideoViewCompleteEvent, m_Info);
        }

        private void BtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnCancel.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnCancel_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnCancel.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Returns to the video view without copying the form fields.
            GridPublishVideo.Visibility = Visibility.Visible;
            GridPublishinfo.Visibility = Visibility.Collapsed;
        }
    }
}
