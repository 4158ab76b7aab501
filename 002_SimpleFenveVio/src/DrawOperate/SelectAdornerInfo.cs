/*
 * Pairs a selected object with the point where it was clicked, copying the point's coordinates
 * when it is constructed.
 */
using System;
using System.Windows;

namespace SimpleFenveVio.DrawOperate
{
    public class SelectAdornerInfo
    {
        public Point FClickPoint;
        public Object FoSelectObject;
        public SelectAdornerInfo(Point pt, Object oSelectObj)
        {
            FClickPoint = new Point(pt.X, pt.Y);
            FoSelectObject = oSelectObj;
        }
    }
}
