/*
 * Holds the drawing tool's current state: string constants name the work modes, pen types, shape
 * types, eraser types and selection hit areas, and public fields hold the active choices plus each
 * pen's colour and width. The methods branch on FsPenType, so one call reads or changes only the
 * active pen's settings. Pen types other than pencil, brush and highlighter are ignored by the
 * setters. Constants are compared as strings, so a field matches a constant only when the text is
 * equal.
 */
using System;
using System.Drawing;
using DrawColor = System.Drawing.Color;
namespace SimpleFenveVio.DrawOperate
{
    public class DrawGraphicInfo
    {
        //工作模式
        public static readonly string SELECTMODE = "SELECTMODE";//选择模式
        /// <summary>
        /// These mode values are meant for FsCurMode, which starts in DRAWMODE.
        /// </summary>
        public static readonly string DRAWMODE = "DRAWMODE";//书写模式
        public static readonly string ERASERMODE = "ERASERMODE";//橡皮擦模式


        //*************************绘图模式类型*********************************
        public static readonly string DT_PEN = "DT_PEN";//笔
        /// <summary>
        /// The DTPT_ pen values are used for FsPenType, and the DT_ values for FsDrawType, as the
        /// field defaults below show.
        /// </summary>
        public static readonly string DTPT_PENCIL= "DTPT_PENCIL";//笔
        public static readonly string DTPT_BRUSHPEN = "DTPT_BRUSHPEN";//毛笔
        public static readonly string DTPT_HIGHLIGHTPEN= "DTPT_HIGHLIGHTPEN";//荧光笔
        public static readonly string DT_SMARTPEN = "DT_SMARTPEN";//智能笔


        //direct
        public static readonly string DT_LINE = "DT_LINE";//直线
        public static readonly string DT_LINES = "DT_LINES";//分段直线
        //polygon
        public static readonly string DT_POLYGON = "DT_Polygon";//多边形
        /// <summary>
        /// The DTPT_POLYGON values are used for FsPolygonType, which defaults to the rectangle.
        /// </summary>
        public static readonly string DTPT_POLYGON_RECTANGLE = "DTPT_Polygon_RECTANGLE";//矩形
        public static readonly string DTPT_POLYGON_Ellipse = "DTPT_POLYGON_Ellipse";//椭圆
        public static readonly string DTPT_POLYGON_Arc = "DTPT_POLYGON_Arc";//弧线
        public static readonly string DT_POLYGON_ArcMore = "DTPT_POLYGON_ArcMore";//多向弧线
        public static readonly string DTPT_POLYGON_Cone = "DTPT_POLYGON_Cone";//圆锥
        public static readonly string DTPT_POLYGON_ConeTriangle = "DTPT_POLYGON_ConeTriangle";//三角锥体
        
        public static readonly string DTPT_POLYGON_Cuboid = "DTPT_POLYGON_Cuboid";//长方体
        public static readonly string DTPT_POLYGON_Cylindrical = "DTPT_POLYGON_Cylindrical";//圆柱体
        public static readonly string DTPT_POLYGON_Diamond = "DTPT_POLYGON_Diamond";//菱形
        public static readonly string DTPT_POLYGON_Dihedral = "DTPT_POLYGON_Dihedral";//二面角
        public static readonly string DTPT_POLYGON_Ellipsoid = "DTPT_POLYGON_Ellipsoid";//椭球体
        public static readonly string DTPT_POLYGON_Fan = "DTPT_POLYGON_Fan";//扇形
        public static readonly string DTPT_POLYGON_FivePointedStar = "DTPT_POLYGON_FivePointedStar";//五角星
        public static readonly string DTPT_POLYGON_Hexagon = "DTPT_POLYGON_Hexagon";//六边形
        public static readonly string DTPT_POLYGON_Lengtai = "DTPT_POLYGON_Lengtaie";//棱台
        public static readonly string DTPT_POLYGON_Parallelogram = "DTPT_POLYGON_Parallelogram";//平行四边形
        public static readonly string DTPT_POLYGON_Pentagon = "DTPT_POLYGON_Pentagon";//五边形
        public static readonly string DTPT_POLYGON_RegularTriangle="DTPT_POLYGON_RegularTriangle";//正三角形
        public static readonly string DTPT_POLYGON_RightAngledTrapezoid = "DTPT_POLYGON_RightAngledTrapezoid";//直角梯形
        public static readonly string DTPT_POLYGON_TaiwanYen="DTPT_POLYGON_TaiwanYen";//新台币
        public static readonly string DTPT_POLYGON_Tetrahedron="DTPT_POLYGON_Tetrahedron";//四面体
        public static readonly string DTPT_POLYGON_Trapezoid="DTPT_POLYGON_Trapezoid";//梯形
        public static readonly string DTPT_POLYGON_TriangleCylinder = "DT_POLYGON_TriangleCylinder";//三棱柱
        public static readonly string DTPT_POLYGON_RadiusCircle = "DTPT_POLYGON_RadiusCircle";//圆
        public static readonly string DTPT_POLYGON_RightAngledTriangle = "DTPT_POLYGON_RightAngledTriangle";//直角三角形
        public static readonly string DTPT_POLYGON_Compasses = "DTPT_POLYGON_Compasses";//圆规


        //eraser 模式类型
        public static readonly string ET_NORMALSIZE1 = "EM_NORMALSIZE1";//通常大小1
        public static readonly string ET_OBJECT = "ET_OBJECT";//擦掉笔迹

        //图片选中类型
        public static readonly string ST_NOTHING = "ST_NOTHING";//什么也没点击到
        /// <summary>
        /// The ST_ values are used for FsCurSelectType and record which part of a selection the
        /// pointer hit: the body, a corner, an edge, the rotate handle, or nothing.
        /// </summary>
        public static readonly string ST_MOVE = "ST_MOVE";//移动选中的笔迹
        /// <summary>
        /// ST_EXTEND_A covers scaling from any of the four corners, while the LT, RT, LB and RB
        /// values name a single corner.
        /// </summary>
        public static readonly string ST_EXTEND_A = "ST_EXTEND_A";//缩放,四角都可以
        public static readonly string ST_EXTEND_LT = "ST_EXTEND_LT";//左上角扩展
        public static readonly string ST_EXTEND_RT = "ST_EXTEND_RT";//右上角
        public static readonly string ST_EXTEND_LB = "ST_EXTEND_LB";//左下角
        public static readonly string ST_EXTEND_RB = "ST_EXTEND_RB";//右下角

        public static readonly string ST_EXTEND_L = "ST_EXTEND_L";//左边扩展
        public static readonly string ST_EXTEND_R = "ST_EXTEND_R";//右边
        public static readonly string ST_EXTEND_T = "ST_EXTEND_T";//上边
        public static readonly string ST_EXTEND_B = "ST_EXTEND_B";//下边
        public static readonly string ST_ROTATE = "ST_ROTATE";//旋转
        public static readonly string ST_RESMOVE = "ST_RESMOVE";//移动选择区域，能够删除确认
        public static readonly string ST_RESNONE = "ST_RESNONE";//大区域确认

        //*************************其它变量*********************************
        public string FsCurMode = DRAWMODE; //工作模式
        /// <summary>
        /// Starts at ST_NOTHING until a hit test assigns another ST_ value.
        /// </summary>
        public string FsCurSelectType = ST_NOTHING;//是不是选择模式
        public String FsDrawType = DT_PEN;//绘制笔的类型


        public string FsPolygonType = DTPT_POLYGON_RECTANGLE;

        public string FsPenType = DTPT_PENCIL;

        public string FsEraserType = ET_NORMALSIZE1;
        public int FiEraserWidth = 50;//mittle

        public DrawColor FiPencilColor = DrawColor.FromArgb(255, 255, 0, 0);
        public DrawColor FiBrushPenColor = DrawColor.FromArgb(255, 255, 0, 0);
        /// <summary>
        /// The highlighter is the only pen that starts semi-transparent, at alpha 125, and
        /// SetPenColor keeps that alpha.
        /// </summary>
        public DrawColor FiHighlightPenColor = DrawColor.FromArgb(125, 0, 0, 0);
        public DrawColor FiPolygonPenColor = DrawColor.FromArgb(255, 0, 224, 0);

        public int FiPencilWidth = 2;//粗细
        public int FiBrushPenWidth = 4;//粗细
        public int FiHighlightPenWidth = 8;//粗细
        public int FiPolygonPenWidth = 2;//粗细

        /// <summary>
        /// Pencil width takes the value as given, while brush and highlighter widths are multiplied
        /// by 4. For example, 3 gives a pencil width of 3 or a brush width of 12. Polygon width is
        /// not changed here.
        /// </summary>
        public void SetPenWidth(int iPenWidth)
        {
            if (FsPenType == DTPT_PENCIL )
            {
                FiPencilWidth = iPenWidth;
                return;
            }
            if (FsPenType == DTPT_BRUSHPEN)
            {
                FiBrushPenWidth = iPenWidth * 4;
                return;
            }
            if (FsPenType == DTPT_HIGHLIGHTPEN)
            {
                FiHighlightPenWidth = iPenWidth * 4;
                return;
            }
        }
        /// <summary>
        /// Pencil and brush take the colour with its alpha. The highlighter keeps alpha 125 and
        /// takes only the red, green and blue values, so (255, 0, 128, 255) is stored as (125, 0,
        /// 128, 255).
        /// </summary>
        public void SetPenColor(DrawColor iPencilColor)
        {
            if (FsPenType == DTPT_PENCIL)
            {
                FiPencilColor = iPencilColor;
                return;
            }
            if (FsPenType == DTPT_BRUSHPEN)
            {
                FiBrushPenColor = iPencilColor;
                return;
            }
            if (FsPenType == DTPT_HIGHLIGHTPEN)
            {
                FiHighlightPenColor = Color.FromArgb(125, iPencilColor.R, iPencilColor.G, iPencilColor.B);
                return;
            }
        }
        /// <summary>
        /// Returns the active pen's alpha, which is 125 for a highlighter set through SetPenColor.
        /// Any other pen type returns 255.
        /// </summary>
        public int GetPenColorA()
        {
            if (FsPenType == DTPT_PENCIL)
            {
                return FiPencilColor.A;
            }
            if (FsPenType == DTPT_BRUSHPEN)
            {
                return FiBrushPenColor.A;
            }
            if (FsPenType == DTPT_HIGHLIGHTPEN)
            {
                return FiHighlightPenColor.A;
            }
            return 255;
        }
    }
}
