/*
 * Records a control's position and size together with the file path of an image saved from it.
 */
using System.Windows.Ink;

namespace SimpleFenveVio.DrawOperate
{
    public class ControlCaptureThisInfo
    {
        public   string sImageFilePath;//控件保存下来的图片路径
        public double ControlLeft;//控件左边位置
        public double ControlTop;//控件顶部位置
        public double ControlWidth;//控件宽度
        public double ControlHeight;//控件高度
    }
}
