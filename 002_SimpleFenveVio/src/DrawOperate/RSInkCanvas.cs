/*
 * Drives a WPF InkCanvas as a whiteboard surface with pen, polygon, eraser and select modes, and
 * renders pages to JPEG files. The InkCanvas EditingMode and FoCurDrawGraphicInfo.FsCurMode are
 * always read together: Ink plus DRAWMODE means touch strokes are built by hand, None plus
 * SELECTMODE means a rectangle or tap selection, and the erase modes only record history. Touch
 * and mouse handlers share state: the select rectangle, the first-touch ID, and per-touch point
 * and stroke lists indexed by TouchDevice.Id. Every finished stroke, erase or page load is
 * snapshotted into FoRetractList, which UnDo and ReUnDo step through. The three render methods
 * paint the page background with System.Drawing, then draw strokes over it with WPF before
 * encoding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using SimpleFenveVio.DrawObj;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using SimpleFenveVio.DrawOperate.Normal;
using SimpleFenveVio.Common;


namespace SimpleFenveVio.DrawOperate
{
	/// <summary>
	/// Holds no input of its own; the hosting view forwards InkCanvas touch, mouse and erase events
	/// into the On* methods and sets the public fields (cursors, current page, HideToolWindow,
	/// FoBoardInBoardInk) before input arrives.
	/// </summary>
	public class RSInkCanvas
	{
		/// <summary>
		/// Current mode, draw type, pen type, widths and colors; every handler and
		/// SetInkCanvasDrawAttrib branch on its values rather than on the InkCanvas alone.
		/// </summary>
		public DrawGraphicInfo FoCurDrawGraphicInfo = new DrawGraphicInfo();

		public InkCanvas FoInkCanvas;

		public StrokeSelectAdorner FoSelectStroke;

		public Cursor FoPenCursor;

		public Cursor FoEraserCursor;

		public Image FoBackImage;

		/// <summary>
		/// Points of the current select drag or polygon-mode mouse drag; for a select drag it is
		/// the same collection the SelectRectangleStroke was built from, and move handlers append
		/// to it.
		/// </summary>
		public StylusPointCollection FoMouseCollection;

		/// <summary>
		/// Non-null only while a selection drag is in progress; OnTouchDown starts a new one only
		/// when it is null, and the up handlers read its first and last points and then remove it
		/// from the canvas.
		/// </summary>
		public SelectRectangleStroke FoSelectRectangleStroke;

		/// <summary>
		/// ID of the touch that started the select rectangle; moves and ups from any other touch
		/// are ignored in select mode.
		/// </summary>
		public int FiSelectRectangleStrokeTouchID;

		public bool FbTouchOperate;

		/// <summary>
		/// Invoked with null sender and args at the start of every touch down and mouse down, so it
		/// must be assigned before input reaches the canvas.
		/// </summary>
		public RoutedEventHandler HideToolWindow;

		//是否有擦除

		public bool FbHaveEraser;

		/// <summary>
		/// Position of the latest mouse down in canvas coordinates, recorded before any early
		/// return in OnPreviewMouseDown.
		/// </summary>
		public Point FpOrgPoint = new Point(0.0, 0.0);

		public Point FpRotateCentenPoint = new Point(0.0, 0.0);

		//是否有旋转动作

		public bool FbHaveManipulationDeltaOperate;

		//当前画面
		public DrawPage FoCurPage;

		//当前预览图片
		public Image FoCurPreviewImage;

		//预览控件是否变化
		public bool FbFlashPreview;

		//白板在白板控件
		public BoardInBoardInk FoBoardInBoardInk = null;

		//是否正在操作物体标记
		public bool FbOnManipulation = false;

		//是否选择了选择按钮
		public bool FbOnSelectTouchDown = false;

		//是否按下TOUCH
		public bool FbTouchDown = false;

		//鼠标按下
		public bool FbMouseDown = false;

		//是否进行过模式切换
		public bool FbHaveChangeToOther = false;

		//正在操作的第一个点的操作类型
		public int FirstDeltaType;

		//在绘制背景
		public bool FbOnDrawPageBackGround = false;

		//存储手指绘制的List
		public List<StylusPointCollection> FoStoreCollectionList = new List<StylusPointCollection>();

		//存储描绘的Stroke
		public List<Stroke> FoCurStrokeList = new List<Stroke>();

		//存储笔刷绘制缓存数据
		public List<Point> FpBrushPoint1List = new List<Point>();
		/// <summary>
		/// These four point lists and the width list are indexed by TouchDevice.Id, like
		/// FoStoreCollectionList and FoCurStrokeList.
		/// </summary>
		public List<Point> FpBrushPoint2List = new List<Point>();
		public List<Point> FpBrushPoint3List = new List<Point>();
		public List<Point> FpBrushPoint4List = new List<Point>();
		public List<double> FfBrushBeforeWidthList = new List<double>();

		//回退列表
		public RetractList FoRetractList = new RetractList();

		//第一个盘獲得的ID號
		public int FiFirstTouchID = -1;

		//边显示边红剑双屏过程中收集的笔记记录
		public StrokeCollection FoToDoubleScreenStrokeList = new StrokeCollection();

		/// <summary>
		/// Only stores the two controls; cursors, the current page and the callbacks must be set
		/// separately.
		/// </summary>
		public RSInkCanvas(Image oBackImage, InkCanvas oInkCanvas)
		{
			FoInkCanvas = oInkCanvas;
			FoBackImage = oBackImage;
		}

		#region 设定画笔属性
		/// <summary>
		/// Copies width, height and color for the active pen type or for polygon into the InkCanvas
		/// defaults, then mirrors the result into oDemoDefDrawingAttributes when one is passed;
		/// other draw types leave the defaults unchanged.
		/// </summary>
		public void SetInkCanvasDrawAttrib(DrawingAttributes oDemoDefDrawingAttributes)
		{
			if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_PEN)
			{
				if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_PENCIL)
				{
					// Pencil tip is a square twice the stored width, for example FiPencilWidth 3
					// gives a 6 by 6 tip.
					FoInkCanvas.DefaultDrawingAttributes.Width = FoCurDrawGraphicInfo.FiPencilWidth * 2;
					FoInkCanvas.DefaultDrawingAttributes.Height = FoInkCanvas.DefaultDrawingAttributes.Width;
					FoInkCanvas.DefaultDrawingAttributes.Color = System.Windows.Media.Color.FromArgb(FoCurDrawGraphicInfo.FiPencilColor.A, FoCurDrawGraphicInfo.FiPencilColor.R, FoCurDrawGraphicInfo.FiPencilColor.G, FoCurDrawGraphicInfo.FiPencilColor.B);
					FoInkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
				}
				else if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_BRUSHPEN)
				{
					// Brush pen tip is twice as tall as it is wide, for example FiBrushPenWidth 4
					// gives 4 wide by 8 high.
					FoInkCanvas.DefaultDrawingAttributes.Width = FoCurDrawGraphicInfo.FiBrushPenWidth;
					FoInkCanvas.DefaultDrawingAttributes.Height = FoInkCanvas.DefaultDrawingAttributes.Width * 2;
					FoInkCanvas.DefaultDrawingAttributes.Color = System.Windows.Media.Color.FromArgb(FoCurDrawGraphicInfo.FiBrushPenColor.A, FoCurDrawGraphicInfo.FiBrushPenColor.R, FoCurDrawGraphicInfo.FiBrushPenColor.G, FoCurDrawGraphicInfo.FiBrushPenColor.B);
					FoInkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
				}
				else if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_HIGHLIGHTPEN)
				{
					// The highlight pen keeps IsHighlighter false, so it draws like the other
					// pens, with its own width and color.
					FoInkCanvas.DefaultDrawingAttributes.Width = FoCurDrawGraphicInfo.FiHighlightPenWidth;
					FoInkCanvas.DefaultDrawingAttributes.Height = FoInkCanvas.DefaultDrawingAttributes.Width;
					FoInkCanvas.DefaultDrawingAttributes.Color = System.Windows.Media.Color.FromArgb(FoCurDrawGraphicInfo.FiHighlightPenColor.A, FoCurDrawGraphicInfo.FiHighlightPenColor.R, FoCurDrawGraphicInfo.FiHighlightPenColor.G, FoCurDrawGraphicInfo.FiHighlightPenColor.B);
					FoInkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
				}
			}
			else if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_POLYGON)
			{
				FoInkCanvas.DefaultDrawingAttributes.Width = FoCurDrawGraphicInfo.FiPolygonPenWidth;
				FoInkCanvas.DefaultDrawingAttributes.Height = FoCurDrawGraphicInfo.FiPolygonPenWidth;
				FoInkCanvas.DefaultDrawingAttributes.Color = System.Windows.Media.Color.FromArgb(FoCurDrawGraphicInfo.FiPolygonPenColor.A, FoCurDrawGraphicInfo.FiPolygonPenColor.R, FoCurDrawGraphicInfo.FiPolygonPenColor.G, FoCurDrawGraphicInfo.FiPolygonPenColor.B);
				FoInkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
			}
			// The demo attributes receive the values just applied, so a preview stroke matches
			// what the canvas will draw.
			if (oDemoDefDrawingAttributes != null)
			{
				oDemoDefDrawingAttributes.Width = FoInkCanvas.DefaultDrawingAttributes.Width;
				oDemoDefDrawingAttributes.Height = FoInkCanvas.DefaultDrawingAttributes.Height;
				oDemoDefDrawingAttributes.Color = FoInkCanvas.DefaultDrawingAttributes.Color;
				oDemoDefDrawingAttributes.IsHighlighter = FoInkCanvas.DefaultDrawingAttributes.IsHighlighter;
			}
		}
		#endregion

		#region 页面变化
		/// <summary>
		/// Binds the canvas directly to the page's stroke collection, so later drawing and erasing
		/// change FoCurPage.FoGraphicList itself.
		/// </summary>
		public void PageChangeDo()
		{
			FoInkCanvas.Strokes = FoCurPage.FoGraphicList;
		}
		#endregion

		#region 切换到操作

		/// <summary>
		/// EditingMode None stops the InkCanvas from inking, so the touch and mouse handlers run
		/// their own rectangle or tap selection.
		/// </summary>
		public void ChangeToSelect()
		{
			FoCurDrawGraphicInfo.FsCurMode = DrawGraphicInfo.SELECTMODE;
			FoInkCanvas.EditingMode = InkCanvasEditingMode.None;
			FoInkCanvas.Cursor = Cursors.Arrow;

		}
		#endregion

		#region 切换到画笔
		/// <summary>
		/// Pen uses the InkCanvas's own Ink mode, while polygon sets None so mouse points are
		/// gathered into FoMouseCollection by the handlers instead.
		/// </summary>
		public void ChangeToDraw()
		{
			FoCurDrawGraphicInfo.FsCurMode = DrawGraphicInfo.DRAWMODE;
			if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_PEN)
			{
				FoInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
			}
			else if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_POLYGON)
			{
				FoInkCanvas.EditingMode = InkCanvasEditingMode.None;
			}
			FoInkCanvas.Cursor = FoPenCursor;
			SetInkCanvasDrawAttrib(null);
			ClearSelect();
		}
		#endregion

		#region 切换到橡皮
		/// <summary>
		/// Width sets both axes of a round eraser, for example FiEraserWidth 20 gives a 20 by 20
		/// ellipse.
		/// </summary>
		public void ChangeToEraser()
		{
			FoCurDrawGraphicInfo.FsCurMode = DrawGraphicInfo.ERASERMODE;
			FoInkCanvas.EraserShape = new EllipseStylusShape(FoCurDrawGraphicInfo.FiEraserWidth, FoCurDrawGraphicInfo.FiEraserWidth);
			// Passing through Ink makes EditingMode actually change even when already erasing, so
			// the InkCanvas applies the new EraserShape.
			FoInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
			FoInkCanvas.EditingMode = InkCanvasEditingMode.EraseByPoint;
			ClearSelect();
		}
		#endregion

		#region 状态保存
		/// <summary>
		/// Snapshots the live stroke collection; callers invoke it once per finished stroke, erase
		/// or page load, which defines one undo step.
		/// </summary>
		public void AddRetract()
		{
			FoRetractList.AddGraphicList(FoInkCanvas.Strokes);
		}
		#endregion

		#region 清空所有的InkCanvas对象
		public void ClearAllObj()
		{
			FoInkCanvas.Strokes.Clear();
		}
		#endregion

		#region 新建页面
		/// <summary>
		/// History is cleared first, then the new page's strokes are saved as its first entry, so
		/// undo never reaches back into the previous page.
		/// </summary>
		public void NewPage(Image oPreViewImage, StrokeCollection oList)
		{
			FoInkCanvas.Strokes = oList;
			FoCurPreviewImage = oPreViewImage;
			ClearRetrack();
			AddRetract();
		}
		#endregion

		#region 撤销一步
		/// <summary>
		/// Hands the live collection to FoRetractList to step back, then removes any selection
		/// adorner, whose strokes may have changed.
		/// </summary>
		public void UnDo()
		{
			FoRetractList.GetFront(FoInkCanvas.Strokes);
			ClearSelect();
		}
		#endregion

		#region 重撤销一步
		/// <summary>
		/// Mirror of UnDo, stepping forward through the same history.
		/// </summary>
		public void ReUnDo()
		{
			FoRetractList.GetNext(FoInkCanvas.Strokes);
			ClearSelect();
		}
		#endregion

		#region 清除选择的对象
		/// <summary>
		/// Safe to call before FoBoardInBoardInk is set; it then does nothing.
		/// </summary>
		public void ClearSelect()
		{
			if (FoBoardInBoardInk != null)
			{
				FoBoardInBoardInk.RemoveSelectAdorner();
			}
		}
		#endregion

		#region 清空记录
		public void ClearRetrack()
		{
			FoRetractList.ClearAll();
		}
		#endregion

		#region 橡皮事件
		/// <summary>
		/// Only records that something was erased; the up handlers read the flag to decide whether
		/// an undo snapshot is needed.
		/// </summary>
		public void OnStrokeErasing(InkCanvasStrokeErasingEventArgs e)
		{
			if (e.Stroke != null)
			{
				FbHaveEraser = true;
			}
		}
		#endregion

		#region Touch事件
		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		private void EnsureTouchSlot(int iId)
		{
			while (FoStoreCollectionList.Count <= iId) FoStoreCollectionList.Add(null);
			while (FoCurStrokeList.Count <= iId) FoCurStrokeList.Add(null);
			while (FpBrushPoint1List.Count <= iId) FpBrushPoint1List.Add(new Point());
			while (FpBrushPoint2List.Count <= iId) FpBrushPoint2List.Add(new Point());
			while (FpBrushPoint3List.Count <= iId) FpBrushPoint3List.Add(new Point());
			while (FpBrushPoint4List.Count <= iId) FpBrushPoint4List.Add(new Point());
			while (FfBrushBeforeWidthList.Count <= iId) FfBrushBeforeWidthList.Add(0);
		}

		/// <summary>
		/// In select mode this starts a rectangle at the touch point; in ink draw mode it starts a
		/// hand-built stroke per touch ID. It always marks the event handled so the InkCanvas does
		/// not also ink the touch.
		/// </summary>
		public void OnTouchDown(TouchEventArgs e)
		{
			HideToolWindow(null, null);
			Point TouchLocation = e.GetTouchPoint(FoInkCanvas).Position;
			#region 如果正在操作物体，停止绘图工作
			if (FbOnManipulation)
			{
				e.Handled = true;
				return;
			}
			#endregion
			// Only one selection at a time: a second finger while FoSelectRectangleStroke exists
			// skips this block.
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.None && FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE && FoSelectRectangleStroke == null)
			{
				ClearSelect();
				FiSelectRectangleStrokeTouchID = e.TouchDevice.Id;
				StylusPointCollection oMouseCollection = new StylusPointCollection();
				oMouseCollection.Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));
				FoMouseCollection = oMouseCollection;
				FoSelectRectangleStroke = new SelectRectangleStroke(oMouseCollection, this.FoInkCanvas.DefaultDrawingAttributes.Clone());
				FoInkCanvas.Strokes.Add(FoSelectRectangleStroke);
				FbOnSelectTouchDown = true;
				e.Handled = true;
			}
			// The first touch in draw mode is recorded and swallowed without drawing; only other
			// touches while it is still down draw, and OnTouchUp resets the ID when it lifts.
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.Ink && FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
			{
				#region 配合SMARTBOARD作页面切换操作
				if (FiFirstTouchID == -1)
				{
					FiFirstTouchID = e.TouchDevice.Id;
					e.Handled = true;
					return;
				}
				else
				{
					if (e.TouchDevice.Id == FiFirstTouchID)
					{
						e.Handled = true;
						return;
					}
				}
				#endregion

				// Pencil and brush pen both start a one-point stroke; OnTouchMove appends to the
				// stored collection to extend it.
				FbTouchOperate = true;
				EnsureTouchSlot(e.TouchDevice.Id);
				if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_PEN)
				{
					if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_PENCIL)
					{
						StylusPointCollection oStylusPointCollection = new StylusPointCollection();
						oStylusPointCollection.Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));

						// List indexers do not grow the list, so a slot for this touch ID must
						// already exist in both lists before this assignment.
						FoStoreCollectionList[e.TouchDevice.Id] = oStylusPointCollection;

						// Built on the stored collection, so points appended in OnTouchMove extend
						// this visible stroke.
						Stroke oStroke = new Stroke(oStylusPointCollection, FoInkCanvas.DefaultDrawingAttributes.Clone());
						FoCurStrokeList[e.TouchDevice.Id] = oStroke;
						FoInkCanvas.Strokes.Add(oStroke);
					}
					else if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_BRUSHPEN)//红笔功能
					{
						StylusPointCollection oStylusPointCollection = new StylusPointCollection();
						oStylusPointCollection.Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));

						FoStoreCollectionList[e.TouchDevice.Id] = oStylusPointCollection;

						Stroke oStroke = new Stroke(oStylusPointCollection, FoInkCanvas.DefaultDrawingAttributes.Clone());
						FoCurStrokeList[e.TouchDevice.Id] = oStroke;
						FoInkCanvas.Strokes.Add(oStroke);
					}
					else if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_HIGHLIGHTPEN)//荧光笔
					{
						StylusPointCollection oStylusPointCollection = new StylusPointCollection();

						FfBrushBeforeWidthList[e.TouchDevice.Id] = 0;

						FoStoreCollectionList[e.TouchDevice.Id] = oStylusPointCollection;

						FpBrushPoint1List[e.TouchDevice.Id] = new Point(TouchLocation.X, TouchLocation.Y);
						FpBrushPoint2List[e.TouchDevice.Id] = new Point(TouchLocation.X, TouchLocation.Y);
						FpBrushPoint3List[e.TouchDevice.Id] = new Point(TouchLocation.X, TouchLocation.Y);
						FpBrushPoint4List[e.TouchDevice.Id] = new Point(TouchLocation.X, TouchLocation.Y);

						oStylusPointCollection.Add(new StylusPoint(TouchLocation.X, TouchLocation.Y, (float)(FoCurDrawGraphicInfo.FiBrushPenWidth / FoCurDrawGraphicInfo.FiBrushPenWidth / 2)));

						Stroke oStroke = new Stroke(oStylusPointCollection, FoInkCanvas.DefaultDrawingAttributes.Clone());

						FoCurStrokeList[e.TouchDevice.Id] = oStroke;
						FoInkCanvas.Strokes.Add(oStroke);
					}
				}
				e.Handled = true;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Marks every move handled up front; moves from the first touch or during manipulation are
		/// dropped.
		/// </summary>
		public void OnTouchMove(TouchEventArgs e)
		{
			e.Handled = true;
			#region 如果正在操作物体，停止绘图工作
			if (FbOnManipulation)
			{
				return;
			}

			//第一个触点不操作
			if (e.TouchDevice.Id == FiFirstTouchID)
			{
				return;
			}
			#endregion
			Point TouchLocation = e.GetTouchPoint(FoInkCanvas).Position;
			// Only the touch that opened the rectangle extends it; each point appended here moves
			// the rectangle's last corner.
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.None && FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE && e.TouchDevice.Id == FiSelectRectangleStrokeTouchID)
			{
				if (FoMouseCollection != null)
				{
					FoMouseCollection.Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));
				}
				e.Handled = true;
			}
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.Ink)
			{
				e.Handled = true;
				// A null slot means this touch has no stroke in progress (it lifted or never
				// started one), so nothing is appended.
				EnsureTouchSlot(e.TouchDevice.Id);
				if (FoStoreCollectionList[e.TouchDevice.Id] != null && FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
				{
					FbTouchOperate = true;
					if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_PEN)
					{

						if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_BRUSHPEN)
						{
							FoStoreCollectionList[e.TouchDevice.Id].Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));
						}
						else if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_PENCIL)
						{
							FoStoreCollectionList[e.TouchDevice.Id].Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));
						}
						else if (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_HIGHLIGHTPEN)
						{
							FoStoreCollectionList[e.TouchDevice.Id].Add(new StylusPoint(TouchLocation.X, TouchLocation.Y));
						}
					}
				}
			}
		}

		/// <summary>
		/// Finishes whichever action the mode started: a selection in None mode, a stroke with an
		/// undo snapshot in Ink mode, or an undo snapshot after an erase.
		/// </summary>
		public void OnTouchUp(TouchEventArgs e)
		{
			#region 如果正在操作物体，停止绘图工作
			if (FbOnManipulation)
			{
				e.Handled = true;
				return;
			}
			#endregion
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.None)
			{
				// Lifts of other fingers in None mode are swallowed so they cannot end the
				// selection early.
				if (e.TouchDevice.Id != FiSelectRectangleStrokeTouchID)
				{
					e.Handled = true;
					return;
				}
				Point TouchLocation = e.GetTouchPoint(FoInkCanvas).Position;
				if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE)
				{
					FbOnSelectTouchDown = false;
					StrokeCollection oCollection = new StrokeCollection();
					// Defaults to a 1 by 1 box at the first point; with more points the box spans
					// the first and last points only, not all points dragged through.
					Rect oRect1 = new Rect(FoSelectRectangleStroke.StylusPoints[0].X, FoSelectRectangleStroke.StylusPoints[0].Y, 1, 1);
					if (FoSelectRectangleStroke.StylusPoints.Count > 1)
					{
						oRect1 = new Rect((Point)FoSelectRectangleStroke.StylusPoints[0], (Point)FoSelectRectangleStroke.StylusPoints[FoSelectRectangleStroke.StylusPoints.Count - 1]);
					}
					// The rectangle stroke is removed before hit testing so it cannot select
					// itself.
					FoInkCanvas.Strokes.Remove(FoSelectRectangleStroke);
					FoSelectRectangleStroke = null;

					// Up to 2 units either way counts as a tap, for example a drag from (100,100)
					// to (102,101) gives a 2 by 1 box and selects one stroke, while (100,100) to
					// (103,101) selects every stroke the box touches.
					if (oRect1.Width <= 2 && oRect1.Height <= 2)
					{
						// A drag along one axis gives zero width or height, which would be
						// replaced by a 1 by 1 box at the corner so the tap still hits something.
						if (oRect1.Width == 0 || oRect1.Height == 0)
						{
							oRect1 = new Rect(oRect1.X, oRect1.Y, 1, 1);
						}

						// Searches from the end of the collection, so the most recently added
						// stroke whose bounds overlap wins, and the loop stops at the first hit.
						for (int i = FoInkCanvas.Strokes.Count - 1; i >= 0; i--)
						{
							Stroke oStroke = FoInkCanvas.Strokes[i];
							Rect oStrokeRect = oStroke.GetBounds();
							if (oStrokeRect.IntersectsWith(oRect1))
							{
								oCollection.Add(oStroke);
								break;
							}
						}
					}
					else
					{
						foreach (Stroke oStroke in FoInkCanvas.Strokes)
						{
							if (oStroke.GetBounds().IntersectsWith(oRect1))
							{
								oCollection.Add(oStroke);
							}
						}

					}
					// The selection is passed to btnSelect1 through its Tag and a raised Click, so
					// FoBoardInBoardInk must be set for any selection to finish.
					if (oCollection.Count > 0)
					{
						SelectAdornerInfo oAdorner = new SelectAdornerInfo(TouchLocation, oCollection);
						FoBoardInBoardInk.btnSelect1.Tag = oAdorner;
						FoBoardInBoardInk.btnSelect1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
					}
				}
				FoCurDrawGraphicInfo.FsCurSelectType = DrawGraphicInfo.ST_NOTHING;
			}
			else if (FoInkCanvas.EditingMode == InkCanvasEditingMode.Ink)
			{
				if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
				{
					if (e == null)
					{
						return;
					}

					#region 配合SMARTBOARD的TOUCH切换页面
					// The lift of the swallowed first touch only clears FiFirstTouchID; it never
					// adds an undo step.
					if (e.TouchDevice.Id == FiFirstTouchID)
					{
						FiFirstTouchID = -1;
						return;
					}
					#endregion

					FbTouchOperate = true;

					if (FoCurDrawGraphicInfo.FsDrawType == DrawGraphicInfo.DT_PEN && (FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_BRUSHPEN || FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_HIGHLIGHTPEN || FoCurDrawGraphicInfo.FsPenType == DrawGraphicInfo.DTPT_PENCIL))
					{
						// Clearing both slots ends the stroke for this touch ID, and the undo
						// snapshot is taken only when a stroke was actually in progress.
						EnsureTouchSlot(e.TouchDevice.Id);
						if (FoStoreCollectionList[e.TouchDevice.Id] != null && FoCurStrokeList[e.TouchDevice.Id] != null)
						{
							FoStoreCollectionList[e.TouchDevice.Id] = null;
							FoCurStrokeList[e.TouchDevice.Id] = null;
							FbTouchOperate = false;
							AddRetract();
						}
					}
				}
			}
			else if (FoInkCanvas.EditingMode == InkCanvasEditingMode.EraseByPoint || FoInkCanvas.EditingMode == InkCanvasEditingMode.EraseByStroke)
			{
				// Erase gestures add an undo step only after OnStrokeErasing has seen a stroke
				// erased.
				if (FbHaveEraser)
				{
					AddRetract();
					FbHaveEraser = false;
				}
			}

			e.Handled = true;
		}
		#endregion

		#region 鼠标事件

		/// <summary>
		/// Sets FbMouseDown and FpOrgPoint first, then leaves early during manipulation or an
		/// active touch selection; otherwise it starts a select rectangle or polygon point list and
		/// captures the mouse.
		/// </summary>
		public void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			FbMouseDown = true;
			HideToolWindow(null, null);

			Point e_Location = e.GetPosition(FoInkCanvas);
			FpOrgPoint = new Point(e_Location.X, e_Location.Y);
			if (FbHaveManipulationDeltaOperate)
			{
				return;
			}

			//强制下笔的时候需要停止
			if (FbOnSelectTouchDown)
			{
				return;
			}
			// A mouse event raised from a stylus in Ink mode is marked handled and goes no
			// further, so the stylus input is handled only once.
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.Ink && e.StylusDevice != null)
			{
				e.Handled = true;
				return;
			}
			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.None)
			{
				if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE)
				{
					#region             
					ClearSelect();

					StylusPointCollection oMouseCollection = new StylusPointCollection();

					oMouseCollection.Add(new StylusPoint(e_Location.X, e_Location.Y));
					FoMouseCollection = oMouseCollection;

					FoSelectRectangleStroke = new SelectRectangleStroke(oMouseCollection, FoInkCanvas.DefaultDrawingAttributes.Clone());
					FoInkCanvas.Strokes.Add(FoSelectRectangleStroke);
					#endregion
				}
				else if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
				{
					#region             
					ClearSelect();

					StylusPointCollection oMouseCollection = new StylusPointCollection();

					oMouseCollection.Add(new StylusPoint(e_Location.X, e_Location.Y));
					FoMouseCollection = oMouseCollection;

					#endregion
				}
			}
			// The mouse is captured for a real mouse or for stylus device 0, so moves and the up
			// event keep arriving even outside the canvas.
			if (e.StylusDevice == null)
			{
				FoInkCanvas.CaptureMouse();
			}
			else if (e.StylusDevice != null)
			{
				if (e.StylusDevice.Id == 0)
				{
					FoInkCanvas.CaptureMouse();
				}
			}
		}

		/// <summary>
		/// Only acts between a mouse down and up while EditingMode is None, appending drag points
		/// to FoMouseCollection.
		/// </summary>
		public void OnMouseMove(MouseEventArgs e)
		{
			Point e_Location = e.GetPosition(FoInkCanvas);
			if (FbMouseDown && FoInkCanvas.EditingMode == InkCanvasEditingMode.None)
			{
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE)
					{
						// FoMouseCollection is the select rectangle's collection, so each point
						// added here redraws the rectangle with its new last corner.
						FoMouseCollection.Add(new StylusPoint(e_Location.X, e_Location.Y));
					}
					else if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
					{
						FoMouseCollection.Add(new StylusPoint(e_Location.X, e_Location.Y));
					}
				}
				else
				{
					// If the left button was released without an up reaching this class, the
					// half-made rectangle is discarded instead of being turned into a selection.
					if (FoSelectRectangleStroke != null)
					{
						FoInkCanvas.Strokes.Remove(FoSelectRectangleStroke);
						FoSelectRectangleStroke = null;
						FoMouseCollection = null;
					}
				}
			}
		}

		/// <summary>
		/// Releases capture, then by mode adds an undo step after inking, or turns the select
		/// rectangle into a selection; the erase check at the end runs after either branch.
		/// </summary>
		public void OnMouseUp(MouseButtonEventArgs e)
		{
			Point e_Location = e.GetPosition(FoInkCanvas);
			FbMouseDown = false;

			// A mouse up that ends a manipulation only clears the flag and skips capture release,
			// selection and history.
			if (FbHaveManipulationDeltaOperate)
			{
				FbHaveManipulationDeltaOperate = false;
				return;
			}

			if (e.StylusDevice == null)
			{
				FoInkCanvas.ReleaseMouseCapture();
			}
			else if (e.StylusDevice != null)
			{
				if (e.StylusDevice.Id == 0)
				{
					FoInkCanvas.ReleaseMouseCapture();
				}
			}

			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.Ink && FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.DRAWMODE)
			{
				AddRetract();
			}
			else if (FoInkCanvas.EditingMode == InkCanvasEditingMode.None && FoSelectRectangleStroke != null)
			{
				if (FoCurDrawGraphicInfo.FsCurMode == DrawGraphicInfo.SELECTMODE)
				{
					#region                    
					StrokeCollection oCollection = new StrokeCollection();
					// Same box rule as OnTouchUp, from the first and last points of the drag.
					Rect oRect1 = new Rect(FoSelectRectangleStroke.StylusPoints[0].X, FoSelectRectangleStroke.StylusPoints[0].Y, 1, 1);
					if (FoSelectRectangleStroke.StylusPoints.Count > 1)
					{
						oRect1 = new Rect((Point)FoSelectRectangleStroke.StylusPoints[0], (Point)FoSelectRectangleStroke.StylusPoints[FoSelectRectangleStroke.StylusPoints.Count - 1]);
					}

					FoInkCanvas.Strokes.Remove(FoSelectRectangleStroke);
					FoSelectRectangleStroke = null;

					bool bIsSingle = true;

					// The mouse tap threshold is 5, wider than the touch one, for example a 4 by 3
					// drag selects only the topmost touched stroke.
					if (oRect1.Width <= 5 && oRect1.Height <= 5)
					{
						if (oRect1.Width == 0 || oRect1.Height == 0)
						{
							oRect1 = new Rect(oRect1.X, oRect1.Y, 1, 1);
						}

						for (int i = FoInkCanvas.Strokes.Count - 1; i >= 0; i--)
						{
							Stroke oStroke = FoInkCanvas.Strokes[i];
							Rect oStrokeRect = oStroke.GetBounds();
							if (oStrokeRect.IntersectsWith(oRect1))
							{
								oCollection.Add(oStroke);
								break;
							}
						}
					}
					else
					{
						bIsSingle = false;

						foreach (Stroke oStroke in FoInkCanvas.Strokes)
						{
							if (oStroke.GetBounds().IntersectsWith(oRect1))
							{
								oCollection.Add(oStroke);
							}
						}
					}
					if (oCollection.Count > 0)
					{
						if (!bIsSingle)
						{
							// For a box selection the adorner is anchored at the center of the
							// selected strokes' bounds, for example bounds at (10,20) sized 100 by
							// 40 give (60,40); a tap keeps the pointer position.
							Rect oAdornerRect = oCollection.GetBounds();
							e_Location = new Point(oAdornerRect.X + oAdornerRect.Width / 2, oAdornerRect.Y + oAdornerRect.Height / 2);
						}
						SelectAdornerInfo oAdorner = new SelectAdornerInfo(e_Location, oCollection);
						FoBoardInBoardInk.btnSelect1.Tag = oAdorner;
						FoBoardInBoardInk.btnSelect1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
					}
					#endregion
				}
				FoCurDrawGraphicInfo.FsCurSelectType = DrawGraphicInfo.ST_NOTHING;
			}

			if (FoInkCanvas.EditingMode == InkCanvasEditingMode.EraseByPoint || FoInkCanvas.EditingMode == InkCanvasEditingMode.EraseByStroke)
			{
				if (FbHaveEraser)
				{
					AddRetract();
					FbHaveEraser = false;
				}
			}
		}
		#endregion

		#region 获得一页的图片文件

		/// <summary>
		/// Renders a page's background and strokes at the on-screen background image's size and
		/// writes a JPEG to sDesFilePath; it works on any page passed in, not just FoCurPage.
		/// </summary>
		public void GetPageImgToDesFile(DrawPage page , string sDesFilePath)
		{
			#region 产生原始图片文件
			// The background image's layout Width and Height are truncated to whole pixels, for
			// example 1023.7 becomes 1023.
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((int)FoBackImage.Width, (int)FoBackImage.Height);

			System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(bitmap);

			System.Drawing.Brush bbback = new System.Drawing.SolidBrush(page.FoCurBackGroupData.FiBackColor);

			G.FillRectangle(bbback, 0, 0, bitmap.Width, bitmap.Height);

			// Background type 2 draws one image at its stored position and size, type 3 tiles a
			// template, and any other type leaves the solid color only.
			if (page.FoCurBackGroupData.FiBackGroupType == 2)
			{
				G.DrawImage(page.FoCurBackGroupData.FoBackImage, page.FoCurBackGroupData.FiBackImgLeft, page.FoCurBackGroupData.FiBackImgTop, page.FoCurBackGroupData.FiBackImgWidth, page.FoCurBackGroupData.FiBackImgHeight);
			}
			else if (page.FoCurBackGroupData.FiBackGroupType == 3)
			{
				// With Append order the scale is applied before the shift, for example zoom 0.5
				// and FoTemplateRect.Left 100 move a texture pixel at x 40 to 20 and then to 120,
				// so tiles line up with the rectangle's corner.
				System.Drawing.TextureBrush oTextureBrush = new System.Drawing.TextureBrush(page.FoCurBackGroupData.FoTemplageImage);
				oTextureBrush.ScaleTransform(page.FoCurBackGroupData.FiTemplateZoom, page.FoCurBackGroupData.FiTemplateZoom, System.Drawing.Drawing2D.MatrixOrder.Append);
				oTextureBrush.TranslateTransform(page.FoCurBackGroupData.FoTemplateRect.Left, page.FoCurBackGroupData.FoTemplateRect.Top, System.Drawing.Drawing2D.MatrixOrder.Append);
				G.FillRectangle(oTextureBrush, page.FoCurBackGroupData.FoTemplateRect);
				oTextureBrush.Dispose();
			}
			bbback.Dispose();
			G.Dispose();

			// The GDI+ bitmap is turned into a WPF BitmapSource so the WPF strokes can be drawn
			// over it in one DrawingVisual.
			IntPtr hBitmap = bitmap.GetHbitmap();
			BitmapSource oBackSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
			DeleteObject(hBitmap);
			bitmap.Dispose();

			DrawingVisual oDrawingVisual = new DrawingVisual();
			DrawingContext oDrawingContext = oDrawingVisual.RenderOpen();

			oDrawingContext.DrawImage(oBackSource, new System.Windows.Rect(0, 0, oBackSource.Width, oBackSource.Height));

			// Strokes are drawn in collection order, so later strokes cover earlier ones, as on
			// the canvas.
			foreach (Stroke s in page.FoGraphicList)
			{
				s.Draw(oDrawingContext);
			}

			oDrawingContext.Close();

			// Rendered at 96 DPI so one WPF unit maps to one pixel and the output matches the
			// background bitmap's size.
			RenderTargetBitmap rtb = new RenderTargetBitmap((int)oBackSource.Width, (int)oBackSource.Height, 96d, 96d, PixelFormats.Pbgra32);

			rtb.Render(oDrawingVisual);

			JpegBitmapEncoder jpeg = new JpegBitmapEncoder();

			jpeg.Frames.Add(BitmapFrame.Create(rtb));

			// File.Create overwrites any existing file at the path.
			Stream stream = File.Create(sDesFilePath);

			jpeg.Save(stream);

			stream.Close();
			#endregion
		}

		#endregion

		/// <summary>
		/// Same rendering as GetPageImgToDesFile, but the JPEG is written to a new file in the
		/// common temp folder and its path is returned.
		/// </summary>
		public string GetPageImg(DrawPage page, int pageindex)
		{
			#region 产生原始图片文件
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((int)FoBackImage.Width, (int)FoBackImage.Height);

			System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(bitmap);

			System.Drawing.Brush bbback = new System.Drawing.SolidBrush(page.FoCurBackGroupData.FiBackColor);

			G.FillRectangle(bbback, 0, 0, bitmap.Width, bitmap.Height);

			if (page.FoCurBackGroupData.FiBackGroupType == 2)
			{
				G.DrawImage(page.FoCurBackGroupData.FoBackImage, page.FoCurBackGroupData.FiBackImgLeft, page.FoCurBackGroupData.FiBackImgTop, page.FoCurBackGroupData.FiBackImgWidth, page.FoCurBackGroupData.FiBackImgHeight);
			}
			else if (page.FoCurBackGroupData.FiBackGroupType == 3)
			{
				System.Drawing.TextureBrush oTextureBrush = new System.Drawing.TextureBrush(page.FoCurBackGroupData.FoTemplageImage);
				oTextureBrush.ScaleTransform(page.FoCurBackGroupData.FiTemplateZoom, page.FoCurBackGroupData.FiTemplateZoom, System.Drawing.Drawing2D.MatrixOrder.Append);
				oTextureBrush.TranslateTransform(page.FoCurBackGroupData.FoTemplateRect.Left, page.FoCurBackGroupData.FoTemplateRect.Top, System.Drawing.Drawing2D.MatrixOrder.Append);
				G.FillRectangle(oTextureBrush, page.FoCurBackGroupData.FoTemplateRect);
				oTextureBrush.Dispose();
			}
			bbback.Dispose();
			G.Dispose();

			IntPtr hBitmap = bitmap.GetHbitmap();
			BitmapSource oBackSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
			DeleteObject(hBitmap);
			bitmap.Dispose();

			DrawingVisual oDrawingVisual = new DrawingVisual();
			DrawingContext oDrawingContext = oDrawingVisual.RenderOpen();

			oDrawingContext.DrawImage(oBackSource, new System.Windows.Rect(0, 0, oBackSource.Width, oBackSource.Height));

			foreach (Stroke s in page.FoGraphicList)
			{
				s.Draw(oDrawingContext);
			}

			oDrawingContext.Close();

			RenderTargetBitmap rtb = new RenderTargetBitmap((int)oBackSource.Width, (int)oBackSource.Height, 96d, 96d, PixelFormats.Pbgra32);

			rtb.Render(oDrawingVisual);

			JpegBitmapEncoder jpeg = new JpegBitmapEncoder();

			jpeg.Frames.Add(BitmapFrame.Create(rtb));

			// The name joins a new GUID, a time stamp and the page index, so every call writes a
			// separate file.
			string strFilePath = PublicValue.FsCommonTempPath + Guid.NewGuid().ToString("N") + DateTime.Now.ToString("MM-dd hh-mm-ss") + "_" + pageindex.ToString() + ".jpg";

			FileStream fs = new FileStream(strFilePath, FileMode.OpenOrCreate);
			jpeg.Save(fs);
			fs.Close();
			fs.Dispose();

			// Forces full garbage collections after encoding, before the path is returned.
			System.GC.Collect();
			System.GC.WaitForFullGCComplete();
			System.GC.Collect();

			return strFilePath;
			
			#endregion
		}
		/// <summary>
		/// Renders the current page into its preview image, the thumbnail of the page manager.
		/// </summary>
		public void FlashPreview()
		{
			if (FbFlashPreview && FoCurPage != null && FoCurPreviewImage != null)
			{
				FoCurPage.FsPagePreviewFile = GetPageImg(FoCurPage, FoBoardInBoardInk.FoPageList.FoPageList.IndexOf(FoCurPage));
				FoCurPreviewImage.Source = CommonFunction.GetImage(FoCurPage.FsPagePreviewFile);
			}
		}

		public void ClearSelectStrokeCup()
		{
		}
		#region 绘制画面的背景
		/// <summary>
		/// Paints FoCurPage's background only, without strokes, saves it as a JPEG under the
		/// BoardInBoard temp folder and shows it in FoBackImage.
		/// </summary>
		public void DrawPageBackGround()
		{
			// FbOnDrawPageBackGround makes a call that arrives while a render is running do
			// nothing instead of starting a second one.
			if (FbOnDrawPageBackGround == false)
			{
				FbOnDrawPageBackGround = true;
				//获得当前背景视图
				System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap((int)FoBackImage.Width, (int)FoBackImage.Height);

				System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(bitmap);

				System.Drawing.Brush bbback = new System.Drawing.SolidBrush(FoCurPage.FoCurBackGroupData.FiBackColor);

				G.FillRectangle(bbback, 0, 0, bitmap.Width, bitmap.Height);

				if (FoCurPage.FoCurBackGroupData.FiBackGroupType == 2)
				{
					G.DrawImage(FoCurPage.FoCurBackGroupData.FoBackImage, FoCurPage.FoCurBackGroupData.FiBackImgLeft, FoCurPage.FoCurBackGroupData.FiBackImgTop, FoCurPage.FoCurBackGroupData.FiBackImgWidth, FoCurPage.FoCurBackGroupData.FiBackImgHeight);
				}
				else if (FoCurPage.FoCurBackGroupData.FiBackGroupType == 3)
				{
					System.Drawing.TextureBrush oTextureBrush = new System.Drawing.TextureBrush(FoCurPage.FoCurBackGroupData.FoTemplageImage);
					oTextureBrush.ScaleTransform(FoCurPage.FoCurBackGroupData.FiTemplateZoom, FoCurPage.FoCurBackGroupData.FiTemplateZoom, System.Drawing.Drawing2D.MatrixOrder.Append);
					oTextureBrush.TranslateTransform(FoCurPage.FoCurBackGroupData.FoTemplateRect.Left, FoCurPage.FoCurBackGroupData.FoTemplateRect.Top, System.Drawing.Drawing2D.MatrixOrder.Append);
					G.FillRectangle(oTextureBrush, FoCurPage.FoCurBackGroupData.FoTemplateRect);
					oTextureBrush.Dispose();
				}
				bbback.Dispose();
				G.Dispose();

				//保存视图
				if (!Directory.Exists(PublicValue.FsCommonTempPath + "BoardInBoard"))
				{
					Directory.CreateDirectory(PublicValue.FsCommonTempPath + "BoardInBoard");
				}
				// The file name comes from the page's FsSaveBackGroupImg, so redrawing a page
				// overwrites its previous background file.
				bitmap.Save(PublicValue.FsCommonTempPath + "BoardInBoard\\" + FoCurPage.FsSaveBackGroupImg, System.Drawing.Imaging.ImageFormat.Jpeg);
				bitmap.Dispose();

				// FoBackImage is loaded from the saved file, so the on-screen background is the
				// JPEG version of the bitmap.
				BitmapSource oSource = CommonFunction.GetImage(PublicValue.FsCommonTempPath + "BoardInBoard\\" + FoCurPage.FsSaveBackGroupImg);
				FoBackImage.Source = oSource;
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				System.GC.Collect();

				FbOnDrawPageBackGround = false;
			}
		}
		#endregion
	}
}
