/*
 * The rubber band of a selection drag: a stroke whose points grow as the drag goes on, drawn as the
 * rectangle between its first and last point.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace SimpleFenveVio.DrawObj
{
    public class SelectRectangleStroke : Stroke
    {
        public SelectRectangleStroke(StylusPointCollection oPoints, DrawingAttributes oAttributes) : base(oPoints, oAttributes)
        {
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            Rect oRect = new Rect((Point)StylusPoints[0], (Point)StylusPoints[StylusPoints.Count - 1]);
            drawingContext.DrawRectangle(null, new Pen(new SolidColorBrush(drawingAttributes.Color), 1), oRect);
        }
    }
}
