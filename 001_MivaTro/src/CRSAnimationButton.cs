using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;


namespace MivaTro
{
    public static class CRSAnimationButton
    {
        public static void AnimationScaleTransform(Storyboard sb, Object ob)
        {
            DoubleAnimation d1 = new DoubleAnimation();
            DoubleAnimation d2 = new DoubleAnimation();

            System.Windows.Media.ScaleTransform scaleTransform1 = new
            System.Windows.Media.ScaleTransform();

            FrameworkElement f1 = (FrameworkElement)ob;
            
            scaleTransform1.CenterX = f1.Width / 2;
            scaleTransform1.CenterY = f1.Height / 2;
            
            f1.RenderTransform = scaleTransform1;

            sb.RepeatBehavior = RepeatBehavior.Forever;
            sb.SpeedRatio = 1;

            d1.From = 1;
            d1.To = 1.25;
            d1.Duration = new Duration(new TimeSpan(0, 0, 1));

            d2.From = 1;
            d2.To = 1.25;
            d2.Duration = new Duration(new TimeSpan(0, 0, 1));

            Storyboard.SetTarget(d1, f1);
            Storyboard.SetTarget(d2, f1);
            Storyboard.SetTargetProperty(d1, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTargetProperty(d2, new PropertyPath("RenderTransform.ScaleY"));
            
            sb.Children.Add(d1);

            sb.Children.Add(d2);
        }

        public static void AnimationEffect(Storyboard sb, Object ob)
        {
            DoubleAnimation d1 = new DoubleAnimation();
            
            sb.RepeatBehavior = RepeatBehavior.Forever;
            sb.SpeedRatio = 1;

            d1.From = 1;
            d1.To =30;
            d1.Duration = new Duration(new TimeSpan(0, 0, 1));
            
            Storyboard.SetTarget(d1, (FrameworkElement)ob);
            Storyboard.SetTargetProperty(d1, new PropertyPath("(FrameworkElement.Effect).(DropShadowEffect.BlurRadius)"));
            sb.Children.Add(d1);
        }

        public static void StoryBoardBegin(Storyboard sb, Object ob)
        {
            FrameworkElement fe = (FrameworkElement)ob;
            sb.Begin(fe,true);
        }
        public static void StoryBoardEnd(Storyboard sb, Object ob)
        {
            FrameworkElement fe = (FrameworkElement)ob;
            sb.Stop(fe);
        }
    }
}
