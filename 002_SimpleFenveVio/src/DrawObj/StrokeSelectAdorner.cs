/*
 * Draws a selection frame with two corner handles around ink strokes and transforms those same
 * strokes in place as the user drags. Pen and mouse input go through the nested stylus plug-in,
 * which classifies the press with GetSelectType and then moves, resizes or rotates on each sample.
 * Touch input goes through the manipulation overrides, which translate, scale and rotate together
 * and keep sliding with inertia. Both paths call the shared transform helpers and keep FoRect as
 * the frame to draw, and the plug-in's FbOnManipulation flag keeps the two paths from running at
 * once.
 */
using SimpleFenveVio.Common;
using SimpleFenveVio.DrawOperate;
using SimpleFenveVio.DrawOperate.Normal;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Ink;
using System.Windows.Media;

namespace SimpleFenveVio.DrawObj
{
    /// <summary>
    /// Adorner that owns the selection state: the selected strokes, their frame in FoRect and the
    /// centre used for touch scaling and rotation. It is the manipulation target for touch and
    /// hosts the stylus plug-in for pen and mouse.
    /// </summary>
    public class StrokeSelectAdorner : Adorner
    {
        /// <summary>
        /// When false, OnRender draws nothing and a finished manipulation raises Click on
        /// btnCleanSelect.
        /// </summary>
        public bool FbVisible = true;
        public bool FbOnOperate;
        /// <summary>
        /// Strokes already on the second screen. Only the inertial part of a touch manipulation
        /// moves them, each by the same translation as the selection.
        /// </summary>
        public StrokeCollection FoToDoubleScreenStrokeList = new StrokeCollection();
        public BoardInBoardInk FoBoardInBoardInk;
        /// <summary>
        /// The Navy pen and white brush draw the frame and handles when idle. The transparent pen
        /// and a white brush with alpha 1 of 255 draw an almost invisible frame while a gesture
        /// runs.
        /// </summary>
        public Pen renderPen = new Pen(new SolidColorBrush(Colors.Navy), 2);
        public Pen TranrenderPen = new Pen(Brushes.Transparent, 1);
        public Brush renderBrush = new SolidColorBrush(Colors.White);
        public Brush TranrenderBrush = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
        /// <summary>
        /// The selection passed in. Every transform helper applies to it or to a collection holding
        /// the same Stroke objects, so the ink on the canvas itself changes.
        /// </summary>
        public StrokeCollection FoSelectStroke;
        /// <summary>
        /// Strokes resized with one uniform factor so they keep their aspect ratio, while
        /// FoPenSelectStroke stretches freely.
        /// </summary>
        public StrokeCollection FoImageSelectStroke = new StrokeCollection();
        /// <summary>
        /// Filled in the constructor with the same Stroke instances as FoSelectStroke, so
        /// transforming this collection moves the selected ink too.
        /// </summary>
        public StrokeCollection FoPenSelectStroke = new StrokeCollection();
        /// <summary>
        /// Frame around the selection in the adorned element's coordinates. GetSelectType hit-tests
        /// against it and OnRender draws it.
        /// </summary>
        public Rect FoRect = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Centre for touch scaling and rotation. It is set from FoRect when a manipulation starts
        /// and shifted by each translation delta.
        /// </summary>
        public Point FpRotateCentenPoint = new Point(0, 0);
        public StrokeSelectMovePlugin FoSylusPilter;
        /// <summary>
        /// Quick-action window, hidden when a gesture begins and shown again near the selection
        /// when it ends. It may be null, and every use checks for that.
        /// </summary>
        public Window FoStrokeQuickWindow;

        /// <summary>
        /// Requires a non-null collection, whose bounds become the initial frame.
        /// </summary>
        public StrokeSelectAdorner(UIElement adornedElement, StrokeCollection oSelectStroke) : base(adornedElement)
        {
            // Without this the adorner receives no manipulation events, so touch gestures would do
            // nothing.
            this.IsManipulationEnabled = true;
            // Frozen Freezables can't be changed and can be used from threads other than the one
            // that created them. OnRender reuses these on every redraw.
            renderBrush.Freeze();
            renderPen.Freeze();
            TranrenderBrush.Freeze();
            TranrenderPen.Freeze();
            FoRect = oSelectStroke.GetBounds();
            FoSelectStroke = oSelectStroke;
            foreach (Stroke oStroke in FoSelectStroke)
            {
                FoPenSelectStroke.Add(oStroke);
            }
            // The plug-in needs the back-reference to call GetSelectType and the transform
            // helpers. Adding it to StylusPlugIns lets it see this element's raw pen input.
            FoSylusPilter = new StrokeSelectMovePlugin();
            FoSylusPilter.FoStrokeSelectAdorner = this;
            this.StylusPlugIns.Add(FoSylusPilter);
        }

        /// <summary>
        /// Handles pen and mouse drags on the frame. A press records which part of the frame was
        /// hit and the start point. Each move applies the change since the previous sample. Release
        /// restores the handles and shows the quick window again.
        /// </summary>
        public class StrokeSelectMovePlugin : StylusPlugIn
        {
            /// <summary>
            /// True between a press and its release, unless a manipulation was running; moves are
            /// ignored otherwise.
            /// </summary>
            public bool FbDown = false;
            public StrokeSelectAdorner FoStrokeSelectAdorner;
            /// <summary>
            /// One of the DrawGraphicInfo ST_ values, fixed at press time for the whole drag.
            /// </summary>
            public string FsSelectType;
            /// <summary>
            /// Set by the adorner while a touch manipulation or its inertia runs. Every handler
            /// then returns at once, so the two input paths never transform the strokes together.
            /// </summary>
            public bool FbOnManipulation = false;
            /// <summary>
            /// Previous sample point, so each move applies only the change since the last one.
            /// </summary>
            public Point orgPt = new Point(0, 0);
            /// <summary>
            /// Frame centre captured at press. Rotation uses it for the whole drag, even though the
            /// rotated frame's bounds grow.
            /// </summary>
            public Point FpRotateCentenPoint = new Point(0, 0);

            protected override void OnStylusDown(RawStylusInput rawStylusInput)
            {
                if (FbOnManipulation)
                {
                    return;
                }
                FbDown = true;

                // Only the first point of the packet is used to classify the press.
                StylusPointCollection SPC = rawStylusInput.GetStylusPoints();
                Point StylusPoint = SPC[0].ToPoint();
                FsSelectType = FoStrokeSelectAdorner.GetSelectType(StylusPoint.X, StylusPoint.Y);
                // Set even when the press misses the frame, so the handles stay hidden until
                // release.
                FoStrokeSelectAdorner.FbOnRotate = true;
                orgPt = new Point(StylusPoint.X, StylusPoint.Y);
                FpRotateCentenPoint = new Point(FoStrokeSelectAdorner.FoRect.X + FoStrokeSelectAdorner.FoRect.Width / 2, FoStrokeSelectAdorner.FoRect.Y + FoStrokeSelectAdorner.FoRect.Height / 2);
                try
                {
                    // Only for StylusDeviceId 0 is the quick window hidden and the mouse captured;
                    // capture keeps moves arriving after the pointer leaves the frame. Any
                    // exception is swallowed, so the press state set above stays in place.
                    if (rawStylusInput.StylusDeviceId == 0)
                    {
                        if (FoStrokeSelectAdorner.FoStrokeQuickWindow != null)
                        {
                            FoStrokeSelectAdorner.FoStrokeQuickWindow.Hide();
                        }
                        this.Element.CaptureMouse();
                    }
                }
                catch (Exception)
                {

                }
            }

            protected override void OnStylusMove(RawStylusInput rawStylusInput)
            {
                if (FbOnManipulation)
                {
                    return;
                }
                if (FbDown)
                {
                    StylusPointCollection SPC = rawStylusInput.GetStylusPoints();
                    Point StylusPoint = SPC[0].ToPoint();
                    // Move: the frame is shifted by the delta, and the matrix
                    // CommonFunction.MapRectToRect builds from the new and old rect is applied to
                    // both the strokes and FoRect.
                    if (FsSelectType == DrawGraphicInfo.ST_MOVE)
                    {
                        Rect rectFrom = new Rect(FoStrokeSelectAdorner.FoRect.X, FoStrokeSelectAdorner.FoRect.Y, FoStrokeSelectAdorner.FoRect.Width, FoStrokeSelectAdorner.FoRect.Height);
                        Rect rectTo = new Rect(FoStrokeSelectAdorner.FoRect.X + (StylusPoint.X - orgPt.X), FoStrokeSelectAdorner.FoRect.Y + (StylusPoint.Y - orgPt.Y), FoStrokeSelectAdorner.FoRect.Width, FoStrokeSelectAdorner.FoRect.Height);
                        FoStrokeSelectAdorner.TranStrokes(CommonFunction.MapRectToRect(rectTo, rectFrom), true);
                    }
                    else if (FsSelectType == DrawGraphicInfo.ST_EXTEND_A)
                    {
                        Rect tmpSelectRect = new Rect(FoStrokeSelectAdorner.FoRect.X, FoStrokeSelectAdorner.FoRect.Y, FoStrokeSelectAdorner.FoRect.Width, FoStrokeSelectAdorner.FoRect.Height);
                        // Resize from the bottom-right handle with the top-left corner fixed. A
                        // drag that would make either side smaller than 5 units is ignored, and
                        // because orgPt is not updated, the next sample measures from the last
                        // accepted point.
                        if (FoStrokeSelectAdorner.FoRect.Width + (StylusPoint.X - orgPt.X) < 5 || FoStrokeSelectAdorner.FoRect.Height + (StylusPoint.Y - orgPt.Y) < 5)
                        {
                            return;
                        }
                        Rect rectFrom = new Rect(FoStrokeSelectAdorner.FoRect.X, FoStrokeSelectAdorner.FoRect.Y, FoStrokeSelectAdorner.FoRect.Width + (StylusPoint.X - orgPt.X), FoStrokeSelectAdorner.FoRect.Height + (StylusPoint.Y - orgPt.Y));
                        if (rectFrom.Width < 1 || rectFrom.Height < 1)
                        {
                            return;
                        }
                        // This is the requested size, while the image rect below scales both sides
                        // by the larger of the two ratios. Example: a 100 by 50 frame dragged by
                        // (+50, 0) gives w = 1.5 and h = 1.0, so image strokes map to 150 by 75
                        // and pen strokes to 150 by 50.
                        double dStrokeX = FoStrokeSelectAdorner.FoRect.Width + (StylusPoint.X - orgPt.X);
                        double dStrokeY = FoStrokeSelectAdorner.FoRect.Height + (StylusPoint.Y - orgPt.Y);
                        double dSelectX = FoStrokeSelectAdorner.FoRect.Width;
                        double dSelectY = FoStrokeSelectAdorner.FoRect.Height;
                        double dxx = 0;
                        double dyy = 0;
                        float w = (float)(dStrokeX / dSelectX);
                        float h = (float)(dStrokeY / dSelectY);
                        if (w > h)
                        {
                            dxx = dStrokeX;
                            dyy = dSelectY * w;
                        }
                        else if (w < h)
                        {
                            dyy = dStrokeY;
                            dxx = dSelectX * h;
                        }
                        else
                        {
                            dxx = dStrokeX;
                            dyy = dStrokeY;
                        }
                        Rect ImageSelectRect = new Rect(FoStrokeSelectAdorner.FoRect.X, FoStrokeSelectAdorner.FoRect.Y, dxx, dyy);
                        // Pen strokes stretch to the requested rect and image strokes to the
                        // proportional one. Both helpers then reset FoRect from the bounds of
                        // FoSelectStroke.
                        FoStrokeSelectAdorner.PenTranStrokes(CommonFunction.MapRectToRect(rectFrom, tmpSelectRect), false);
                        FoStrokeSelectAdorner.ImageTranStroke(CommonFunction.MapRectToRect(ImageSelectRect, tmpSelectRect), true);
                    }
                    else if (FsSelectType == DrawGraphicInfo.ST_ROTATE)
                    {
                        // The angle comes from CommonFunction.TwoPointGetAngle for the previous
                        // and current point around the centre. Because orgPt advances each sample,
                        // every rotation is incremental, and the frame becomes the bounding box of
                        // the rotated strokes.
                        double dAngle = CommonFunction.TwoPointGetAngle(orgPt, StylusPoint, FpRotateCentenPoint);
                        Matrix m = new Matrix(1, 0, 0, 1, 0, 0);
                        m.RotateAt(dAngle, FpRotateCentenPoint.X, FpRotateCentenPoint.Y);
                        FoStrokeSelectAdorner.RotateTranStrokesResetRect(m, true);
                    }
                    // Advances the reference for the next move; reached only when no guard
                    // returned early.
                    orgPt = new Point(StylusPoint.X, StylusPoint.Y);
                }
            }

            protected override void OnStylusUp(RawStylusInput rawStylusInput)
            {
                if (FbOnManipulation)
                {
                    return;
                }
                // Releases capture for device 0, mirroring the press; failures are swallowed.
                try
                {
                    if (rawStylusInput.StylusDeviceId == 0)
                    {
                        this.Element.ReleaseMouseCapture();
                    }
                }
                catch (Exception)
                {

                }
                // Only a drag that began here finishes. The handles come back, AddRetract runs
                // once for the whole drag, and the quick window is centred horizontally on the
                // release point, 20 units below it.
                if (FbDown)
                {
                    StylusPointCollection SPC = rawStylusInput.GetStylusPoints();
                    Point StylusPoint = SPC[0].ToPoint();
                    FoStrokeSelectAdorner.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FoStrokeSelectAdorner.FbOnRotate = false;
                        FoStrokeSelectAdorner.InvalidateVisual();
                        FoStrokeSelectAdorner.FoBoardInBoardInk.FoInkCanvasDrawOperate.AddRetract();
                        if (FoStrokeSelectAdorner.FoStrokeQuickWindow != null)
                        {
                            FoStrokeSelectAdorner.FoStrokeQuickWindow.Left = StylusPoint.X - FoStrokeSelectAdorner.FoStrokeQuickWindow.Width / 2;
                            FoStrokeSelectAdorner.FoStrokeQuickWindow.Top = StylusPoint.Y + 20;
                            FoStrokeSelectAdorner.FoStrokeQuickWindow.Show();
                        }
                    }));
                }
                FbDown = false;
            }
        }

        /// <summary>
        /// True while any gesture runs; OnRender then draws the near-invisible frame without
        /// handles.
        /// </summary>
        public bool FbOnRotate = false;
        /// <summary>
        /// Fixes the scaling and rotation centre at the frame centre. It blocks pen input through
        /// the plug-in and through the canvas operator's own FbOnManipulation flag, and hides the
        /// quick window until OnManipulationCompleted.
        /// </summary>
        protected override void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            FpRotateCentenPoint = new Point(FoRect.X + FoRect.Width / 2, FoRect.Y + FoRect.Height / 2);
            FoSylusPilter.FbOnManipulation = true;
            FbOnRotate = true;
            this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FbOnManipulation = true;
            if (FoStrokeQuickWindow != null)
            {
                FoStrokeQuickWindow.Hide();
            }
        }
        protected override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            // Units are device-independent pixels per millisecond squared, so the slide loses 960
            // pixels per second each second. FbOnManipulation is set again so pen input stays
            // blocked while inertia runs.
            e.TranslationBehavior.DesiredDeceleration = 0.96 / 1000.0; // 进行操作后的惯性减速度
            FoSylusPilter.FbOnManipulation = true;
            e.Handled = true;
        }
        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            // bOutofScreen ends the whole manipulation, including inertia, while bCanMove only
            // skips this delta.
            bool bOutofScreen = false;
            bool bCanMove = true;
            StrokeCollection oToCleanStrokes = new StrokeCollection();


            // Inertial deltas only translate. They stop when the frame's centre would cross a
            // canvas edge while still moving outward.
            if (e.IsInertial)
            {
                if (FoSelectStroke.Count > 0)
                {
                    bCanMove = true;
                    Rect tmpRect = FoRect;
                    if (e.DeltaManipulation.Translation.X != 0 || e.DeltaManipulation.Translation.Y != 0)
                    {
                        // Example: Top 10, Height 40 and a delta Y of -40 give 10 - 40 + 20 = -10,
                        // which is below 0, and the delta points up, so the slide stops. A delta
                        // back toward the canvas is always allowed.
                        if (tmpRect.Top + e.DeltaManipulation.Translation.Y + tmpRect.Height / 2 < 0)
                        {
                            if (e.DeltaManipulation.Translation.Y < 0)
                            {
                                bOutofScreen = true;
                                bCanMove = false;
                            }
                        }
                        else if (tmpRect.Top + e.DeltaManipulation.Translation.Y + tmpRect.Height / 2 > this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualHeight)
                        {
                            if (e.DeltaManipulation.Translation.Y > 0)
                            {
                                bOutofScreen = true;
                                bCanMove = false;
                            }
                        }

                        if (tmpRect.X + e.DeltaManipulation.Translation.X + tmpRect.Width / 2 < 0)
                        {
                            if (e.DeltaManipulation.Translation.X < 0)
                            {
                                bOutofScreen = true;
                                bCanMove = false;
                            }
                        }
                        else if (tmpRect.Left + e.DeltaManipulation.Translation.X + tmpRect.Width / 2 >= this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualWidth)
                        {
                            if (e.DeltaManipulation.Translation.X > 0)
                            {
                                bOutofScreen = true;
                                bCanMove = false;
                            }
                        }
                    }
                    if (FoSelectStroke.Count > 0)
                    {
                        if (bCanMove)
                        {
                            Rect rectFrom = new Rect(FoRect.X, FoRect.Y, FoRect.Width, FoRect.Height);
                            Rect rectTo = new Rect(FoRect.X + e.DeltaManipulation.Translation.X, FoRect.Y + e.DeltaManipulation.Translation.Y, FoRect.Width, FoRect.Height);
                            // The centre moves with the frame so that a later scale or rotation in
                            // this manipulation stays around the selection.
                            FpRotateCentenPoint = new Point(FpRotateCentenPoint.X + e.DeltaManipulation.Translation.X, FpRotateCentenPoint.Y + e.DeltaManipulation.Translation.Y);
                            TranStrokes(CommonFunction.MapRectToRect(rectTo, rectFrom), false);
                            this.InvalidateVisual();
                        }
                    }

                    //CleanStroke
                    if (oToCleanStrokes.Count > 0)
                    {
                        Matrix m = new Matrix(1, 0, 0, 1, -1 * this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualWidth + FoRect.Width / 2, 0);
                        foreach (Stroke tStroke in oToCleanStrokes)
                        {
                            tStroke.Transform(m, false);
                        }
                        this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.Strokes.Remove(oToCleanStrokes);
                        FoSelectStroke.Clear();
                    }
                }

                //双屏书写时，正常笔画（已经传输到另一块屏上）需要同时拖拽
                if (FoToDoubleScreenStrokeList.Count > 0)
                {
                    // Each second-screen stroke is checked against its own bounds and moved or
                    // held on its own, with bCanMove reset per stroke. Its right limit is half the
                    // canvas width rather than the full width.
                    Matrix mDM = new Matrix(1, 0, 0, 1, e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);
                    foreach (Stroke oDoubleScreenStroke in FoToDoubleScreenStrokeList)
                    {
                        bCanMove = true;
                        Rect oTempRect = oDoubleScreenStroke.GetBounds();
                        if (e.DeltaManipulation.Translation.X != 0 || e.DeltaManipulation.Translation.Y != 0)
                        {
                            if (oTempRect.Top + e.DeltaManipulation.Translation.Y + oTempRect.Height / 2 < 0)
                            {
                                if (e.DeltaManipulation.Translation.Y < 0)
                                {
                                    bOutofScreen = true;
                                    bCanMove = false;
                                }
                            }
                            else if (oTempRect.Top + e.DeltaManipulation.Translation.Y + oTempRect.Height / 2 > this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualHeight)
                            {
                                if (e.DeltaManipulation.Translation.Y > 0)
                                {
                                    bOutofScreen = true;
                                    bCanMove = false;
                                }
                            }

                            if (oTempRect.X + e.DeltaManipulation.Translation.X + oTempRect.Width / 2 < 0)
                            {
                                if (e.DeltaManipulation.Translation.X < 0)
                                {
                                    bOutofScreen = true;
                                    bCanMove = false;
                                }
                            }
                            else if (oTempRect.Left + e.DeltaManipulation.Translation.X + oTempRect.Width / 2 >= this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualWidth / 2)
                            {
                                if (e.DeltaManipulation.Translation.X > 0)
                                {
                                    bOutofScreen = true;
                                    bCanMove = false;
                                }
                            }
                        }

                        if (bCanMove)
                        {
                            oDoubleScreenStroke.Transform(mDM, false);
                        }
                    }
                }

                // Complete ends the manipulation, so OnManipulationCompleted runs next and the
                // quick window comes back.
                if (bOutofScreen)
                {
                    e.Complete();
                }
            }
            else
            {
                //Translation
                if (FoSelectStroke != null)
                {
                    // Direct touch is blocked only when the move would leave less than a fifth of
                    // the frame on the canvas. Example: Width 100, X -70 and a delta X of -15 give
                    // -70 - 15 + 80 = -5, below 0, so the whole delta is dropped, scale and
                    // rotation included.
                    Rect tmpRect = FoRect;
                    if (e.DeltaManipulation.Translation.X != 0 || e.DeltaManipulation.Translation.Y != 0)
                    {
                        if (tmpRect.Top + e.DeltaManipulation.Translation.Y + tmpRect.Height * 4 / 5 < 0)
                        {
                            if (e.DeltaManipulation.Translation.Y < 0)
                            {
                                bCanMove = false;
                            }
                        }
                        else if (tmpRect.Top + e.DeltaManipulation.Translation.Y + tmpRect.Height / 5 > this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualHeight)
                        {
                            if (e.DeltaManipulation.Translation.Y > 0)
                            {
                                bCanMove = false;
                            }
                        }

                        if (tmpRect.X + e.DeltaManipulation.Translation.X + tmpRect.Width * 4 / 5 < 0)
                        {
                            if (e.DeltaManipulation.Translation.X < 0)
                            {
                                bCanMove = false;
                            }
                        }
                        else if (tmpRect.Left + e.DeltaManipulation.Translation.X + tmpRect.Width / 5 >= this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FoInkCanvas.ActualWidth)
                        {
                            if (e.DeltaManipulation.Translation.X > 0)
                            {
                                bCanMove = false;
                            }
                        }
                    }
                    if (bCanMove)
                    {
                        Rect rectFrom = new Rect(FoRect.X, FoRect.Y, FoRect.Width, FoRect.Height);
                        Rect rectTo = new Rect(FoRect.X + e.DeltaManipulation.Translation.X, FoRect.Y + e.DeltaManipulation.Translation.Y, FoRect.Width, FoRect.Height);
                        // Two copies of the same translation matrix, each with a scale about the
                        // current centre appended. Pen strokes get Scale.X and Scale.Y, and image
                        // strokes get Scale.X on both axes so they keep their aspect.
                        Matrix m = CommonFunction.MapRectToRect(rectTo, rectFrom);
                        Matrix oM = CommonFunction.MapRectToRect(rectTo, rectFrom);
                        m.ScaleAt(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Scale.Y, FpRotateCentenPoint.X, FpRotateCentenPoint.Y);
                        PenTranStrokes(m, false);
                        oM.ScaleAt(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Scale.X, FpRotateCentenPoint.X, FpRotateCentenPoint.Y);
                        ImageTranStroke(oM, false);
                        // The centre shifts by the translation, then rotation is applied about
                        // that new centre, and FoRect becomes the bounds of the rotated strokes.
                        FpRotateCentenPoint = new Point(FpRotateCentenPoint.X + e.DeltaManipulation.Translation.X, FpRotateCentenPoint.Y + e.DeltaManipulation.Translation.Y);
                        m = new Matrix(1, 0, 0, 1, 0, 0);
                        m.RotateAt(e.DeltaManipulation.Rotation, FpRotateCentenPoint.X, FpRotateCentenPoint.Y);
                        RotateTranStrokesResetRect(m, false);
                        this.InvalidateVisual();
                    }
                }
            }
        }

        //Stroke Select Method
        /// <summary>
        /// 根据点击点判断用户是应该移动选择区域、放大选择区域还是旋转选择区域
        /// </summary>
        public string GetSelectType(double x, double y)
        {
            // Corner tests come first because the 32-unit handle squares overlap the frame. A
            // point inside the frame is a move, and anything else is ST_NOTHING. Example: with
            // FoRect at (100, 100), a press at (110, 95) is within 16 of the top-left corner and
            // rotates.
            if (x > FoRect.X - 16 && y > FoRect.Y - 16 && x < FoRect.X + 16 && y < FoRect.Y + 16)
            {
                return DrawGraphicInfo.ST_ROTATE;
            }
            else if (x > FoRect.BottomRight.X - 16 && y > FoRect.BottomRight.Y - 16 && x < FoRect.BottomRight.X + 16 && y < FoRect.BottomRight.Y + 16)
            {
                return DrawGraphicInfo.ST_EXTEND_A;
            }
            else if (FoRect.IntersectsWith(new Rect(x, y, 1, 1)))
            {
                return DrawGraphicInfo.ST_MOVE;
            }
            else
            {
                return DrawGraphicInfo.ST_NOTHING;
            }
        }

        /// <summary>
        /// Moves FoSelectStroke and transforms FoRect by the same matrix, so the frame stays exact
        /// for translations.
        /// </summary>
        public void TranStrokes(Matrix m, bool bRePaint)
        {
            FoSelectStroke.Transform(m, false);
            FoRect.Transform(m);
            if (bRePaint)
            {
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Transforms FoPenSelectStroke, which shares Stroke objects with FoSelectStroke, then
        /// takes FoRect from FoSelectStroke's bounds.
        /// </summary>
        public void PenTranStrokes(Matrix m, bool bRePaint)
        {
            FoPenSelectStroke.Transform(m, false);
            FoRect = FoSelectStroke.GetBounds();
            if (bRePaint)
            {
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Transforms only FoImageSelectStroke. FoRect is recomputed from FoSelectStroke, so it
        /// follows image strokes only if they are also in that collection.
        /// </summary>
        public void ImageTranStroke(Matrix m, bool bRePaint)
        {
            FoImageSelectStroke.Transform(m, false);
            FoRect = FoSelectStroke.GetBounds();
            if (bRePaint)
            {
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Transforms the strokes but leaves FoRect as it was.
        /// </summary>
        public void RotateTranStrokes(Matrix m, bool bRePaint)
        {
            FoSelectStroke.Transform(m, false);
            if (bRePaint)
            {
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Rotation variant that resets FoRect to the axis-aligned bounds of the rotated strokes,
        /// so the frame grows with the angle.
        /// </summary>
        public void RotateTranStrokesResetRect(Matrix m, bool bRePaint)
        {
            FoSelectStroke.Transform(m, false);
            FoRect = FoSelectStroke.GetBounds();
            if (bRePaint)
            {
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// Re-enables pen input and the canvas operator, redraws the handles and calls AddRetract
        /// once for the gesture. A hidden frame then fires Click on btnCleanSelect, and the quick
        /// window is centred below the final frame.
        /// </summary>
        protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            FoSylusPilter.FbOnManipulation = false;
            this.FoBoardInBoardInk.FoInkCanvasDrawOperate.FbOnManipulation = false;
            this.FbOnRotate = false;
            this.InvalidateVisual();
            this.FoBoardInBoardInk.FoInkCanvasDrawOperate.AddRetract();
            if (!this.FbVisible)
            {
                this.FoBoardInBoardInk.btnCleanSelect.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
            if (FoStrokeQuickWindow != null)
            {
                FoStrokeQuickWindow.Left = FoRect.Left + FoRect.Width / 2 - FoStrokeQuickWindow.Width / 2;
                FoStrokeQuickWindow.Top = FoRect.Top + FoRect.Height;
                FoStrokeQuickWindow.Show();
            }
        }

        /// <summary>
        /// Draws nothing when hidden and only the near-invisible frame during a gesture. Otherwise
        /// it draws the Navy outline plus 16-unit circles on the top-left and bottom-right corners,
        /// matching the hit areas in GetSelectType.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (FbVisible)
            {
                if (FbOnRotate)
                {
                    drawingContext.DrawRectangle(TranrenderBrush, TranrenderPen, FoRect);
                }
                else
                {
                    drawingContext.DrawRectangle(Brushes.Transparent, renderPen, FoRect);
                    drawingContext.DrawEllipse(renderBrush, renderPen, FoRect.TopLeft, 16, 16);
                    drawingContext.DrawEllipse(renderBrush, renderPen, FoRect.BottomRight, 16, 16);
                }
            }
        }
    }
}
