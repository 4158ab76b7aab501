using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;



namespace onlineClass
{
    public  static  class RSAnimation
    {
 
        public static  void AnimationScaleTransform(Storyboard sb, object ob, RepeatBehavior playcount, double from, double to, System.TimeSpan playTime, double speed)
        {
            DoubleAnimation DoubleAnimationWidth = new DoubleAnimation();
            DoubleAnimation DoubleAnimationHeight = new DoubleAnimation();
            //待动画处理的控件
            ScaleTransform objScale = new ScaleTransform();
            FrameworkElement ofr = (FrameworkElement)ob;
            objScale.CenterX = ofr.ActualWidth / 2;
            objScale.CenterY = ofr.ActualHeight / 2;
            ofr.RenderTransform = objScale;
            //动画执行次数
            sb.RepeatBehavior = playcount;
            //播放速度
            sb.SpeedRatio = speed;
            DoubleAnimationWidth.From = from; //开始播放时控件的宽度
            DoubleAnimationWidth.To = to; //播放结束时控件的宽度
            DoubleAnimationWidth.Duration = new Duration(playTime);

            //高度动画
            DoubleAnimationHeight.From = from;
            DoubleAnimationHeight.To = to;
            DoubleAnimationHeight.Duration = new Duration(playTime);

            //设置动画作用的控件
            Storyboard.SetTarget(DoubleAnimationWidth, ofr);
            Storyboard.SetTarget(DoubleAnimationHeight, ofr);
            //设置动画控制的控件属性RenderTransform.ScaleX（宽度）和RenderTransform.ScaleY（高度）
            Storyboard.SetTargetProperty(DoubleAnimationWidth, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTargetProperty(DoubleAnimationHeight, new PropertyPath("RenderTransform.ScaleY"));
            //将动画写入故事板
            sb.Children.Add(DoubleAnimationWidth);
            sb.Children.Add(DoubleAnimationHeight);
        }

        public static void StoryBoardBegin(Storyboard sb, object ob)
        {
            FrameworkElement ofr = (FrameworkElement)ob;
            sb.Begin(ofr, true);
        }
        public static void StoryBoardEnd(Storyboard sb, object ob)
        {
            FrameworkElement ofr = (FrameworkElement)ob;
            sb.Stop(ofr);
        }
    }
}
