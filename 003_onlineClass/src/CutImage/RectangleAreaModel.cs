/*
 * Holds a screenshot crop rectangle as four doubles for position and size, with no check that
 * width or height is positive.
 */
namespace onlineClass.CutImage
{
    public class RectangleAreaModel
    {
        /// <summary>
        /// 绘制面板左上角X坐标
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// 矩形Y坐标
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// 矩形宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 矩形高度
        /// </summary>
        public double Height { get; set; }
    }
}
