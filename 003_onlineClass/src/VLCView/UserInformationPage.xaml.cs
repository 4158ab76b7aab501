/*
 * Fills a speaker profile view from a SpeakerInfo: avatar, name, school, introduction, and a list
 * of that speaker's classes. InitUserInfoView builds one clickable grid per class inside
 * SPVideoList. Each grid is named with its list index, and all grids share three handlers.
 * Hovering scales the thumbnail and tints the title. Clicking parses the index back out of the
 * grid name and passes it to the controller as SpeakerInfoPreviousClassToOpenEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace onlineClass.VLCView
{
    /// <summary>
    /// UserInformationPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserInformationPage : UserControl
    {
        public UserInformationPage()
        {
            InitializeComponent();
        }
        public void InitUserInfoView(RSShellData.SpeakerInfo info)
        {
            ImgHead.Source = RSShellFun.GetOnlineImg(info.m_strHeaderUrlPath);
            LabName.Content = info.m_strSpeakerName;
            LabSchool.Content = info.m_strSchool;
            tbShowMultiLine.Text = info.m_strSpeakerIntroduce;
            // An empty class list shows the "no record" image. Otherwise the image is collapsed
            // and the loop below builds one row per class.
            if (info.m_listClass.Count <= 0)
            {
                ImgNotRecord.Visibility = Visibility.Visible;
            }
            else
            {
                ImgNotRecord.Visibility = Visibility.Collapsed;
            }
            // Builds each row as a thumbnail in a fixed 120-wide column, with a title, speaker and
            // start time stacked in the star column.
            for ( int i = 0; i < info.m_listClass.Count(); i++)
            {
                Image img = new Image();
                img.Source = RSShellFun.GetOnlineImg(info.m_listClass[i].m_strCoverthumImageUrl);

                Label lab_name = new Label();
                lab_name.Content = info.m_listClass[i].m_strLiveName;
                lab_name.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                lab_name.FontFamily = new FontFamily("Microsoft YaHei");
                lab_name.FontWeight = FontWeights.Regular;
                lab_name.Padding = new Thickness(0, 0, 0, 0);
                lab_name.Margin = new Thickness(10, 0, 0, 0);
                lab_name.FontSize = 13;

                Label lab_Speaker = new Label();
                lab_Speaker.Content = Application.Current.FindResource("Speaker").ToString() + info.m_listClass[i].m_strSpeakerName;
                lab_Speaker.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFAAAAAA"));
                lab_Speaker.FontFamily = new FontFamily("Microsoft YaHei");
                lab_Speaker.FontWeight = FontWeights.Regular;
                lab_Speaker.Padding = new Thickness(0, 0, 0, 0);
                lab_Speaker.Margin = new Thickness(10,10, 0, 0);
                lab_Speaker.FontSize = 12; 

                Label lab_Time = new Label();
                lab_Time.Content = info.m_listClass[i].m_strLiveStartTime;
                lab_Time.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFAAAAAA"));
                lab_Time.FontFamily = new FontFamily("Microsoft YaHei");
                lab_Time.FontWeight = FontWeights.Regular;
                lab_Time.Padding = new Thickness(0, 0, 0, 0);
                lab_Time.Margin = new Thickness(10, 10, 0, 0);
                lab_Time.FontSize = 12; 

                StackPanel stackpanel = new StackPanel();
                stackpanel.Margin = new Thickness(0,0,0,0);
                stackpanel.Orientation = Orientation.Vertical;
                stackpanel.Children.Add(lab_name);
                stackpanel.Children.Add(lab_Speaker);
                stackpanel.Children.Add(lab_Time);

                Grid grid = new Grid();
                // The name "video" plus the index is how the click handler knows which class was
                // chosen. For example, row 3 is named "video3".
                grid.Name = string.Format("video{0}",i);
                // A non-null background makes the empty parts of the row receive mouse events, so
                // hover and click work across the whole grid.
                grid.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01FFFFFF"));
                grid.Margin = new Thickness(0, 20, 0, 0);
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(120) });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                Grid.SetColumn(img, 0);
                Grid.SetColumn(stackpanel, 1);

                grid.Children.Add(img);
                grid.Children.Add(stackpanel);
                grid.Cursor = Cursors.Hand;

                grid.MouseEnter += MouseEnterCourseVideoList;
                grid.MouseLeave += MouseLeaveCourseVideoList;
                grid.MouseLeftButtonDown += MouseLeftButtonDownCourseVideoList;
                // Rows are added after anything already in SPVideoList. The indices restart at 0
                // on each call.
                SPVideoList.Children.Add(grid);
            }
        }
        private void MouseEnterCourseVideoList(object sender, MouseEventArgs e)
        {
            // The image is the first child and the stack panel the second. The thumbnail scales
            // from 1.00 to 1.05 before the title turns green and the loop returns.
            foreach (Object obj in (sender as Grid).Children)
            {
                if (obj.GetType() == typeof(StackPanel))
                {
                    // The title label is the first child added to the stack panel, so index 0
                    // selects it.
                    Label lab = (obj as StackPanel).Children[0] as Label;
                    lab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                    return;
                }
                if (obj.GetType() == typeof(Image))
                {
                    Image img = (obj as Image);
                    Storyboard sb = new Storyboard();
                    RSAnimation.AnimationScaleTransform(sb, img, new System.Windows.Media.Animation.RepeatBehavior(1), 1.00, 1.05, new TimeSpan(0, 0, 0, 1), 2);
                    RSAnimation.StoryBoardBegin(sb, img);
                }
            }
        }
        private void MouseLeaveCourseVideoList(object sender, MouseEventArgs e)
        {
            // Reverses the hover effect: the thumbnail scales back to 1.00 and the title returns
            // to white.
            foreach (Object obj in (sender as Grid).Children)
            {
                if (obj.GetType() == typeof(StackPanel))
                {
                    Label lab = (obj as StackPanel).Children[0] as Label;
                    lab.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    return;
                }
                if (obj.GetType() == typeof(Image))
                {
                    Image img = (obj as Image);
                    Storyboard sb = new Storyboard();
                    RSAnimation.AnimationScaleTransform(sb, img, new System.Windows.Media.Animation.RepeatBehavior(1), 1.05, 1.00, new TimeSpan(0, 0, 0, 1), 2);
                    RSAnimation.StoryBoardBegin(sb, img);
                }
            }
        }

        private void MouseLeftButtonDownCourseVideoList(object sender, MouseButtonEventArgs e)
        {
            // Removes the five-character "video" prefix and parses what remains. For example,
            // "video3" gives 3, the index into info.m_listClass.
            int id = int.Parse((sender as Grid).Name.Remove(0, 5));
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SpeakerInfoPreviousClassToOpenEvent, id);
        }

    }
}
