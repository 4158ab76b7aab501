/*
 * Builds the course comment area in code rather than XAML. RefreshCourseComment and
 * InitCourseComment both empty SPComment, then add for each comment entry a header grid (avatar,
 * user name, five stars), a panel of green tag chips with the entry's texts and time lines, and a
 * separator. InitCourseComment also records the resource id and the selectable tags, shows or
 * hides the download board, and rebuilds the submit editor through SetSubmitBorder. The editor's
 * star, tag and text handlers all write into the shared m_sendComment: Border_MouseLeftButtonDown
 * resets it before showing BorderComment, and SubmitBtn_MouseLeftButtonDown hands it to the
 * AppController. Clicks are marked handled so they stay inside this control.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace onlineClass.VLCView
{
    /// <summary>
    /// CourseCommentPage.xaml 的交互逻辑
    /// </summary>
    public partial class CourseCommentPage : UserControl
    {
        /// <summary>
        /// Pending comment that the editor fills. One instance lives as long as the control, and
        /// InitSendComment resets its score, tags, text and m_ievaluateSecond each time the editor
        /// opens, but not the resource id set in InitCourseComment.
        /// </summary>
        RSShellData.SendComment m_sendComment = new RSShellData.SendComment();
        private int m_resId;
        /// <summary>
        /// Tag choices from the last InitCourseComment call; Border_MouseLeftButtonDown passes them
        /// to SetSubmitBorder again so the chips are rebuilt every time the editor opens.
        /// </summary>
        List<string> m_listtags = new List<string>();
        /// <summary>
        /// Payload for the DownLoadEvent. It is assigned only when InitCourseComment receives a
        /// value and otherwise keeps whatever it held before, while the board is collapsed.
        /// </summary>
        RSShellData.DownLoadInfo m_downloadinfo;
        public CourseCommentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 更新课程评价信息
        /// </summary>
        /// <param name="info"> 课程列表 </param>
        public void RefreshCourseComment(RSShellData.CourseComment info)
        {
            // Clearing first makes each call replace the list instead of appending to it.
            this.SPComment.Children.Clear();
            // An empty list shows the no-record image, and the loop below then adds nothing.
            if(info.m_listComments.Count == 0)
            {
                ImgNotRecord.Visibility = Visibility.Visible;
            }else
            {
                ImgNotRecord.Visibility = Visibility.Collapsed;
            }
            // 评价星级等
            for (int i = 0; i < info.m_listComments.Count; i++)
            {
                Grid grid1 = new Grid();
                grid1.VerticalAlignment = VerticalAlignment.Top;
                grid1.HorizontalAlignment = HorizontalAlignment.Stretch;
                grid1.Margin = new Thickness(20, 20, 0, 0);
                // Three columns: 40 px for the avatar, the remaining width for the name, and 140
                // px for the stars, which need 5 × (18 + 6) = 120 px.
                grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
                grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(140) });
                // 1.
                Image img1 = new Image();
                // The avatar is loaded through RSShellFun.GetOnlineImg from the commenter's header
                // URL.
                img1.Source = RSShellFun.GetOnlineImg( info.m_listComments[i].m_strUserHeaderUrlPath);
                img1.Width = 40;
                img1.Height = 40;
                // A circle of radius 20 centred at (20, 20) exactly fills the 40 × 40 image, so
                // the avatar is cut to a round shape.
                EllipseGeometry clip = new EllipseGeometry();
                clip.RadiusX = 20;
                clip.RadiusY = 20;
                clip.Center = new Point(20, 20);
                img1.Clip = clip;
                Grid.SetColumn(img1, 0);
                grid1.Children.Add(img1);
                // 2.
                Label lab1 = new Label();
                lab1.Content = info.m_listComments[i].m_strUserName;
                lab1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                lab1.FontFamily = new FontFamily("Microsoft YaHei");
                lab1.FontWeight = FontWeights.Regular;
                lab1.Padding = new Thickness(0, 0, 0, 0);
                lab1.Margin = new Thickness(10, 0, 0, 0);
                lab1.VerticalContentAlignment = VerticalAlignment.Center;
                lab1.FontSize = 14;
                Grid.SetColumn(lab1, 1);
                grid1.Children.Add(lab1);
                // 3.
                StackPanel sp = new StackPanel();
                sp.Orientation = Orientation.Horizontal;
                sp.VerticalAlignment = VerticalAlignment.Center;
                sp.HorizontalAlignment = HorizontalAlignment.Left;
                Grid.SetColumn(sp, 2);
                grid1.Children.Add(sp);

                int ischecknum = info.m_listComments[i].m_iScore;
                for (int j = 0; j < 5; j++)
                {
                    Image img = new Image();
                    img.Width = 18;
                    img.Height = 18;
                    img.Margin = new Thickness(6, 0, 0, 0);
                    // Star j is filled when j <= score - 1, so the first score stars are filled: a
                    // score of 3 fills stars 0–2 and leaves 3–4 empty, a score of 0 or less leaves
                    // all five empty, and anything above 5 fills all five.
                    if (j <= ischecknum - 1)
                    {
                        img.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar.png"));
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar_N.png"));
                    }
                    sp.Children.Add(img);
                }
                // The header row is added to SPComment before the tag and text panel, which fixes
                // their top-to-bottom order.
                this.SPComment.Children.Add(grid1);

                // 评论标签
                StackPanel sp2 = new StackPanel();
                sp2.Orientation = Orientation.Vertical;
                sp2.Margin = new Thickness(10, 0, 0, 0);
                int count = info.m_listComments[i].m_listTags.Count;
                if (count > 0)
                {
                    // Tags are laid out four per row and rownum is the index of the last row: with
                    // 6 tags, rownum = 5 / 4 = 1, so row 0 holds tags 0–3 and row 1 holds 6 − 4 =
                    // 2 tags; with exactly 4 tags, rownum = 0 and one full row is drawn.
                    int rownum = (count - 1) / 4;
                    for (int j = 0; j <= rownum; j++)
                    {
                        StackPanel sp_tag = new StackPanel();
                        sp_tag.Orientation = Orientation.Horizontal;
                        // Every row after the first gets a 10 px top gap.
                        if (j > 0)
                        {
                            sp_tag.Margin = new Thickness(0, 10, 0, 0);
                        }
                        // Full rows take 4 chips and the last row takes what is left; k + 4 * j
                        // maps row j and column k back to the tag index.
                        for (int k = 0; k < (j != rownum ? 4 : count - 4 * rownum); k++)
                        {
                            Border sBorder = new Border();
                            sBorder.Width = 65;
                            sBorder.Height = 25;
                            sBorder.CornerRadius = new CornerRadius(4);
                            sBorder.BorderThickness = new Thickness(0, 0, 0, 0);
                            sBorder.Margin = new Thickness(10, 0, 0, 0);
                            sBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                            sBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDDDDDD"));
                            Label slab = new Label();
                            slab.Content = info.m_listComments[i].m_listTags[k+4*j];
                            slab.Padding = new Thickness(0);
                            slab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                            slab.FontFamily = new FontFamily("Microsoft YaHei");
                            slab.FontWeight = FontWeights.Regular;
                            slab.FontSize = 12;
                            slab.VerticalContentAlignment = VerticalAlignment.Center;
                            slab.HorizontalContentAlignment = HorizontalAlignment.Center;
                            sBorder.Child = slab;
                            sp_tag.Children.Add(sBorder);
                        }
                        sp2.Children.Add(sp_tag);
                    }
                }
                // sp2 goes into SPComment before its texts are appended below; since they are
                // added to the same panel object, they still appear inside it.
                this.SPComment.Children.Add(sp2);
                // 课程评论
                for (int j = 0; j < info.m_listComments[i].m_listComments.Count; j++)
                {
                    TextBox textBox3 = new TextBox();
                    // A NaN height lets the box size itself to its wrapped text.
                    textBox3.Height = Double.NaN;
                    textBox3.Text = info.m_listComments[i].m_listComments[j].m_strEvaluateContent;
                    textBox3.Margin = new Thickness(10, 10, 20, 0);
                    textBox3.BorderThickness = new Thickness(0, 0, 0, 0);
                    textBox3.TextWrapping = TextWrapping.Wrap;
                    textBox3.AcceptsReturn = true;
                    textBox3.VerticalAlignment = VerticalAlignment.Top;
                    textBox3.HorizontalAlignment = HorizontalAlignment.Stretch;
                    textBox3.IsReadOnly = true;
                    textBox3.FontSize = 14;
                    textBox3.Padding = new Thickness(0);
                    textBox3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    // Alpha 00 makes the background transparent, so the text sits directly on the
                    // page colour.
                    textBox3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
                    textBox3.FontFamily = new FontFamily("Microsoft YaHei");
                    textBox3.FontWeight = FontWeights.Bold;
                    textBox3.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    sp2.Children.Add(textBox3);

                    StackPanel sp3 = new StackPanel();
                    sp3.Orientation = Orientation.Horizontal;
                    sp3.Margin = new Thickness(10, 10, 0, 0);
                    Label slab = new Label();
                    // The m_iEvaluateSound value is formatted by RSShellFun.Time2String and placed
                    // between the CommentTime and CommentTime2 resource strings; FindResource
                    // throws if either key is missing.
                    slab.Content = Application.Current.FindResource("CommentTime").ToString() + RSShellFun.Time2String(info.m_listComments[i].m_listComments[j].m_iEvaluateSound) + Application.Current.FindResource("CommentTime2").ToString();
                    slab.FontSize =12;
                    slab.Padding = new Thickness(0);
                    slab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    slab.FontFamily = new FontFamily("Microsoft YaHei");
                    slab.FontWeight = FontWeights.Regular;
                    slab.VerticalContentAlignment = VerticalAlignment.Center;
                    slab.HorizontalContentAlignment = HorizontalAlignment.Center;
                    Label slab2 = new Label();
                    // The second label shows m_strEvaluateTime unchanged, 30 px to the right of
                    // the first.
                    slab2.Content = info.m_listComments[i].m_listComments[j].m_strEvaluateTime;
                    slab2.FontSize = 12;
                    slab2.Padding = new Thickness(0);
                    slab2.Margin = new Thickness(30, 0, 0, 0);
                    slab2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    slab2.FontFamily = new FontFamily("Microsoft YaHei");
                    slab2.FontWeight = FontWeights.Regular;
                    slab2.VerticalContentAlignment = VerticalAlignment.Center;
                    slab2.HorizontalContentAlignment = HorizontalAlignment.Center;
                    sp3.Children.Add(slab);
                    sp3.Children.Add(slab2);
                    sp2.Children.Add(sp3);
                }
                // 3.
                Border border = new Border();
                // Only the top edge is drawn, giving a 1 px line between this entry and the next.
                border.BorderThickness = new Thickness(0, 1, 0, 0);
                border.Margin = new Thickness(20, 20, 20, 0);
                border.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFEEEEEE"));
                this.SPComment.Children.Add(border);
            }
        }

        /// <summary>
        /// 适用于点击目录后进入，可以评论
        /// </summary>
        /// <param name="info"> 课程列表 </param>
        /// <param name="strResPath"> 课程资源路径 </param>
        public void InitCourseComment(RSShellData.CourseComment info,int resid,List<string> listtags, RSShellData.DownLoadInfo strResPath = null)
        {
            // A null download info collapses the board so it cannot be clicked; m_downloadinfo is
            // replaced only when a value is given.
            if(strResPath != null)
            {
                this.boardDownload.Visibility = Visibility.Visible;
                m_downloadinfo = strResPath;
            }else
            {
                this.boardDownload.Visibility = Visibility.Collapsed;
            }
            
            // Clearing here makes each call replace any list drawn by an earlier call.
            this.SPComment.Children.Clear();

            // 发送评论信息
            m_sendComment.m_iresInfoId = resid;
            // The id goes into the outgoing comment, and InitSendComment does not reset it, so
            // later submissions keep this resource until the next call.
            m_resId = resid;
            m_listtags = listtags;
            // Rebuilds the tag chips and star images for the new tag list before the editor is
            // first opened.
            SetSubmitBorder(listtags);

            if (info.m_listComments.Count == 0)
            {
                ImgNotRecord.Visibility = Visibility.Visible;
            }
            else
            {
                ImgNotRecord.Visibility = Visibility.Collapsed;
            }
            // 评价星级等
            for (int i = 0; i < info.m_listComments.Count; i++)
            {
                // Each entry is built exactly as in RefreshCourseComment: header grid, tag rows,
                // texts with time lines, then a separator.
                Grid grid1 = new Grid();
                grid1.VerticalAlignment = VerticalAlignment.Top;
                grid1.HorizontalAlignment = HorizontalAlignment.Stretch;
                grid1.Margin = new Thickness(20, 20, 0, 0);
                grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40) });
                grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(140) });
                // 1.
                Image img1 = new Image();
                img1.Source = RSShellFun.GetOnlineImg( info.m_listComments[i].m_strUserHeaderUrlPath);
                img1.Width = 40;
                img1.Height = 40;
                EllipseGeometry clip = new EllipseGeometry();
                clip.RadiusX = 20;
                clip.RadiusY = 20;
                clip.Center = new Point(20, 20);
                img1.Clip = clip;
                Grid.SetColumn(img1, 0);
                grid1.Children.Add(img1);
                // 2.
                Label lab1 = new Label();
                lab1.Content = info.m_listComments[i].m_strUserName;
                lab1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                lab1.FontFamily = new FontFamily("Microsoft YaHei");
                lab1.FontWeight = FontWeights.Regular;
                lab1.Padding = new Thickness(0, 0, 0, 0);
                lab1.Margin = new Thickness(10, 0, 0, 0);
                lab1.VerticalContentAlignment = VerticalAlignment.Center;
                lab1.FontSize = 14;
                Grid.SetColumn(lab1, 1);
                grid1.Children.Add(lab1);
                // 3.
                StackPanel sp = new StackPanel();
                sp.Orientation = Orientation.Horizontal;
                sp.VerticalAlignment = VerticalAlignment.Center;
                sp.HorizontalAlignment = HorizontalAlignment.Left;
                Grid.SetColumn(sp, 2);
                grid1.Children.Add(sp);

                int ischecknum = info.m_listComments[i].m_iScore;
                for (int j = 0; j < 5; j++)
                {
                    Image img = new Image();
                    img.Width = 18;
                    img.Height = 18;
                    img.Margin = new Thickness(6, 0, 0, 0);
                    if (j <= ischecknum - 1)
                    {
                        img.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar.png"));
                    }
                    else
                    {
                        img.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar_N.png"));
                    }
                    sp.Children.Add(img);
                }
                this.SPComment.Children.Add(grid1);

                // 评论标签
                StackPanel sp2 = new StackPanel();
                sp2.Orientation = Orientation.Vertical;
                sp2.Margin = new Thickness(10, 0, 0, 0);
                int count = info.m_listComments[i].m_listTags.Count;
                if (count > 0)
                {
                    // Same four-per-row split as above: 9 tags give rownum = 2 and rows of 4, 4
                    // and 1.
                    int rownum = (count - 1) / 4;
                    for (int j = 0; j <= rownum; j++)
                    {
                        StackPanel sp_tag = new StackPanel();
                        sp_tag.Orientation = Orientation.Horizontal;
                        if (j > 0)
                        {
                            sp_tag.Margin = new Thickness(0, 10, 0, 0);
                        }
                        for (int k = 0; k < (j != rownum ? 4 : count - 4 * rownum); k++)
                        {
                            Border sBorder = new Border();
                            sBorder.Width = 65;
                            sBorder.Height = 25;
                            sBorder.CornerRadius = new CornerRadius(4);
                            sBorder.BorderThickness = new Thickness(0, 0, 0, 0);
                            sBorder.Margin = new Thickness(10, 0, 0, 0);
                            sBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                            sBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDDDDDD"));
                            Label slab = new Label();
                            slab.Content = info.m_listComments[i].m_listTags[k + 4 * j];
                            slab.Padding = new Thickness(0);
                            slab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                            slab.FontFamily = new FontFamily("Microsoft YaHei");
                            slab.FontWeight = FontWeights.Regular;
                            slab.FontSize = 12;
                            slab.VerticalContentAlignment = VerticalAlignment.Center;
                            slab.HorizontalContentAlignment = HorizontalAlignment.Center;
                            sBorder.Child = slab;
                            sp_tag.Children.Add(sBorder);
                        }
                        sp2.Children.Add(sp_tag);
                    }
                    
                }
                this.SPComment.Children.Add(sp2);
                // 课程评论
                for (int j = 0; j < info.m_listComments[i].m_listComments.Count; j++)
                {
                    TextBox textBox3 = new TextBox();
                    textBox3.Height = Double.NaN;
                    textBox3.Text = info.m_listComments[i].m_listComments[j].m_strEvaluateContent;
                    textBox3.Margin = new Thickness(10, 10, 20, 0);
                    textBox3.BorderThickness = new Thickness(0, 0, 0, 0);
                    textBox3.TextWrapping = TextWrapping.Wrap;
                    textBox3.AcceptsReturn = true;
                    textBox3.VerticalAlignment = VerticalAlignment.Top;
                    textBox3.HorizontalAlignment = HorizontalAlignment.Stretch;
                    textBox3.IsReadOnly = true;
                    textBox3.FontSize = 14;
                    textBox3.Padding = new Thickness(0);
                    textBox3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    textBox3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
                    textBox3.FontFamily = new FontFamily("Microsoft YaHei");
                    textBox3.FontWeight = FontWeights.Bold;
                    textBox3.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    sp2.Children.Add(textBox3);

                    StackPanel sp3 = new StackPanel();
                    sp3.Orientation = Orientation.Horizontal;
                    sp3.Margin = new Thickness(10, 10, 0, 0);
                    Label slab = new Label();
                    slab.Content = Application.Current.FindResource("CommentTime").ToString() + RSShellFun.Time2String(info.m_listComments[i].m_listComments[j].m_iEvaluateSound) + Application.Current.FindResource("CommentTime2").ToString();
                    slab.FontSize = 12;
                    slab.Padding = new Thickness(0);
                    slab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    slab.FontFamily = new FontFamily("Microsoft YaHei");
                    slab.FontWeight = FontWeights.Regular;
                    slab.VerticalContentAlignment = VerticalAlignment.Center;
                    slab.HorizontalContentAlignment = HorizontalAlignment.Center;
                    Label slab2 = new Label();
                    slab2.Content = info.m_listComments[i].m_listComments[j].m_strEvaluateTime;
                    slab2.FontSize = 12;
                    slab2.Padding = new Thickness(0);
                    slab2.Margin = new Thickness(30, 0, 0, 0);
                    slab2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    slab2.FontFamily = new FontFamily("Microsoft YaHei");
                    slab2.FontWeight = FontWeights.Regular;
                    slab2.VerticalContentAlignment = VerticalAlignment.Center;
                    slab2.HorizontalContentAlignment = HorizontalAlignment.Center;
                    sp3.Children.Add(slab);
                    sp3.Children.Add(slab2);
                    sp2.Children.Add(sp3);
                }
                // 3.
                Border border = new Border();
                border.BorderThickness = new Thickness(0, 1, 0, 0);
                border.Margin = new Thickness(20, 20, 20, 0);
                // This separator is #FFBBBBBB, darker than the #FFEEEEEE line RefreshCourseComment
                // draws, so the two entry points produce slightly different dividers.
                border.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
                this.SPComment.Children.Add(border);
            }
        }

        /// <summary>
        /// Restores the editor defaults: score 5, no tags, empty text and zero for
        /// m_ievaluateSecond. The score of 5 matches the five filled stars SetSubmitBorder draws.
        /// </summary>
        private void InitSendComment()
        {
            m_sendComment.m_ievaluateSecond = 0;
            m_sendComment.m_ievaluateScore = 5;
            m_sendComment.m_listTags.Clear();
            m_sendComment.m_strevaluateContent = "";
        }
        /// <summary>
        /// Rebuilds the editor view: empties both tag rows, fills every Image in SPStars, puts the
        /// placeholder text back, attaches the star click handler and adds one grey chip per tag.
        /// </summary>
        private void SetSubmitBorder(List<string> listtags)
        {
            // Clearing both rows first keeps chips from a previous call from staying beside the
            // new ones.
            spRow0.Children.Clear();
            spRow1.Children.Clear();

            // Only Image children are changed, so any other element in SPStars is left as it is.
            for (int j = 0; j < this.SPStars.Children.Count; j++)
            {
                if (this.SPStars.Children[j].GetType() == typeof(Image))
                {
                    (this.SPStars.Children[j] as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar.png"));
                }
            }
            
            // 精彩精彩，赞一个！
            this.tbMultiLine.Text = Application.Current.FindResource("VideoWinCourseCommentText").ToString();
            // All five star images share one handler, which reads the score from the last
            // character of the clicked image's name.
            this.ImgS1.MouseLeftButtonDown += ImgStar_MouseLeftButtonDown;
            this.ImgS2.MouseLeftButtonDown += ImgStar_MouseLeftButtonDown;
            this.ImgS3.MouseLeftButtonDown += ImgStar_MouseLeftButtonDown;
            this.ImgS4.MouseLeftButtonDown += ImgStar_MouseLeftButtonDown;
            this.ImgS5.MouseLeftButtonDown += ImgStar_MouseLeftButtonDown;

            for (int k = 0; k < listtags.Count; k++)
            {
                Border sBorder = new Border();
                sBorder.Width = 65;
                sBorder.Height = 25;
                sBorder.CornerRadius = new CornerRadius(4);
                sBorder.BorderThickness = new Thickness(0, 0, 0, 0);
                sBorder.Margin = new Thickness(10, 0, 0, 0);
                sBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
                sBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDDDDDD"));
                Label slab = new Label();
                slab.Content = listtags[k];
                slab.Padding = new Thickness(0);
                slab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                slab.FontFamily = new FontFamily("Microsoft YaHei");
                slab.FontWeight = FontWeights.Regular;
                slab.FontSize = 12;
                slab.VerticalContentAlignment = VerticalAlignment.Center;
                slab.HorizontalContentAlignment = HorizontalAlignment.Center;
                sBorder.Child = slab;
                // Chips start grey (#FFBBBBBB, unselected) and switch colour through
                // Tags_MouseLeftButtonDown.
                sBorder.Cursor = Cursors.Hand;
                sBorder.MouseLeftButtonDown += Tags_MouseLeftButtonDown;
                // Tags 0–3 go to spRow0 and every later tag to spRow1; with 6 tags, 4 land in the
                // first row and 2 in the second, and with 10 tags the second row holds 6.
                if(k >= 4)
                {
                    spRow1.Children.Add(sBorder);
                }else
                {
                    spRow0.Children.Add(sBorder);
                }
                 
            }
        }
        #region 评价事件

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Opens the editor in order: reset the pending comment, rebuild the view to match those
        /// defaults, then show BorderComment, so a reopened editor starts from defaults instead of
        /// the previous choices.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InitSendComment();
            SetSubmitBorder(m_listtags);
            this.BorderComment.Visibility = Visibility.Visible;
            // Handled stops the click from bubbling to parent elements.
            e.Handled = true;
        }
        private void ImgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering swaps in the ImgClose image; MouseLeave restores the _N variant.
            this.ImgClose.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose.png"));
        }

        private void ImgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ImgClose.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose_N.png"));
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hidden keeps the editor's layout space, unlike Collapsed; the pending comment is
            // kept until the next opening resets it.
            this.BorderComment.Visibility = Visibility.Hidden;
        }

        private void ImgStar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string name = (sender as Image).Name;
            // Only the final character is parsed, so the name must end in a digit: clicking ImgS3
            // parses "3" and sets the score to 3.
            int num = int.Parse(name.Substring(name.Length - 1, 1));
            m_sendComment.m_ievaluateScore = num;   // 课程评价
            // Position i counts every child of SPStars, so the stars at positions 0 to num − 1 are
            // filled; these match the clicked digit only while the five images are its first
            // children, in order.
            for (int i = 0; i < this.SPStars.Children.Count; i++)
            {
                if (this.SPStars.Children[i].GetType() == typeof(Image))
                {
                    if (i < num)
                    {
                        (this.SPStars.Children[i] as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar.png"));
                    }
                    else
                    {
                        (this.SPStars.Children[i] as Image).Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgStar_N.png"));
                    }
                }
            }
            // Handled stops the click from reaching the editor border and the control behind it.
            e.Handled = true;
        }

        /// <summary>
        /// Toggles one tag by its label text. If the text is already in the pending tag list, it is
        /// removed and the chip turns grey; otherwise it is added and the chip turns green, the
        /// same green used for tags in the list.
        /// </summary>
        private void Tags_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int index = -1;
            string str = ((sender as Border).Child as Label).Content.ToString();
            // The search stops at the first equal string; index stays -1 when the list is empty or
            // nothing matches.
            for (int i = 0; i < m_sendComment.m_listTags.Count; i++)
            {
                if(m_sendComment.m_listTags[i] == str)
                {
                    index = i;
                    break;
                }else
                {
                    index = -1;
                }
            }
            if(index >= 0)
            {
                // Remove by value drops the first equal entry, which is the one found at index.
                m_sendComment.m_listTags.Remove(m_sendComment.m_listTags[index]);
                (sender as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
            }else
            {
                m_sendComment.m_listTags.Add(str);
                (sender as Border).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
            }
            e.Handled = true;
        }

        /// <summary>
        /// The placeholder is cleared on focus only while the text still contains it, so text the
        /// user typed is kept.
        /// </summary>
        private void tbMultiLine_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.tbMultiLine.Text.Contains(Application.Current.FindResource("VideoWinCourseCommentText").ToString()))
            {
                this.tbMultiLine.Text = "";
            }
        }

        private void tbMultiLine_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box gets the placeholder back, drawn in grey #FF6A6A6F.
            if (this.tbMultiLine.Text.Length == 0)
            {
                this.tbMultiLine.Text = Application.Current.FindResource("VideoWinCourseCommentText").ToString();
                Color init_color = (Color)ColorConverter.ConvertFromString("#FF6A6A6F");
                this.tbMultiLine.Foreground = new SolidColorBrush(init_color);
            }
        }

        private void SubmitBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The text is copied only when it does not contain the placeholder; otherwise the
            // content keeps the value InitSendComment gave it.
            if(!this.tbMultiLine.Text.Contains(Application.Current.FindResource("VideoWinCourseCommentText").ToString()))
            {
                m_sendComment.m_strevaluateContent = this.tbMultiLine.Text;
            }
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.CourseCommentViewSubmitEvent, m_sendComment);
            // After the pending comment is passed to the AppController with
            // CourseCommentViewSubmitEvent, the editor is hidden.
            this.BorderComment.Visibility = Visibility.Hidden;
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Raises DownLoadEvent with the stored download info; the board is visible only after
        /// InitCourseComment received one.
        /// </summary>
        private void boardDownload_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dispatcher.Invoke runs the delegate on the UI thread and waits for it; this handler
            // already runs there, so the event finishes before e.Handled is set.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, m_downloadinfo);
            }));
            e.Handled = true;
        }

        private void boardDownload_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void boardDownload_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Marking every left click inside the control as handled stops it from reaching the
        /// containers around it.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 消息冒泡只附属于一个
            e.Handled = true;
        }
    }
}
