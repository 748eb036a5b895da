/*
 * Extends the WPF InkCanvas into a drawing surface with pens, a highlighter, a fading pen, shapes,
 * arrows, text boxes and pictures, plus lasso selection, erasing, cropping and rescaling. Setting
 * DrawType sets the cursor and editing mode. Mouse and touch down handlers then start a drawing at
 * StartPoint, move handlers extend it, and up handlers finish shapes, run selection or start a
 * fading stroke. Text boxes and picture grids are children paired with a transparent five-point
 * rectangle stroke kept in their Tag, and hit testing, the lasso adorner and the eraser work on
 * that stroke. Each new drawing raises DrawCount, whose change callback keeps callBackList in step
 * so that lowering the count removes the last stroke or child.
 */
namespace SoltaRix.Controls
{
    using SoltaRix.Controls.CustomControls;
    using SoltaRix.Enums;
    using SoltaRix.Enums.VP;
    using SoltaRix.EventHandlers.VisualizerPanel;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.ViewModels;
    using SoltaRix.ViewModels.VideoManager;
    using LanleVel.Log;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;

    public partial class CustomInkCanvas : InkCanvas
    {
        /// <summary>
        /// Arrow, dashed-line or solid-shape stroke being drawn; InitDrawLine creates it on press
        /// and DrawStroke feeds it each move point.
        /// </summary>
        private SoltaRix.Controls.CustomControls.PathStrokeK strokeK;
        /// <summary>
        /// Pencil stroke being drawn, created by InitPen and extended by one point per move event.
        /// </summary>
        private Stroke tipStroke;
        /// <summary>
        /// Set back to null each time SetCustomAdorner shows the adorner.
        /// </summary>
        private Stroke lassoStroke;
        /// <summary>
        /// One-unit gray attributes for the temporary stroke whose bounds drive the second hit test
        /// in SelectElmentAndStroke.
        /// </summary>
        private DrawingAttributes drawAttr;
        /// <summary>
        /// Selection adorner. It is created once in CurrentCanvas_Loaded and attached to the
        /// adorner layer by AddLasso when first shown; several handlers dereference it without a
        /// null test.
        /// </summary>
        public LassoAdorner lasso;
        /// <summary>
        /// Kind of item the current selection holds, taken from the element's type or from the
        /// first property string on the selected stroke.
        /// </summary>
        public VPDragStrokeEnum DragStrokeType;
        /// <summary>
        /// Press position. Drawing tools record it in CurrentCanvas coordinates and the select
        /// lasso in this control's coordinates. The move, up and focus handlers read it.
        /// </summary>
        private System.Windows.Point StartPoint;
        /// <summary>
        /// Set on a left-button press and cleared on release; mouse move draws only while it is
        /// set. Touch handlers neither set nor read it.
        /// </summary>
        private bool IsStartDraw;
        // What each counted drawing added, in order, so undo knows to take a stroke or a child.
        private List<VPCallBackEnum> callBackList = new List<VPCallBackEnum>();
        /// <summary>
        /// Prepares the gray one-unit attributes used for lasso hit testing and leaves lasso
        /// creation to the inner canvas's Loaded event. It also subscribes to the application-wide
        /// event that removes fading-pen elements by Guid.
        /// </summary>
        public CustomInkCanvas()
		{
            this.InitializeComponent();
            this.drawAttr = new System.Windows.Ink.DrawingAttributes
            {
                Color = System.Windows.Media.Colors.Gray,
                FitToCurve = false,
                Height = 1.0,
                Width = 1.0,
                IgnorePressure = true,
                IsHighlighter = false
            };
            this.CurrentCanvas.Loaded += new System.Windows.RoutedEventHandler(this.CurrentCanvas_Loaded);
            LanleVel.MVVM.Framework.EventAggregator<ClearStrokeElemEventArg>.Instance.Event += new Action<object, ClearStrokeElemEventArg>(this.ClearStrokeElemEvent);
        }

        #region defalut setting
        /// <summary>
        /// Font family, bold, italic and underline are read only in InitContentInput, so changing
        /// them later does not restyle boxes already on the canvas.
        /// </summary>
        public static readonly DependencyProperty CurFontFamilyProperty = DependencyProperty.Register("CurFontFamily", typeof(FontFamily), typeof(CustomInkCanvas));
        public FontFamily CurFontFamily	
		{
			get
            {
                return (FontFamily)base.GetValue(CurFontFamilyProperty);
			}
			set
			{
                base.SetValue(CurFontFamilyProperty, value);
			}
		}

        public static readonly DependencyProperty IsFontBoldProperty = DependencyProperty.Register("IsFontBold", typeof(bool), typeof(CustomInkCanvas));
        public bool IsFontBold
        {
            get
            {
                return (bool)base.GetValue(IsFontBoldProperty);
            }
            set
            {
                base.SetValue(IsFontBoldProperty, value);
            }
        }

        public static readonly DependencyProperty IsFontItalicsProperty = DependencyProperty.Register("IsFontItalics", typeof(bool), typeof(CustomInkCanvas));
        public bool IsFontItalics
        {
            get
            {
                return (bool)base.GetValue(IsFontItalicsProperty);
            }
            set
            {
                base.SetValue(IsFontItalicsProperty, value);
            }
        }

        public static readonly DependencyProperty IsFontUnderLineProperty = DependencyProperty.Register("IsFontUnderLine", typeof(bool), typeof(CustomInkCanvas));
        public bool IsFontUnderLine
        {
            get
            {
                return (bool)base.GetValue(IsFontUnderLineProperty);
            }
            set
            {
                base.SetValue(IsFontUnderLineProperty, value);
            }
        }

        /// <summary>
        /// Binds two-way, and each change runs DrawTypeChanged, which reconfigures the control for
        /// the new tool and hides any selection adorner.
        /// </summary>
        public static readonly DependencyProperty DrawTypeProperty = DependencyProperty.Register("DrawType", typeof(DrawTypeEnum), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(new PropertyChangedCallback(CustomInkCanvas.DrawTypeChanged))
        {
            BindsTwoWayByDefault = true
        });
        public DrawTypeEnum DrawType
        {
            get
            {
                return (DrawTypeEnum)base.GetValue(DrawTypeProperty);
            }
            set
            {
                base.SetValue(DrawTypeProperty, value);
            }
        }
        private static void DrawTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            DrawTypeEnum newValue = (DrawTypeEnum)e.NewValue;
            (d as CustomInkCanvas).SetDrawTypeParameter(newValue);
            (d as CustomInkCanvas).HideLasso();
		}
        /// <summary>
        /// Sets the cursor, editing mode, pen attributes and text box state for a tool. Nothing
        /// happens while the control is Collapsed, so a tool chosen while hidden is not applied by
        /// this call. Errors are logged, not rethrown.
        /// </summary>
        public void SetDrawTypeParameter(DrawTypeEnum value)
        {
            try
            {
                if (this.Visibility != System.Windows.Visibility.Collapsed)
                {
                    System.Windows.Input.Cursor cursor = null;
                    switch (value)
                    {
                        case DrawTypeEnum.Pencil:
                        case DrawTypeEnum.DisppearPen:
                        case DrawTypeEnum.HighLighterPen:
                            // Pen tools keep EditingMode None, so InkCanvas collects no ink itself
                            // and the mouse and touch handlers build the strokes instead. A null
                            // DrawColor falls back to red, and a DrawWidth of 0 leaves the
                            // previous pen size.
                            base.UseCustomCursor = true;
                            base.Cursor = System.Windows.Input.Cursors.Pen;
                            base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                            if (this.DrawColor == null)
                            {
                                this.DrawColor = System.Windows.Media.Brushes.Red;
                            }
                            base.DefaultDrawingAttributes.Color = this.DrawColor.Color;
                            if (this.DrawWidth != 0)
                            {
                                base.DefaultDrawingAttributes.Width = this.DrawWidth;
                                base.DefaultDrawingAttributes.Height = this.DrawWidth;
                            }
                            this.SetTextBoxFocusable(false, System.Windows.Input.Cursors.Pen);
                            break;

                        case DrawTypeEnum.Eraser:
                            // Erasing is left to InkCanvas point erasing. The cursor file is
                            // chosen by width, so EraserWidth 90 loads eraser_90.cur, and a null
                            // cursor leaves the current one in place. A width of 0 or less falls
                            // back to 60, the smallest size ChangeEraserSize handles.
                            base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.EraseByPoint;
                            cursor = CreateEraserCursor(this.EraserWidth);
                            if (cursor != null)
                            {
                                base.UseCustomCursor = true;
                                base.Cursor = cursor;
                            }
                            if (this.EraserWidth > 0.0)
                            {
                                ChangeEraserSize(this.EraserWidth, this);
                            }
                            else
                            {
                                ChangeEraserSize(60.0, this);
                            }
                            // This dereferences lasso, which exists only after
                            // CurrentCanvas_Loaded has run.
                            this.lasso.Hide();
                            break;

                        case DrawTypeEnum.InputText:
                            // Text input makes the boxes focusable with an arrow cursor so clicks
                            // can reach and edit them.
                            if (base.UseCustomCursor)
                            {
                                base.UseCustomCursor = false;
                                base.Cursor = System.Windows.Input.Cursors.Arrow;
                            };
                            if (base.EditingMode != System.Windows.Controls.InkCanvasEditingMode.None)
                            {
                                base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                            }
                            this.SetTextBoxFocusable(true, System.Windows.Input.Cursors.Arrow);
                            break;

                        case DrawTypeEnum.Rectangle:
                        case DrawTypeEnum.StraightLine:
                        case DrawTypeEnum.Arrow:
                        case DrawTypeEnum.CallBack:
                        case DrawTypeEnum.VirtualLine:
                        case DrawTypeEnum.TwoDirectionArrow:
                        case DrawTypeEnum.SolidRect:
                        case DrawTypeEnum.Triangle:
                        case DrawTypeEnum.SolidTriangle:
                        case DrawTypeEnum.Ellipse:
                        case DrawTypeEnum.SolidEllipse:
                            // Shape and arrow tools draw through the mouse and touch handlers, so
                            // InkCanvas editing stays off and text boxes cannot take focus while
                            // the user draws over them.
                            if (base.UseCustomCursor)
                            {
                                base.UseCustomCursor = false;
                                base.Cursor = System.Windows.Input.Cursors.Arrow;
                            }
                            if (base.EditingMode != System.Windows.Controls.InkCanvasEditingMode.None)
                            {
                                base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                            }
                            this.SetTextBoxFocusable(false, System.Windows.Input.Cursors.Arrow);
                            break;

                        case DrawTypeEnum.Clear:
                            if (base.UseCustomCursor)
                            {
                                base.UseCustomCursor = false;
                                base.Cursor = System.Windows.Input.Cursors.Arrow;
                            }
                            // Clear empties children and strokes, then sets DrawCount to 0. On a
                            // visible canvas where the count was higher, DrawCountChanged sees one
                            // drop and pops one callBackList entry, and the rest of the list
                            // stays.
                            base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                            ClearUIElements(this);
                            this.DrawCount = 0;
                            break;

                        case DrawTypeEnum.Move:
                            // Move only swaps in a cursor loaded from the Cursors folder and turns
                            // editing off; nothing here moves content.
                            base.UseCustomCursor = true;
                            base.Cursor = CursorHelper.CreateCursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\Move.cur", 0, 0);
                            if (base.EditingMode != System.Windows.Controls.InkCanvasEditingMode.None)
                            {
                                base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                            }
                            break;

                        case DrawTypeEnum.Select:
                            // Select leaves editing off. The preview handlers draw the lasso path,
                            // and MouseUp or TouchUp turns it into a selection.
                            if (base.UseCustomCursor)
                            {
                                base.UseCustomCursor = false;
                            }
                            base.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                            break;                        
                    }

                    // Text boxes get a transparent one-unit border while typing and no border
                    // otherwise.
                    if (value == DrawTypeEnum.InputText)
                    {
                        EnableTextBox(this, true);
                    }
                    else
                    {
                        EnableTextBox(this, false);
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Sets Focusable and the cursor on every TextBox child of this control, subclasses
        /// included, because the test uses is.
        /// </summary>
        private void SetTextBoxFocusable(bool isFocusable, System.Windows.Input.Cursor cursor)
        {
            foreach (object child in this.Children)
            {
                if (child is System.Windows.Controls.TextBox)
                {
                    System.Windows.Controls.TextBox box = child as System.Windows.Controls.TextBox;
                    if (box != null)
                    {
                        box.Focusable = isFocusable;
                        box.Cursor = cursor;
                    }
                }
            }
        }

        /// <summary>
        /// Drawing width as an int. Shape, text and pen tools read it when a drawing starts; only a
        /// Pencil canvas also updates its default attributes straight away, through
        /// DrawWidthChanged.
        /// </summary>
        public static readonly DependencyProperty DrawWidthProperty = DependencyProperty.Register("DrawWidth", typeof(int), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(new PropertyChangedCallback(CustomInkCanvas.DrawWidthChanged))
        {
            BindsTwoWayByDefault = true
        });

        /// <summary>
        /// Fading time handed to each new StrokeElem as its seconds argument when it is created; 3
        /// unless set.
        /// </summary>
        public static readonly DependencyProperty DisappearTimeProperty = DependencyProperty.Register("DisappearTime", typeof(int), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(3));

        /// <summary>
        /// A zero width is ignored, so the previous pen size stays. For Pencil a value of 4 sets
        /// the default width and height to 4; other tools pick up the new value only on their next
        /// press.
        /// </summary>
        private static void DrawWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            int newValue = (int)e.NewValue;
            CustomInkCanvas vp = d as CustomInkCanvas;
            if (vp.Visibility != Visibility.Collapsed)
            {
                DrawTypeEnum drawType = vp.DrawType;
                if ((drawType == DrawTypeEnum.Pencil) && (newValue != 0))
                {
                    vp.DefaultDrawingAttributes.Width = newValue;
                    vp.DefaultDrawingAttributes.Height = newValue;
                }
            }
        }

        public int DisappearTime
        {
            get
            {
                return (int)base.GetValue(DisappearTimeProperty);
            }
            set
            {
                base.SetValue(DisappearTimeProperty, value);
            }
        }
        public int DrawWidth
        {
            get
            {
                return (int)base.GetValue(DrawWidthProperty);
            }
            set
            {
                base.SetValue(DrawWidthProperty, value);
            }
        }

        /// <summary>
        /// Defaults to red. Pencil canvases copy a new colour straight into the default attributes;
        /// every other tool reads DrawColor.Color when it starts a drawing.
        /// </summary>
        public static readonly DependencyProperty DrawColorProperty = DependencyProperty.Register("DrawColor", typeof(System.Windows.Media.SolidColorBrush), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(System.Windows.Media.Brushes.Red, new PropertyChangedCallback(CustomInkCanvas.DrawColorChanged))
        {
            BindsTwoWayByDefault = true
        });
        private static void DrawColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Media.SolidColorBrush newValue = (System.Windows.Media.SolidColorBrush)e.NewValue;
            CustomInkCanvas vp = d as CustomInkCanvas;
            if (vp.Visibility != Visibility.Collapsed)
            {
                DrawTypeEnum drawType = vp.DrawType;
                if ((drawType == DrawTypeEnum.Pencil) && (newValue != null))
                {
                    vp.DefaultDrawingAttributes.Color = newValue.Color;
                }
            }
        }
        public System.Windows.Media.SolidColorBrush DrawColor
        {
            get
            {
                return (System.Windows.Media.SolidColorBrush)base.GetValue(DrawColorProperty);
            }
            set
            {
                base.SetValue(DrawColorProperty, value);
            }
        }
        /// <summary>
        /// Binds two-way, so the value can come from a binding shared by several canvases; each
        /// change runs DrawCountChanged.
        /// </summary>
        public static readonly DependencyProperty DrawCountProperty = DependencyProperty.Register("DrawCount", typeof(int), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(new PropertyChangedCallback(CustomInkCanvas.DrawCountChanged)) { BindsTwoWayByDefault = true });
        /// <summary>
        /// Every canvas shares the view model's count. Only the canvas on screen notes what a new
        /// drawing added, and removes its last drawing when undo lowers the count.
        /// </summary>
        private static void DrawCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = d as CustomInkCanvas;
            if (!canvas.IsVisible)
            {
                return;
            }
            // A rise records what was added. With InputText active the drawing counts as an
            // element, otherwise as a stroke, so 4 to 5 under Pencil appends DrawWithLine.
            if ((int)e.NewValue > (int)e.OldValue)
            {
                canvas.callBackList.Add(canvas.DrawType == DrawTypeEnum.InputText ? VPCallBackEnum.DrawWithElement : VPCallBackEnum.DrawWithLine);
            }
            else
            {
                // Any fall removes one item and one entry, whatever its size; Clear dropping 5 to
                // 0 still takes only a single step here.
                DeleteUIElement(canvas, canvas.callBackList);
            }
        }

        public int DrawCount
        {
            get
            {
                return (int)base.GetValue(DrawCountProperty);
            }
            set
            {
                base.SetValue(DrawCountProperty, value);
            }
        }
        /// <summary>
        /// Eraser diameter before DPI scaling; the change callback ignores values of 0 or less.
        /// </summary>
        public static readonly DependencyProperty EraserWidthProperty = DependencyProperty.Register("EraserWidth", typeof(double), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(new PropertyChangedCallback(CustomInkCanvas.EraserWidthChanged))
        {
            BindsTwoWayByDefault = true
        });
        /// <summary>
        /// Applies a new positive width only while the Eraser tool is active on a visible canvas.
        /// Otherwise SetDrawTypeParameter applies it the next time Eraser is chosen.
        /// </summary>
        private static void EraserWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((double)e.NewValue > 0.0)
            {
                double newValue = (double)e.NewValue;
                CustomInkCanvas vp = d as CustomInkCanvas;
                if ((vp.Visibility != Visibility.Collapsed) && (vp.DrawType == DrawTypeEnum.Eraser))
                {
                    CustomInkCanvas.ChangeEraserSize(newValue, vp);
                }
            }
        }
        public double EraserWidth
        {
            get
            {
                return (double)base.GetValue(EraserWidthProperty);
            }
            set
            {
                base.SetValue(EraserWidthProperty, value);
            }
        }        
        /// <summary>
        /// Reference resolution that pr is measured against.
        /// </summary>
        private double defaultResolution = 4032;
        /// <summary>
        /// Scale factor Resolution / 4032, applied to shape widths, text font size and text box
        /// minimum width. For example, Resolution 2016 gives 0.5, so DrawWidth 6 draws shapes 3
        /// wide.
        /// </summary>
        public double pr = 1;

        public static readonly DependencyProperty ResolutionProperty = DependencyProperty.Register("Resolution", typeof(double), typeof(CustomInkCanvas), new FrameworkPropertyMetadata(new PropertyChangedCallback(CustomInkCanvas.ResolutionChanged)));
        /// <summary>
        /// Static, so every canvas in the process shares it: only the first canvas to receive a
        /// positive Resolution passes the first test below.
        /// </summary>
        private static bool IsFirstLoad = true;
        /// <summary>
        /// Rescales content when Resolution changes. The three tests run one after another, and
        /// more than one of them can apply to the same change.
        /// </summary>
        private static void ResolutionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs once per process, for the first positive value, and sets pr even when the old
            // value is 0.
            if (IsFirstLoad && (double)e.NewValue > 0)
            {
                CustomInkCanvas vp = d as CustomInkCanvas;
                IsFirstLoad = false;
                // When the old value is 0, this ratio is infinite, so strokes are not moved here;
                // the same change also meets the third case below.
                double ratio = (double)e.NewValue / (double)e.OldValue;
                vp.pr = (double)e.NewValue / vp.defaultResolution;
                if ((double)e.OldValue > 0)
                {
                    CustomInkCanvas.MoveAllStrokes(ratio, vp);
                }
            }
            // Change between two positive values: strokes, pen sizes and text boxes are scaled by
            // new / old. For example, 2016 to 4032 gives ratio 2 and doubles every point.
            if ((double)e.NewValue > 0 && (double)e.OldValue > 0)
            {
                CustomInkCanvas vp = d as CustomInkCanvas;
                double ratio = (double)e.NewValue / (double)e.OldValue;
                vp.pr = (double)e.NewValue / vp.defaultResolution;
                CustomInkCanvas.MoveAllStrokes(ratio, vp);

            }
            // First value after 0. Values below 4032 leave content unscaled, while 8064 would
            // scale everything by 2. This block sets pr only when it scales.
            if ((double)e.NewValue > 0 && (double)e.OldValue == 0)
            {
                CustomInkCanvas vp = d as CustomInkCanvas;
                if ((double)e.NewValue < vp.defaultResolution)
				{
                    return;
				}
                double ratio = (double)e.NewValue / vp.defaultResolution;
                vp.pr = (double)e.NewValue / vp.defaultResolution;
                CustomInkCanvas.MoveAllStrokes(ratio, vp);
            }
        }
        public double Resolution
        {
            get
            {
                return (double)base.GetValue(ResolutionProperty);
            }
            set
            {
                base.SetValue(ResolutionProperty, value);
            }
        }

        /// <summary>
        /// Has no change callback. InitContentInput and textBox_LostFocus read Rotate as an angle
        /// in degrees to counter-rotate new text boxes and their strokes.
        /// </summary>
        public static readonly DependencyProperty RotateProperty = DependencyProperty.Register("Rotate", typeof(double), typeof(CustomInkCanvas), new FrameworkPropertyMetadata()
        {

        });

        public double Rotate
        {
            get
            {
                return (double)base.GetValue(RotateProperty);
            }
            set
            {
                base.SetValue(RotateProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Scales every stroke's pen size and points by p and keeps pressure. It then resizes each
        /// TextBox child's font and places the box again from its Tag stroke. StylusPoint is a
        /// struct, so each point is replaced rather than edited. With p 2, a point at (50,30) with
        /// width 4 becomes (100,60) with width 8.
        /// </summary>
        private static void MoveAllStrokes(double p, CustomInkCanvas inkCanvas)
        {
            for (int i = 0; i < inkCanvas.Strokes.Count; i++)
            {
                inkCanvas.Strokes[i].DrawingAttributes.Width = inkCanvas.Strokes[i].DrawingAttributes.Width * p;
                inkCanvas.Strokes[i].DrawingAttributes.Height = inkCanvas.Strokes[i].DrawingAttributes.Height * p;
                var points = inkCanvas.Strokes[i].StylusPoints;
                for (int j = 0; j < points.Count; j++)
                {
                    points[j] = new StylusPoint()
                    {
                        X = points[j].X * p,
                        Y = points[j].Y * p,
                        PressureFactor = points[j].PressureFactor
                    };
                }
            }
            // Children other than a TextBox (a picture grid, a fading-pen element) are skipped.
            for (int i = 0; i < inkCanvas.Children.Count; i++)
            {
                var tb = inkCanvas.Children[i] as TextBox;
                if (tb == null)
                {
                    continue;
                }
                // A box needs a Tag stroke with at least three points, which its five-point
                // rectangle provides; an untagged box only gets the new font size. A tagged box is
                // placed at the stroke's first point and sized from its corner points.
                tb.FontSize = tb.FontSize * p;
                var strokeTb = tb.Tag as Stroke;
                if (strokeTb != null && strokeTb.StylusPoints.Count > 0)
                {
                    InkCanvas.SetLeft(tb, strokeTb.StylusPoints.First().X);
                    InkCanvas.SetTop(tb, strokeTb.StylusPoints.First().Y);
                    tb.Width = strokeTb.StylusPoints[2].X - strokeTb.StylusPoints[0].X;
                    tb.Height = strokeTb.StylusPoints[1].Y - strokeTb.StylusPoints[0].Y;
                    tb.TextAlignment = TextAlignment.Left;
                }
            }
        }
        /// <summary>
        /// Shifts every point of the stroke by (tmpX, tmpY) and keeps pressure; an offset of (10,
        /// -5) moves (100, 100) to (110, 95).
        /// </summary>
        private void MoveStrokesByConst(double tmpX, double tmpY, Stroke stroke)
		{
            var list = stroke.StylusPoints;
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = new StylusPoint()
                {
                    X = list[i].X + tmpX,
                    Y = list[i].Y + tmpY,
                    PressureFactor = list[i].PressureFactor
                };
            }
        }
        /// <summary>
        /// Places a picture at point. The grid's transform scales the source to width by height,
        /// moves it to point and turns it by angle degrees about that point. A transparent
        /// rectangle stroke with the same bounds and rotation is added and stored in grid.Tag, and
        /// DrawCount rises by one. Negative coordinates are clamped to 0.
        /// </summary>
        public void AddImage(ImageGrid grid, System.Windows.Media.ImageSource source, double width, double height, double sourceWidth, double sourceHeight, System.Windows.Point point, double angle)
        {
            if (point.X < 0)
			{
                point.X = 0;
			}
            if (point.Y < 0)
			{
                point.Y = 0;
			}
            // Scaling comes first, about the origin, so the later translation is not scaled. An
            // 800x600 source shown at 400x300 gets factor 0.5 and then moves to point.
            Matrix matrix = new Matrix();
            matrix.ScaleAt(width / sourceWidth, height / sourceHeight, 0, 0);
            matrix.Translate(point.X, point.Y);
            if (angle != 0)
			{
                System.Windows.Point pp = new System.Windows.Point();
                pp.X = point.X;
                pp.Y = point.Y;
                matrix.RotateAt(angle, pp.X, pp.Y);
            }
            MatrixTransform matrixTransform = new MatrixTransform(matrix);
            grid.RenderTransform= matrixTransform;
            // Other methods rely on this child order: index 0 is the CustomImage and index 1 the
            // hidden ImageCroper, which ZIndex 1 keeps drawn above the image.
            SoltaRix.Controls.CustomControls.CustomImage image = new CustomControls.CustomImage();
            image.Source = source;
            grid.Children.Add(image);
            ImageCroper croper = new ImageCroper();
            croper.Visibility = Visibility.Hidden;
            grid.Children.Add(croper);
            Panel.SetZIndex(croper, 1);
            this.Children.Add(grid);
            // The stroke outlines the unrotated picture. The PictureLine string stored under a
            // fresh Guid is what SetSelect reads back as the first property.
            Stroke stroke = new Stroke(new StylusPointCollection(GetPoints(width, height, point.X, point.Y)));
            stroke.DrawingAttributes = new DrawingAttributes()
            {
                Color = System.Windows.Media.Brushes.Transparent.Color,
                Width = 1,
                Height = 1,
            };
            Guid g = Guid.NewGuid();
            stroke.AddPropertyData(g, VPDragStrokeEnum.PictureLine.ToString());
            this.CurrentCanvas.Strokes.Add(stroke);
            // Rotates the stroke about the same point as the grid so its bounds follow the turned
            // picture.
            if (angle != 0)
            {
                System.Windows.Point pp = new System.Windows.Point();
                pp.X = point.X;
                pp.Y = point.Y;
                var bataMatrix = new Matrix();
                bataMatrix.RotateAt(angle, pp.X, pp.Y);
                stroke.Transform(bataMatrix, false);
            }


            grid.Tag = stroke;
			DrawCount++;
        }
        /// <summary>
        /// Selects the element's Tag stroke and shows the adorner around it. A TextBox counts as
        /// TextBoxLine and any other element as PictureLine. An element without a stroke in Tag is
        /// ignored.
        /// </summary>
        public void SetSelectElement(FrameworkElement el)
		{
            Stroke stroke = el.Tag as Stroke;
            if (stroke == null)
            {
                return;
            }
            StrokeCollection selLines = new StrokeCollection();
            selLines.Add(stroke);
            this.Select(selLines);
            if (el is TextBox)
            {
                this.DragStrokeType = VPDragStrokeEnum.TextBoxLine;
            }
            else
            {
                this.DragStrokeType = VPDragStrokeEnum.PictureLine;
            }
            this.SetCustomAdorner(stroke.GetBounds(), selLines, el);
        }
        /// <summary>
        /// Returns a closed rectangle of five points, clockwise from the top-left. Left 10, top 20
        /// and size 100 by 50 give (10,20), (110,20), (110,70), (10,70), (10,20).
        /// </summary>
        private List<System.Windows.Point> GetPoints(double imageWidth, double imageHeight, double left, double top)
        {
            return new List<System.Windows.Point>()
            {
                new System.Windows.Point() { X = left, Y = top },
                new System.Windows.Point() { X = left + imageWidth, Y = top },
                new System.Windows.Point() { X = left + imageWidth, Y = top + imageHeight },
                new System.Windows.Point() { X = left, Y = top + imageHeight },
                new System.Windows.Point() { X = left, Y = top }
            };
        }
        /// <summary>
        /// Fading-pen element being drawn; it stays set after release so StartDisppear can be
        /// called on it.
        /// </summary>
        private SoltaRix.Controls.StrokeElem m_strokeElem;
        /// <summary>
        /// Highlighter stroke being drawn, extended by the move handlers.
        /// </summary>
        private Stroke opacityStroke;
        /// <summary>
        /// For the highlighter, adds a stroke in DrawColor's RGB with alpha 102 of 255 and three
        /// times DrawWidth, but only when DrawWidth is not 0. For the fading pen, adds a fully
        /// opaque StrokeElem child that is given its lifetime in seconds.
        /// </summary>
        private void strokeElemStartCreate(System.Windows.Point point, bool isDisppear, int disppearSeconds)
        {
            if (!isDisppear)
            {
                System.Windows.Ink.DrawingAttributes drawingAttri = new DrawingAttributes();
                drawingAttri.Color = Color.FromArgb(102, DrawColor.Color.R, DrawColor.Color.G, DrawColor.Color.B);
                if (this.DrawWidth != 0)
                {
                    drawingAttri.Width = this.DrawWidth * 3;
                    drawingAttri.Height = this.DrawWidth * 3;
                    StylusPointCollection stylusPointCollection = new StylusPointCollection();
                    stylusPointCollection.Add(new StylusPoint()
                    {
                        X = point.X,
                        Y = point.Y,
                    });
                    opacityStroke = new Stroke(stylusPointCollection, drawingAttri);
                    this.Strokes.Add(opacityStroke);
                }
                return;
            }
            m_strokeElem = new StrokeElem(this.DrawWidth, isDisppear, disppearSeconds, 255, this.DrawColor.Color.R, this.DrawColor.Color.G, this.DrawColor.Color.B);
            m_strokeElem.AddPoints(new System.Windows.Point[] { new System.Windows.Point(point.X, point.Y) });
            this.Children.Add(m_strokeElem);
        }

        /// <summary>
        /// Removes the StrokeElem child whose Tag text equals the event's Guid. If several match,
        /// only the last one found is removed, once the loop has finished.
        /// </summary>
        private void ClearStrokeElemEvent(object sender, ClearStrokeElemEventArg e)
        {
            UIElement delChild = null;
            foreach (UIElement child in Children)
            {
                if (child is StrokeElem)
                {
                    if ((child as StrokeElem).Tag.ToString() == e.Guid)
                    {
                        delChild = child;
                    }
                }
            }
            if (delChild != null)
            {
                Children.Remove(delChild);
            }
        }
        /// <summary>
        /// Starts a drawing on a left press. It records StartPoint, lowers the dispatcher priority
        /// to Background until MouseUp restores Normal, sets IsStartDraw and prepares the tool.
        /// Shapes capture the inner canvas, pens capture this control, and arrows and text capture
        /// nothing. Errors are logged.
        /// </summary>
        private void InkCanvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                this.StartPoint = e.GetPosition(this.CurrentCanvas);
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    DeviceListOps.Instance.SetDispatcherProperty(System.Windows.Threading.DispatcherPriority.Background);
                    this.IsStartDraw = true;
                    // Each branch that adds something raises DrawCount once, at press time:
                    // InitShape, InitDrawLine, InitPen (only with a nonzero width),
                    // InitContentInput and the highlighter below. The fading pen does not.
                    switch (this.DrawType)
                    {
                        case DrawTypeEnum.Rectangle:
                        case DrawTypeEnum.StraightLine:
                        case DrawTypeEnum.Triangle:
                        case DrawTypeEnum.Ellipse:
                            this.CurrentCanvas.CaptureMouse();
                            InitShape();
                            break;
                        case DrawTypeEnum.Arrow:
                        case DrawTypeEnum.VirtualLine:
                        case DrawTypeEnum.TwoDirectionArrow:
                        case DrawTypeEnum.SolidRect:
                        case DrawTypeEnum.SolidTriangle:
                        case DrawTypeEnum.SolidEllipse:
                            InitDrawLine(this.StartPoint);
                            break;
                        case DrawTypeEnum.Pencil:
                            this.InitPen(this.StartPoint);
                            this.CaptureMouse();
                            break;
                        case DrawTypeEnum.InputText:
                            this.InitContentInput();
                            break;
                        case DrawTypeEnum.DisppearPen:
                            strokeElemStartCreate(this.StartPoint, true, this.DisappearTime);
                            this.CaptureMouse();
                            break;
                        case DrawTypeEnum.HighLighterPen:
                            strokeElemStartCreate(this.StartPoint, false, 0);
                            this.CaptureMouse();
                            this.DrawCount++;
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Adds points to the fading-pen element, if one exists, and asks it to redraw.
        /// </summary>
        private void strokeElemAddPoints(System.Windows.Point[] points)
        {
            if (this.m_strokeElem != null)
            {
                this.m_strokeElem.AddPoints(points);
                this.m_strokeElem.InvalidateVisual();
            }
        }
        /// <summary>
        /// Extends the drawing on each move while the left button is down and IsStartDraw is set.
        /// Shapes are redrawn as previews from StartPoint to the cursor with width DrawWidth times
        /// pr; pens append one point to their stroke. Errors are logged.
        /// </summary>
        private void InkCanvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
			{
                System.Windows.Point position = e.GetPosition(this.CurrentCanvas);
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed && this.IsStartDraw)
                {
                    switch (this.DrawType)
                    {
                        case DrawTypeEnum.Rectangle:
                            CanvasArrowHelper.DrawRectRectangle(this.StartPoint, position, DrawColor, DrawWidth * pr, CurrentCanvas);
                            break;
                        case DrawTypeEnum.Triangle:
                            CanvasArrowHelper.DrawTriangle(this.StartPoint, position, DrawColor, DrawWidth * pr, CurrentCanvas);
                            break;
                        case DrawTypeEnum.StraightLine:
                            CanvasArrowHelper.DrawLine(this.StartPoint, position, DrawColor, DrawWidth * pr, CurrentCanvas);
                            break;
                        case DrawTypeEnum.Ellipse:
                            CanvasArrowHelper.DrawEllipse(this.StartPoint, position, DrawColor, DrawWidth * pr, CurrentCanvas);
                            break;
                        case DrawTypeEnum.Arrow:
                        case DrawTypeEnum.VirtualLine:
                        case DrawTypeEnum.TwoDirectionArrow:
                        case DrawTypeEnum.SolidRect:
                        case DrawTypeEnum.SolidTriangle:
                        case DrawTypeEnum.SolidEllipse:
                            {
                                this.DrawStroke(position);
                            }
                            break;
                        case DrawTypeEnum.Pencil:
                            {
                                // Each move point is appended through a one-point collection, so
                                // the existing stroke grows in place.
                                var list = this.tipStroke.StylusPoints;
                                var list2 = new StylusPointCollection();
                                list2.Add(new StylusPoint() { X = position.X, Y = position.Y });
                                list.Add(list2);
                            }
                            break;
                        case DrawTypeEnum.DisppearPen:
                            strokeElemAddPoints(new System.Windows.Point[] { position });
                            break;
                        case DrawTypeEnum.HighLighterPen:
                            {
                                var list = this.opacityStroke.StylusPoints;
                                var list2 = new StylusPointCollection();
                                list2.Add(new StylusPoint() { X = position.X, Y = position.Y });
                                list.Add(list2);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Builds the path of an eraser cursor named after the width; 60.0 formats as 60, giving
        /// eraser_60.cur.
        /// </summary>
        private static System.Windows.Input.Cursor CreateEraserCursor(double era)
        {
            return CursorHelper.CreateCursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\" + $"eraser_{era}.cur", 0, 0);
        }
        /// <summary>
        /// Loads pen.cur from the CursorImages folder under the application base directory.
        /// </summary>
        private static System.Windows.Input.Cursor CreateCursor()
        {
            return CursorHelper.CreateCursor(AppDomain.CurrentDomain.BaseDirectory + @"CursorImages\pen.cur", 0, 0);
        }
        /// <summary>
        /// Prepares the inner canvas's default attributes for a shape and counts the shape at press
        /// time; the shape stroke itself comes from ReDraw on release. With DrawWidth 4 and pr 0.5
        /// the width is 2, and a DrawWidth of 0 keeps the previous width.
        /// </summary>
        private void InitShape()
        {
            this.CurrentCanvas.DefaultDrawingAttributes.Color = this.DrawColor.Color;
            if (this.DrawWidth != 0)
            {
                this.CurrentCanvas.DefaultDrawingAttributes.Width = this.DrawWidth * pr;
                this.CurrentCanvas.DefaultDrawingAttributes.Height = this.DrawWidth * pr;
            }
            this.DrawCount = this.DrawCount + 1;
        }
        /// <summary>
        /// Starts an arrow, dashed line or solid shape as a PathStrokeK from the press point. Each
        /// tool passes its own integer and the unscaled DrawWidth, and tags the stroke with its
        /// tool name under a fresh Guid. SetSelect and CurrentCanvas_StrokeErasing read that name
        /// back as the first property. Only these six tools call this method; any other DrawType
        /// would leave strokeK unchanged.
        /// </summary>
        private void InitDrawLine(System.Windows.Point pi)
        {
            this.CurrentCanvas.DefaultDrawingAttributes.Color = this.DrawColor.Color;
            if (this.DrawWidth != 0)
            {
                this.CurrentCanvas.DefaultDrawingAttributes.Width = this.DrawWidth * pr;
                this.CurrentCanvas.DefaultDrawingAttributes.Height = this.DrawWidth * pr;
            }
            StylusPointCollection list = new StylusPointCollection();
            StylusPoint sp = new StylusPoint { X = pi.X, Y = pi.Y };
            list.Add(sp);
            var g = Guid.NewGuid();
            switch (this.DrawType)
            {
                case DrawTypeEnum.VirtualLine:
                    this.strokeK = new PathStrokeK(list, this.DrawColor.Color, 3, this.DrawWidth);
                    this.strokeK.AddPropertyData(g, "VirtualLine");
                    break;
                case DrawTypeEnum.Arrow:
                    this.strokeK = new PathStrokeK(list, this.DrawColor.Color, 1, this.DrawWidth);
                    this.strokeK.AddPropertyData(g, "Arrow");
                    break;
                case DrawTypeEnum.TwoDirectionArrow:
                    this.strokeK = new PathStrokeK(list, this.DrawColor.Color, 2, this.DrawWidth);
                    this.strokeK.AddPropertyData(g, "TwoDirectionArrow");
                    break;
                case DrawTypeEnum.SolidRect:
                    this.strokeK = new PathStrokeK(list, this.DrawColor.Color, 4, this.DrawWidth);
                    this.strokeK.AddPropertyData(g, "SolidRect");
                    break;
                case DrawTypeEnum.SolidTriangle:
                    this.strokeK = new PathStrokeK(list, this.DrawColor.Color, 5, this.DrawWidth);
                    this.strokeK.AddPropertyData(g, "SolidTriangle");
                    break;
                case DrawTypeEnum.SolidEllipse:
                    this.strokeK = new PathStrokeK(list, this.DrawColor.Color, 6, this.DrawWidth);
                    this.strokeK.AddPropertyData(g, "SolidEllipse");
                    break;
            }
            this.Strokes.Add(this.strokeK);
            this.DrawCount++;
        }
        /// <summary>
        /// Starts a pencil stroke three times DrawWidth wide, so width 2 draws 6. When DrawWidth is
        /// 0 no stroke is made and DrawCount stays the same.
        /// </summary>
        private void InitPen(System.Windows.Point point)
        {
            System.Windows.Ink.DrawingAttributes drawingAttributes = new DrawingAttributes();
            drawingAttributes.Color = this.DrawColor.Color;
            if (this.DrawWidth != 0)
            {
                drawingAttributes.Width = this.DrawWidth * 3;
                drawingAttributes.Height = this.DrawWidth * 3;
                StylusPointCollection sysc = new StylusPointCollection();
                sysc.Add(new StylusPoint() { X = point.X, Y = point.Y });
                this.tipStroke = new Stroke(sysc, drawingAttributes);
                this.Strokes.Add(this.tipStroke);
                this.DrawCount++;
            }
        }
        /// <summary>
        /// Matches TextBox by exact type, so subclasses are skipped, unlike in SetTextBoxFocusable.
        /// </summary>
        private static void EnableTextBox(CustomInkCanvas inkCanvas, bool isEnable)
        {
            if (inkCanvas.Children != null && inkCanvas.Children.Count > 0)
            {
                foreach (var child in inkCanvas.Children)
                {
                    if (child.GetType() == typeof(TextBox))
                    {
                        var tb = child as TextBox;
                        if (isEnable)
                        {
                            tb.BorderThickness = new Thickness(1);
                            tb.BorderBrush = System.Windows.Media.Brushes.Transparent;
                        }
                        else
                        {
                            tb.BorderThickness = new Thickness(0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates a text box at StartPoint, styled from the current colour and font properties,
        /// with font size DrawWidth times pr (20 at pr 0.5 gives 10). The box is counter-rotated by
        /// Rotate and focused so typing goes into it. It is counted while InputText is active, so
        /// DrawCountChanged records it as an element.
        /// </summary>
        private void InitContentInput()
        {
            TextBox textBox = new TextBox();
            textBox.LostFocus += new RoutedEventHandler(this.textBox_LostFocus);
            textBox.TextChanged += new TextChangedEventHandler(this.textBox_TextChanged);
            textBox.Foreground = this.DrawColor;
            textBox.FontSize = this.DrawWidth * pr;
            textBox.FontFamily = this.CurFontFamily;
            textBox.AcceptsReturn = true;
            textBox.TextWrapping = TextWrapping.Wrap;
            textBox.CaretBrush = System.Windows.Media.Brushes.LightBlue;
            if (this.IsFontBold)
            {
                textBox.FontWeight = FontWeights.Bold;
            }
            else
            {
                textBox.FontWeight = FontWeights.Normal;
            }
            if (this.IsFontItalics)
            {
                textBox.FontStyle = FontStyles.Italic;
            }
            else
            {
                textBox.FontStyle = FontStyles.Normal;
            }
            if (this.IsFontUnderLine)
            {
                textBox.TextDecorations = TextDecorations.Underline;
            }
            else
            {
                textBox.TextDecorations = null;
            }
            textBox.Background = System.Windows.Media.Brushes.Transparent;
            // The minimum height is the font size plus 20, so a box with font size 10 starts at
            // least 30 high.
            textBox.MinWidth = 100 * pr;
            textBox.MinHeight = (this.DrawWidth * pr) + 20;
            // The maximum size keeps the box within the canvas from StartPoint: a press at x 700
            // on an 800-wide canvas allows at most 100 in width.
            textBox.MaxWidth = this.CurrentCanvas.ActualWidth - this.StartPoint.X;
            textBox.MaxHeight = this.CurrentCanvas.ActualHeight - this.StartPoint.Y;
            InkCanvas.SetLeft(textBox, this.StartPoint.X);
            InkCanvas.SetTop(textBox, this.StartPoint.Y);
            if (this.Rotate != 0)
            {
                textBox.RenderTransform = new RotateTransform(-this.Rotate);
            }
            this.CurrentCanvas.Children.Add(textBox);
            textBox.Focus();
            this.DrawCount++;
        }

        /// <summary>
        /// 当键入输入框发生变化时
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only boxes that textBox_LostFocus has already given a stroke are synced; before the
            // box first loses focus its Tag is empty.
            var tb = sender as TextBox;
            if (tb.Tag is Stroke)
            {
                UpdateTbTag(tb);
            }
        }
        /// <summary>
        /// Rewrites the box's Tag stroke as the rectangle at the box's canvas position with its
        /// current actual size: point 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left and 4
        /// top-left again. Each point is replaced only after a comparison against the box's bounds.
        /// </summary>
        private void UpdateTbTag(TextBox tb)
        {
            var left = InkCanvas.GetLeft(tb);
            var top = InkCanvas.GetTop(tb);
            var w = tb.ActualWidth;
            var h = tb.ActualHeight;
            var stroke = tb.Tag as Stroke;
            if (stroke.StylusPoints[0].X != left || stroke.StylusPoints[0].Y != top)
            {
                stroke.StylusPoints[0] =
                    new StylusPoint()
                    {
                        X = left,
                        Y = top,
                        PressureFactor = stroke.StylusPoints.First().PressureFactor
                    };
            }
            if (stroke.StylusPoints[1].X != left || stroke.StylusPoints[1].Y != top + h)
            {
                stroke.StylusPoints[1] =
                new StylusPoint()
                {
                    X = left + w,
                    Y = top,
                    PressureFactor = stroke.StylusPoints[1].PressureFactor
                };
            }
            if (stroke.StylusPoints[2].X != left + w || stroke.StylusPoints[2].Y != top)
            {
                stroke.StylusPoints[2] =
                    new StylusPoint()
                    {
                        X = left + w,
                        Y = top + h,
                        PressureFactor = stroke.StylusPoints[2].PressureFactor
                    };
            }
            if (stroke.StylusPoints[3].X != left + w || stroke.StylusPoints[3].Y != top + h)
            {
                stroke.StylusPoints[3] =
                    new StylusPoint()
                    {
                        X = left,
                        Y = top + h,
                        PressureFactor = stroke.StylusPoints[3].PressureFactor
                    };
            }
            if (stroke.StylusPoints[4].X != left || stroke.StylusPoints[4].Y != top)
            {
                stroke.StylusPoints[4] =
                    new StylusPoint()
                    {
                        X = left,
                        Y = top,
                        PressureFactor = stroke.StylusPoints[4].PressureFactor
                    };
            }
        }
        /// <summary>
        /// 当键入输入框失去焦点时
        /// </summary>
        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box is dropped with its stroke when the canvas's last child is a text box.
            // When some other child is last, the empty box falls through and is kept like a filled
            // one.
            TextBox textBox = sender as TextBox;
            if (string.IsNullOrEmpty(textBox.Text))
            {
                if (this.CurrentCanvas.Children == null || this.CurrentCanvas.Children.Count == 0)
                {
                    return;
                }
                // An empty box is removed only when the last child is a text box.
                if (this.CurrentCanvas.Children[this.CurrentCanvas.Children.Count - 1].GetType() == typeof(TextBox))
                {
                    var deleteStroke = textBox.Tag as Stroke;
                    if (deleteStroke != null)
                    {
                        this.CurrentCanvas.Strokes.Remove(deleteStroke);
                    }
                    {
                        // This removes the box that lost focus by reference.
                        this.CurrentCanvas.Children.Remove(textBox);
                    }
                    return;
                }
            }
            // A box gets its stroke only once; later focus losses stop here.
            if (textBox.Tag != null)
            {
                return;
            }
            // Builds the transparent outline from the box's position and actual size, in the same
            // five-point order as GetPoints.
            Stroke stroke = new Stroke(new StylusPointCollection(
            new List<System.Windows.Point>()
            {
                    new System.Windows.Point(){ X = InkCanvas.GetLeft(textBox),Y=InkCanvas.GetTop(textBox)},
                    new System.Windows.Point(){ X = InkCanvas.GetLeft(textBox) + textBox.ActualWidth,Y=InkCanvas.GetTop(textBox)},
                    new System.Windows.Point(){ X = InkCanvas.GetLeft(textBox) + textBox.ActualWidth,Y=InkCanvas.GetTop(textBox) + textBox.ActualHeight},
                    new System.Windows.Point(){ X = InkCanvas.GetLeft(textBox),Y=InkCanvas.GetTop(textBox) + textBox.ActualHeight},
                    new System.Windows.Point(){ X = InkCanvas.GetLeft(textBox),Y=InkCanvas.GetTop(textBox)}
            }));
            stroke.DrawingAttributes = new DrawingAttributes()
            {
                Color = System.Windows.Media.Brushes.Transparent.Color,
                Width = 1,
                Height = 1,
            };
            textBox.Tag = stroke;
            // The stroke joins the collection only if no stroke already starts exactly at
            // StartPoint. Otherwise the box keeps the stroke in Tag, but the stroke is not in
            // Strokes.
            if (!this.CurrentCanvas.Strokes.Any(
                o => o.StylusPoints.First().X == StartPoint.X && o.StylusPoints.First().Y == StartPoint.Y))
            {
                var g = Guid.NewGuid();
                stroke.AddPropertyData(g, VPDragStrokeEnum.TextBoxLine.ToString());
                this.CurrentCanvas.Strokes.Add(stroke);
                // The box was turned by -Rotate about its own top-left corner, which
                // InitContentInput placed at StartPoint, so the stroke is turned the same way
                // about that point.
                if (this.Rotate != 0)
                {
                    var matrix = new Matrix();
                    matrix.RotateAt(-this.Rotate, StartPoint.X, StartPoint.Y);
                    stroke.Transform(matrix, false);
                }
            }
            textBox.BorderBrush = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// 绘画Stroke
        /// </summary>
        private void DrawStroke(System.Windows.Point endPoint)
        {
            // Hands the move point to strokeK, the stroke that InitDrawLine created.
            this.strokeK.AddPoints(new StylusPoint() { X = endPoint.X, Y = endPoint.Y });
        }
        /// <summary>
        /// 删除特殊Control
        /// </summary>
        private static void DeleteUIElement(System.Windows.Controls.InkCanvas inkCanvas, List<VPCallBackEnum> list)
        {
            // Undo step: when the newest entry is DrawWithLine the last stroke is removed,
            // otherwise the last child. Removal by position expects the newest item to sit last in
            // its collection. The entry is popped afterwards, and an empty list is left as it is.
            if (list.LastOrDefault() == VPCallBackEnum.DrawWithLine)
            {
                if (inkCanvas.Strokes.Count() > 0)
                {
                    inkCanvas.Strokes.RemoveAt(inkCanvas.Strokes.Count - 1);
                }
            }
            else if (inkCanvas.Children.Count > 0)
            {
                inkCanvas.Children.RemoveAt(inkCanvas.Children.Count - 1);
            }
            if (list.Count > 0)
            {
                list.RemoveAt(list.Count - 1);
            }
        }
        /// <summary>
        /// 清除Canvas内容
        /// </summary>
        private static void ClearUIElements(CustomInkCanvas inkCanvas)
        {
            // Clears only when the parent is a FrameworkElement that is Visible; a canvas whose
            // parent is hidden keeps its content.
            var father = inkCanvas.Parent as FrameworkElement;
            if (father != null && inkCanvas != null && father.Visibility == Visibility.Visible)
            {
                if (inkCanvas.Children != null && inkCanvas.Children.Count > 0)
				{
                    inkCanvas.Children.Clear();
                }
                if (inkCanvas.Strokes != null && inkCanvas.Strokes.Count > 0)
				{
                    inkCanvas.Strokes.Clear();
                }
                inkCanvas.HideLasso();
            }
        }
        private void CurrentCanvas_StrokeErased(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 当添加Stroke行为发生时
        /// </summary>
        private void CurrentCanvas_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
		{
            // Counts ink that InkCanvas collects itself, which happens only in an ink editing
            // mode. The tools above set None and count in their own handlers.
            this.DrawCount++;
		}
        /// <summary>
        /// 当橡皮擦工具擦除时
        /// </summary>
        private void CurrentCanvas_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            // Runs before a stroke is erased. A TextBox or ImageGrid child whose Tag is that
            // stroke is removed together with the stroke, first match only. Strokes tagged with
            // one of the six PathStrokeK tool names are removed whole. Any selection adorner is
            // hidden first.
            this.HideLasso();
            Stroke stroke = e.Stroke;
            var data = stroke.StylusPoints;
            for (int i = 0; i < this.CurrentCanvas.Children.Count; i++)
            {
                if ((this.CurrentCanvas.Children[i] is TextBox)
                    || (this.CurrentCanvas.Children[i] is ImageGrid)
                    )
                {
                    var tBS = (this.CurrentCanvas.Children[i] as FrameworkElement).Tag as Stroke;
                    if (stroke.Equals(tBS))
                    {
                        this.CurrentCanvas.Children.RemoveAt(i);
                        this.CurrentCanvas.Strokes.Remove(stroke);

                        break;
                    }
                }
            }
            // Only the first property id is checked; for PathStrokeK tools it holds the tool name
            // that InitDrawLine attached.
            if (stroke.GetPropertyDataIds() != null && ( stroke.GetPropertyDataIds().Count()>0))
            {
                if ((stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "TwoDirectionArrow")
                    || (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "Arrow")
                    || (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "VirtualLine")
                    || (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "SolidRect")
                    || (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "SolidTriangle")
                    || (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "SolidEllipse"))
                {
                    this.CurrentCanvas.Strokes.Remove(stroke);
                }
            }
        }
        /// <summary>
        /// Sets point erasing, the custom cursor flag and an elliptic eraser whose size is value
        /// divided by the screen DPI ratio. The ratio comes from the main window's horizontal DPI,
        /// so at 144 DPI it is 1.5 and 90 gives a 60 by 60 eraser. Sizes 60 to 80 share
        /// eraser_60.cur, 90 to 110 share eraser_90.cur, and 120 uses eraser_120.cur.
        /// </summary>
        private static void ChangeEraserSize(double value, System.Windows.Controls.InkCanvas IC)
        {
            System.Drawing.Graphics screenGraphic = System.Drawing.Graphics.FromHwnd(new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle);
            var dpiRatio = screenGraphic.DpiX / 96;
            // Only the seven listed sizes change the shape and cursor. Any other positive value,
            // such as 75, sets the mode and flag but keeps the old shape and cursor. Values of 0
            // or less change nothing.
            if (value > 0)
            {
                if(IC.EditingMode != System.Windows.Controls.InkCanvasEditingMode.EraseByPoint)
				{
                    IC.EditingMode = System.Windows.Controls.InkCanvasEditingMode.EraseByPoint;
                }
                if (!IC.UseCustomCursor)
                {
                    IC.UseCustomCursor = true;
                }
                if (value == 60.0)
                {
                    IC.EraserShape = new EllipseStylusShape(value / dpiRatio, value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_60.cur");
                    return;
                }
                if (value == 70.0)
                {
                    IC.EraserShape = new EllipseStylusShape(1.0 * value / dpiRatio, 1.0 * value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_60.cur");
                    return;
                }
                if (value == 80.0)
                {
                    IC.EraserShape = new EllipseStylusShape(1.0 * value / dpiRatio, 1.0 * value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_60.cur");
                    return;
                }
                if (value == 90.0)
                {
                    IC.EraserShape = new EllipseStylusShape(value / dpiRatio, value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_90.cur");
                    return;
                }
                if (value == 100.0)
                {
                    IC.EraserShape = new EllipseStylusShape(1.0 * value / dpiRatio, 1.0 * value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_90.cur");
                    return;
                }
                if (value == 110.0)
                {
                    IC.EraserShape = new EllipseStylusShape(1.0 * value / dpiRatio, 1.0 * value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_90.cur");
                    return;
                }
                if (value == 120.0)
                {
                    IC.EraserShape = new EllipseStylusShape(value / dpiRatio, value / dpiRatio);
                    IC.Cursor = new System.Windows.Input.Cursor(AppDomain.CurrentDomain.BaseDirectory + @"Cursors\\" + "eraser_120.cur");
                    return;
                }
            }
        }
        /// <summary>
        /// Turns the finished lasso path into a selection. It tries, in order, strokes the path
        /// touches with a 10 by 10 brush, then strokes lying wholly inside the path's bounds, then
        /// the element under point, and selects only the first hit. The lasso stroke is removed
        /// first so it cannot hit itself.
        /// </summary>
        private void SelectElmentAndStroke(System.Windows.Point point)
		{
            List<System.Windows.Point> points = new List<System.Windows.Point>();
            if (this.selectlassoStroke == null)
            {
                return;
            }
            foreach (var p in selectlassoStroke.StylusPoints)
            {
                points.Add(new System.Windows.Point(p.X, p.Y));
            }
            if (this.Strokes.Contains(this.selectlassoStroke))
            {
                this.Strokes.Remove(this.selectlassoStroke);
            }
            var strokes = this.Strokes.HitTest(points, new EllipseStylusShape(10, 10));
            if (strokes != null && strokes.Count > 0)
            {
                this.Select(new StrokeCollection() { strokes.FirstOrDefault() });
                SetSelect();
                return;
            }
            var stroPoints = new StylusPointCollection();
            foreach (System.Windows.Point p in points)
            {
                stroPoints.Add(new StylusPoint() { X = p.X, Y = p.Y });
            }
            // A one-unit stroke along the lasso path, used only for its bounds.
            Stroke s = new Stroke(stroPoints, this.drawAttr);
            // 100 means every point of a stroke must fall within the bounds.
            strokes = this.Strokes.HitTest(s.GetBounds(), 100);
            if (strokes != null && strokes.Count > 0)
            {
                this.Select(new StrokeCollection() { strokes.FirstOrDefault() });
                SetSelect();
                return;
            }
            // When no stroke is found, the element under the point decides. The canvas itself
            // means nothing was hit; an image is traced to its ImageGrid parent so the grid's Tag
            // stroke is used.
            var element = this.InputHitTest(point);
            if (element != null)
            {
                if (element is CustomInkCanvas)
                {
                    return;
                }
                FrameworkElement ele = element as FrameworkElement;
                if (ele != null)
                {
                    if (ele is TextBox)
                    {
                        this.DragStrokeType = VPDragStrokeEnum.TextBoxLine;
                    }
                    else if((ele is ImageGrid) || (ele is System.Windows.Controls.Image))
                    {
                        if ((ele is CustomControls.CustomImage) || (ele is System.Windows.Controls.Image))
                        {
                            ele = ele.Parent as ImageGrid;
                        }
                        this.DragStrokeType = VPDragStrokeEnum.PictureLine;
                    }
                    else
                    {
                        // Any other element keeps the previous DragStrokeType, and editing is
                        // turned off.
                        this.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                    }
                    var stroke = ele.Tag as Stroke;
                    if (stroke != null)
                    {
                        this.SetCustomAdorner(stroke.GetBounds(), new StrokeCollection() { stroke }, ele);
                    }
                }
            }
        }

        /// <summary>
        /// Ends a mouse drawing. It restores Normal dispatcher priority, clears IsStartDraw and
        /// finishes the tool: Select runs the lasso selection only while the adorner is idle, shape
        /// tools turn their preview into a stroke, and the fading pen starts fading. Mouse capture
        /// on this control is released in every case.
        /// </summary>
        private void CurrentCanvas_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DeviceListOps.Instance.SetDispatcherProperty(System.Windows.Threading.DispatcherPriority.Normal);
            System.Windows.Point endPoint = e.GetPosition(this.CurrentCanvas);
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Released)
            {
                this.IsStartDraw = false;
                if (DrawType == DrawTypeEnum.Select && lasso.State == LassoAdornerState.None)
                {
                    SelectElmentAndStroke(endPoint);
                }
                else if ((DrawType == DrawTypeEnum.Rectangle)
                    || (DrawType == DrawTypeEnum.Triangle)
                    || (DrawType == DrawTypeEnum.StraightLine)
                    || (DrawType == DrawTypeEnum.Ellipse))
                {
                    ReDraw(endPoint);
                }
                else if (DrawType == DrawTypeEnum.DisppearPen)
                {
                    if (m_strokeElem != null)
                    {
                        m_strokeElem.StartDisppear();
                    }
                }
            }
            this.ReleaseMouseCapture();
        }
        /// <summary>
        /// Converts the shape preview between StartPoint and EndPoint into a stroke on the inner
        /// canvas through CanvasArrowHelper; other tools match no case. For mouse input it also
        /// releases the inner canvas's capture, which shape tools took on press. Touch callers pass
        /// false and release touch capture themselves.
        /// </summary>
        private void ReDraw(System.Windows.Point EndPoint,bool isMouse = true)
		{
            try
            {
                switch (this.DrawType)
                {
                    case DrawTypeEnum.Rectangle:
                        CanvasArrowHelper.RectToStroke(EndPoint, this.StartPoint, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.Triangle:
                        CanvasArrowHelper.TriangleToStroke(EndPoint, this.StartPoint, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.StraightLine:
                        CanvasArrowHelper.LineToStroke(EndPoint, this.StartPoint, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.Ellipse:
                        CanvasArrowHelper.EllipseToStroke(EndPoint, this.StartPoint, this.CurrentCanvas);
                        break;
				}
                if (isMouse)
				{
                    this.CurrentCanvas.ReleaseMouseCapture();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private void CurrentCanvas_SelectionMoved(object sender, EventArgs e)
        {
        }
        private void CurrentCanvas_SelectionResized(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Touch form of InkCanvas_MouseDown. It runs the same tool setup and DrawCount steps but
        /// captures the touch device instead of the mouse, and it has no left-button check and does
        /// not set IsStartDraw.
        /// </summary>
        private void CurrentCanvas_TouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            try
            {
                SoltaRix.ViewModels.VideoManager.DeviceListOps.Instance.SetDispatcherProperty(System.Windows.Threading.DispatcherPriority.Background);
                this.StartPoint = e.GetTouchPoint(this.CurrentCanvas).Position;
                switch (this.DrawType)
                {
                    case DrawTypeEnum.Rectangle:
                    case DrawTypeEnum.StraightLine:
                    case DrawTypeEnum.Triangle:
                    case DrawTypeEnum.Ellipse:
                        this.CurrentCanvas.CaptureTouch(e.TouchDevice);
                        this.InitShape();
                        break;
                    case DrawTypeEnum.Arrow:
                    case DrawTypeEnum.VirtualLine:
                    case DrawTypeEnum.TwoDirectionArrow:
                    case DrawTypeEnum.SolidRect:
                    case DrawTypeEnum.SolidTriangle:
                    case DrawTypeEnum.SolidEllipse:
                        this.InitDrawLine(this.StartPoint);
                        break;
                    case DrawTypeEnum.Pencil:
                        this.InitPen(this.StartPoint);
                        this.CaptureTouch(e.TouchDevice);
                        break;
                    case DrawTypeEnum.HighLighterPen:
                        strokeElemStartCreate(this.StartPoint, false, 0);
                        this.CaptureTouch(e.TouchDevice);
                        this.DrawCount++;
                        break;
                    case DrawTypeEnum.DisppearPen:
                        strokeElemStartCreate(this.StartPoint, true, this.DisappearTime);
                        this.CaptureTouch(e.TouchDevice);
                        break;
                    case DrawTypeEnum.InputText:
                        this.InitContentInput();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        /// <summary>
        /// Touch form of InkCanvas_MouseMove; it runs on every touch move with no IsStartDraw
        /// check. Errors are logged by stack trace only.
        /// </summary>
        private void CurrentCanvas_TouchMove(object sender, System.Windows.Input.TouchEventArgs e)
        {
            try
            {
                System.Windows.Point point = e.GetTouchPoint(this.CurrentCanvas).Position;
                System.Windows.Point startPoint = this.StartPoint;
                switch (this.DrawType)
                {
                    case DrawTypeEnum.Rectangle:
                        CanvasArrowHelper.DrawRectRectangle(this.StartPoint, point, this.DrawColor, this.DrawWidth * pr, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.Triangle:
                        CanvasArrowHelper.DrawTriangle(this.StartPoint, point, this.DrawColor, this.DrawWidth * pr, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.StraightLine:
                        CanvasArrowHelper.DrawLine(this.StartPoint, point, this.DrawColor, this.DrawWidth * pr, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.Ellipse:
                        CanvasArrowHelper.DrawEllipse(this.StartPoint, point, this.DrawColor, this.DrawWidth * pr, this.CurrentCanvas);
                        break;
                    case DrawTypeEnum.Arrow:
                    case DrawTypeEnum.VirtualLine:
                    case DrawTypeEnum.TwoDirectionArrow:
                    case DrawTypeEnum.SolidRect:
                    case DrawTypeEnum.SolidTriangle:
                    case DrawTypeEnum.SolidEllipse:
                        {
                            this.DrawStroke(point);
                        }
                        break;
                    case DrawTypeEnum.Pencil:
                        {
                            var list = this.tipStroke.StylusPoints;
                            var list2 = new StylusPointCollection();
                            list2.Add(new StylusPoint() { X = point.X, Y = point.Y });
                            list.Add(list2);
                        }
                        break;
                    case DrawTypeEnum.DisppearPen:
                        strokeElemAddPoints(new System.Windows.Point[] { point });
                        break;
                    case DrawTypeEnum.HighLighterPen:
                        {
                            var list = this.opacityStroke.StylusPoints;
                            var list2 = new StylusPointCollection();
                            list2.Add(new StylusPoint() { X = point.X, Y = point.Y });
                            list.Add(list2);
                        }
                        break;
                }
            }
            catch(Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }
        }
        /// <summary>
        /// Ends a touch drawing. It restores Normal priority, then runs the lasso selection, starts
        /// the fading pen, or lets ReDraw finish a shape. For other tools ReDraw matches no case,
        /// so only the touch capture release below takes effect.
        /// </summary>
        private void CurrentCanvas_TouchUp(object sender, System.Windows.Input.TouchEventArgs e)
        {
            DeviceListOps.Instance.SetDispatcherProperty(System.Windows.Threading.DispatcherPriority.Normal);
            System.Windows.Point point = e.GetTouchPoint(this.CurrentCanvas).Position;
            if(DrawType == DrawTypeEnum.Select && lasso.State == LassoAdornerState.None)
			{
                SelectElmentAndStroke(point);
			}
            else if (DrawType == DrawTypeEnum.DisppearPen)
			{
                m_strokeElem.StartDisppear();
			}
            else
			{
                ReDraw(point,false);
			}

            CurrentCanvas.ReleaseTouchCapture(e.TouchDevice);
        }

        /// <summary>
        /// Reduces the inner canvas's selection to one item and shows the adorner for it. Selected
        /// elements take precedence over strokes: a TextBox counts as TextBoxLine and any other
        /// element as PictureLine. For a stroke, the string under its first property id sets
        /// DragStrokeType, and a stroke without properties or with an unlisted string counts as
        /// LineStdio.
        /// </summary>
        private void SetSelect()
        {
            if (this.CurrentCanvas.GetSelectedElements() != null
                    && this.CurrentCanvas.GetSelectedElements().Count > 0)
            {
                FrameworkElement element = this.CurrentCanvas.GetSelectedElements().FirstOrDefault() as FrameworkElement;
                if (this.CurrentCanvas.GetSelectedElements() != null && this.CurrentCanvas.GetSelectedStrokes() != null)
                {
                    // Selecting just the first element drops any other selected elements and
                    // strokes.
                    this.CurrentCanvas.Select(new List<UIElement>() { element });
                }
                if (this.CurrentCanvas.GetSelectedElements().Count > 1)
                {
                    this.CurrentCanvas.Select(new List<UIElement>() { element });
                }
                if (element is TextBox)
                {
                    this.DragStrokeType = VPDragStrokeEnum.TextBoxLine;
                }
                else
                {
                    this.DragStrokeType = VPDragStrokeEnum.PictureLine;
                }
                var stroke = element.Tag as Stroke;
                if (stroke != null)
                {
                    this.SetCustomAdorner(stroke.GetBounds(), new StrokeCollection() { stroke }, element);
                }
            }
            else if (this.CurrentCanvas.GetSelectedStrokes() != null
                     && this.CurrentCanvas.GetSelectedStrokes().Count > 0)
            {
                // Only the first selected stroke is kept.
                Stroke stroke = this.CurrentCanvas.GetSelectedStrokes().FirstOrDefault();
                if (this.CurrentCanvas.GetSelectedElements() != null && this.CurrentCanvas.GetSelectedStrokes() != null)
                {
                    this.CurrentCanvas.Select(new StrokeCollection() { stroke });
                }
                if (this.CurrentCanvas.GetSelectedStrokes().Count > 1)
                {
                    this.CurrentCanvas.Select(new StrokeCollection() { stroke });
                }
                if ((stroke.GetPropertyDataIds() != null) && (stroke.GetPropertyDataIds().Count() > 0))
                {
                    if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "Line")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.Line;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "VirtualLine")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.VirtualLine;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "TwoDirectionArrow")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.TwoDirectionArrow;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "Rect")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.Rect;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "SolidRect")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.SolidRect;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "SolidTriangle")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.SolidTriangle;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "Triangle")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.Triangle;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "SolidEllipse")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.SolidEllipse;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == "Arrow")
                    {
                        this.DragStrokeType = VPDragStrokeEnum.Arrow;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == VPDragStrokeEnum.TextBoxLine.ToString())
                    {
                        this.DragStrokeType = VPDragStrokeEnum.TextBoxLine;
                    }
                    else if (stroke.GetPropertyData(stroke.GetPropertyDataIds().FirstOrDefault()).ToString() == VPDragStrokeEnum.PictureLine.ToString())
                    {
                        this.DragStrokeType = VPDragStrokeEnum.PictureLine;
                    }
                    else
                    {
                        this.DragStrokeType = VPDragStrokeEnum.LineStdio;
                    }
                }
                else
                {
                    this.DragStrokeType = VPDragStrokeEnum.LineStdio;
                }
                // The adorner also receives the child whose Tag is this stroke, or null when no
                // child is paired with it.
                this.SetCustomAdorner(stroke.GetBounds(), this.CurrentCanvas.GetSelectedStrokes(), GetSelectElement(stroke));
            }
        }

        private void CurrentCanvas_SelectionChanged(object sender, EventArgs e)
        {
            SetSelect();            
        }
        /// <summary>
        /// Attaches the adorner if needed, shows it around rect for these strokes and the element,
        /// and turns InkCanvas editing off.
        /// </summary>
        private void SetCustomAdorner(System.Windows.Rect rect, StrokeCollection strokes, FrameworkElement el)
        {
            this.AddLasso();
            this.lasso.Show(rect, strokes, el);
            this.lassoStroke = null;
            this.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
        }
        /// <summary>
        /// Loaded can fire more than once. The null test means the adorner is created, and its
        /// crop, state, copy and delete events are wired, only the first time.
        /// </summary>
        private void CurrentCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.lasso == null)
            {
                this.lasso = new LassoAdorner(this.CurrentCanvas);
                this.lasso.AdonerStateChangedEvent += new EventHandler<AdonerStateChangedEventArgs>(this.AdonerStateChanged);
                this.lasso.AdonerCropEvent += new EventHandler<ImageCropEventArgs>(this.AdonerCrop);
                this.lasso.CancelCropEvent += new EventHandler<CancelAdonerCropEventArgs>(this.CancelCrop);
                this.lasso.CopyElementEvent += CopyElement;
                this.lasso.DeleteElementEvent += DeleteElement;
            }
        }

        /// <summary>
        /// Deletes the adorner's target. An ImageGrid child has its image disposed and is removed,
        /// then the element's Tag stroke is removed and the adorner hidden. DrawCount and
        /// callBackList are left unchanged.
        /// </summary>
        private void DeleteElement(object sender, AdonerDeleteElementEventArgs e)
		{
            if (e.element != null)
			{
                FrameworkElement curElement = e.element as FrameworkElement;
                Stroke curStroke = curElement.Tag as Stroke;
                if (curElement is ImageGrid)
				{
                    var grid = curElement as ImageGrid;
                    if (this.Children.Contains(grid))
                    {
                        (grid.Children[0] as CustomControls.CustomImage)?.Dispose();
                        this.Children.Remove(grid);
                    }
                }
                if (this.Strokes.Contains(curStroke))
                {
                    this.Strokes.Remove(curStroke);
                }
                this.lasso.Hide();
            }
		}
        /// <summary>
        /// Only raises DrawCount by one; no copy is made in this handler.
        /// </summary>
        private void CopyElement(object sender, EventArgs e)
        {
            this.DrawCount++;
        }
        /// <summary>
        /// Hides every ImageCroper inside the target grid.
        /// </summary>
        private void CancelCrop(object sender, CancelAdonerCropEventArgs e)
        {
            if (e.TargetElement is ImageGrid)
            {
                ImageGrid grid = e.TargetElement as ImageGrid;
                if (grid == null)
                {
                    return;
                }
                foreach (var child in grid.Children)
                {
                    if (child is ImageCroper)
                    {
                        (child as ImageCroper).Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the target picture with its cropped part. The croper's rectangle is converted
        /// to pixels with DpiX / 96, and its width is rounded down to a multiple of 8: at 144 DPI a
        /// width of 101 becomes 151.5, is truncated to 151, then becomes 144. The old grid and
        /// stroke are removed. A new grid at the old transform offset keeps the uncropped source in
        /// OrignalSource and the old angle, and is then selected.
        /// </summary>
        private void AdonerCrop(object sender, ImageCropEventArgs e)
        {
            if (e.TargetElement is ImageGrid)
            {
                ImageGrid grid = e.TargetElement as ImageGrid;
                if (grid == null)
                {
                    return;
                }
                ImageCroper croper = null;
                // If the grid holds several crop controls, the last one found is used.
                foreach (var child in grid.Children)
                {
                    if (child is ImageCroper)
                    {
                        croper = child as ImageCroper;
                    }
                }
                if (croper == null)
                {
                    return;
                }
                var cutRect = croper.GetCropRect();
                if (cutRect.Width <= 0 || cutRect.Height <= 0)
                {
                    return;
                }
                CustomControls.CustomImage img = (grid.Children[0] as CustomControls.CustomImage);
                if (img == null)
                {
                    return;
                }
                var cloneSource = (System.Windows.Media.Imaging.BitmapSource)img.Source.Clone();
                var ratio = cloneSource.DpiX / 96;
				cutRect.X = (int)(ratio * cutRect.X);
				cutRect.Y = (int)(ratio * cutRect.Y);
				cutRect.Width = (int)(ratio * cutRect.Width) / 8 * 8;
				cutRect.Height = (int)(ratio * cutRect.Height);
				double w = 0;
                double h = 0;
				if (cutRect.Width <= 0 || cutRect.Height <= 0)
				{ 
                    return;
				}
                var cuttedImg = BitmapHelper.CutImage(cloneSource, cutRect);
                System.Windows.Media.ImageSource source = img.Source.Clone();
                double iAngle = grid.CurAngle;
                var iMatrix = ((grid.RenderTransform as System.Windows.Media.MatrixTransform).Matrix);
                System.Windows.Point point = new System.Windows.Point(iMatrix.OffsetX, iMatrix.OffsetY);
                if (this.Children.Contains(grid))
                {
                    img.Dispose();
                    this.Children.Remove(grid);
                }
                var currentStroke = grid.Tag as Stroke;
                if (this.Strokes.Contains(currentStroke))
                {
                    this.Strokes.Remove(currentStroke);
                }

                // Caps the shown width at 400 and keeps the aspect ratio, so a 1000 by 500 crop is
                // shown at 400 by 200.
                if(cuttedImg.Width > 400)
				{
                    w = 400;
                    h = 400 * cuttedImg.Height / cuttedImg.Width;
                }
                else
				{
                    w = cuttedImg.Width;
                    h = cuttedImg.Height;
				}
                ImageGrid _iGrid = new ImageGrid();
                _iGrid.OrignalSource = source;
                // AddImage applies the angle again, so the cropped picture keeps its rotation.
                _iGrid.CurAngle = iAngle;
                AddImage(_iGrid, cuttedImg, w, h, cuttedImg.Width, cuttedImg.Height, point, iAngle);
                SetSelectElement(_iGrid);
            }
        }

		/// <summary>
		/// 当Adorner状态发生变化时
		/// </summary>
		private void AdonerStateChanged(object sender, AdonerStateChangedEventArgs e)
        {
            // Entering CropMask on a grid that was never cropped just shows its croper. A grid
            // with an OrignalSource is rebuilt from that uncropped source at the same offset and
            // angle, selected, and shown with its croper, so the new crop starts from the whole
            // picture. The rebuilt grid gets no OrignalSource, so entering CropMask on it again
            // takes the first path. Returning to None hides the croper.
            if (e.TargetElement is ImageGrid)
            {
                ImageCroper croper = null;
                ImageGrid grid = e.TargetElement as ImageGrid;
                if(grid == null)
				{
                    return;
				}
                foreach (var child in grid.Children)
                {
                    if (child is ImageCroper)
                    {
                        croper = child as ImageCroper;
                    }
                }
                switch (e.AdornerState)
                {
                    case LassoAdornerState.CropMask:
                        if (croper != null)
                        {
                            if (grid.OrignalSource == null)
                            {
                                croper.Visibility = Visibility.Visible;
                                e.callback?.Invoke();
                                return;
                            }
                            System.Windows.Media.ImageSource source = grid.OrignalSource.Clone();
                            double iAngle = grid.CurAngle;
                            var iMatrix = ((grid.RenderTransform as System.Windows.Media.MatrixTransform).Matrix);
                            System.Windows.Point point = new System.Windows.Point(iMatrix.OffsetX, iMatrix.OffsetY);
                            if (this.Children.Contains(grid))
                            {
                                (grid.Children[0] as CustomControls.CustomImage)?.Dispose();
                                this.Children.Remove(grid);
                            }
                            var currentStroke = grid.Tag as Stroke;
                            if (this.Strokes.Contains(currentStroke))
                            {
                                this.Strokes.Remove(currentStroke);
                            }
                            double w = 0;
                            double h = 0;
                            // Same 400-wide cap as in AdonerCrop; a 600 by 300 source is shown at
                            // 400 by 200.
                            if (source.Width > 400)
                            {
                                w = 400;
                                h = 400 * source.Height / source.Width;
                            }
                            else
                            {
                                w = source.Width;
                                h = source.Height;
                            }
                            ImageGrid iGrid = new ImageGrid();
                            iGrid.CurAngle = iAngle;
                            AddImage(iGrid, source, w, h, source.Width, source.Height, point, iAngle);

                            SetSelectElement(iGrid);
                            (iGrid.Children[1] as ImageCroper).Visibility = Visibility.Visible;
                            e.callback?.Invoke();
                        }
                        break;
                    case LassoAdornerState.None:
                        if (croper != null)
                        {
                            croper.Visibility = Visibility.Hidden;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds lasso to the inner canvas's adorner layer unless a LassoAdorner is already there;
        /// GetAdorners returns null when the element has none. When there is no adorner layer,
        /// nothing is added.
        /// </summary>
        private void AddLasso()
        {
            AdornerLayer lay = AdornerLayer.GetAdornerLayer(this.CurrentCanvas);
            if (lay != null)
            {
                Adorner[] lasso = lay.GetAdorners(this.CurrentCanvas);
                bool hasAdd = false;
                if (lasso == null)
                {
                    lay.Add(this.lasso);
                    return;
                }
                foreach (Adorner ador in lasso)
                {
                    if (ador is LassoAdorner)
                    {
                        hasAdd = true;
                        break;
                    }
                }
                if (!hasAdd)
                {
                    lay.Add(this.lasso);
                }
            }
        }
        //设置选择工具
        private PathStrokeK selectlassoStroke;
        /// <summary>
        /// Starts a select lasso on press while the adorner is idle. Any shown adorner is hidden,
        /// and in Select mode a gray PathStrokeK is started at the press point in this control's
        /// coordinates. Preview events tunnel, so this runs before the bubbling mouse-down
        /// handlers.
        /// </summary>
        private void CurrentCanvas_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.lasso.State == LassoAdornerState.None)
            {
                this.lasso.Hide();
                if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
                {
                    if (DrawType == DrawTypeEnum.Select)
                    {
                        this.StartPoint = e.GetPosition(this);
                        var list = new StylusPointCollection();
                        list.Add(new StylusPoint(this.StartPoint.X, this.StartPoint.Y));
                        this.selectlassoStroke = new PathStrokeK(list, System.Windows.Media.Colors.Gray, 3, 0.5);
                        this.Strokes.Add(selectlassoStroke);
                    }
                }
            }
        }

        /// <summary>
        /// When focus leaves in Select mode with the adorner idle, editing is turned off.
        /// </summary>
        private void CurrentCanvas_LostFocus(object sender, RoutedEventArgs e)
        {
            if (DrawType == DrawTypeEnum.Select)
            {
                if (this.lasso.State == LassoAdornerState.None)
                {
                    this.EditingMode = System.Windows.Controls.InkCanvasEditingMode.None;
                }
            }
        }

        /// <summary>
        /// Does nothing before Loaded has created the adorner.
        /// </summary>
        public void HideLasso()
        {
            if (this.lasso != null)
            {
                this.lasso.Hide();
            }
        }

        /// <summary>
        /// Grows the lasso path while the left button is down in Select mode and the adorner is
        /// idle.
        /// </summary>
        private void CurrentCanvas_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if ((e.LeftButton == MouseButtonState.Pressed) && this.DrawType == DrawTypeEnum.Select && lasso.State == LassoAdornerState.None)
            {
                if (this.selectlassoStroke != null)
                {
                    var point = e.GetPosition(this);
                    this.selectlassoStroke.AddPoints(new StylusPoint(point.X, point.Y));
                }

            }
        }

        /// <summary>
        /// Touch form of the lasso start; unlike the mouse form, it does not hide an adorner first.
        /// </summary>
        private void CurrentCanvas_PreviewTouchDown(object sender, System.Windows.Input.TouchEventArgs e)
        {
            if (DrawType == DrawTypeEnum.Select && lasso.State == LassoAdornerState.None)
            {
                this.StartPoint = e.GetTouchPoint(this).Position;
                var list = new StylusPointCollection();
                list.Add(new StylusPoint(this.StartPoint.X, this.StartPoint.Y));
                this.selectlassoStroke = new PathStrokeK(list, System.Windows.Media.Colors.Gray, 3, 0.5);
                this.Strokes.Add(selectlassoStroke);
            }
        }

        /// <summary>
        /// Touch form of lasso growth, with the same Select and idle-adorner tests but no button
        /// test.
        /// </summary>
        private void CurrentCanvas_PreviewTouchMove(object sender, System.Windows.Input.TouchEventArgs e)
        {
            if (DrawType == DrawTypeEnum.Select && lasso.State == LassoAdornerState.None)
            {
                if (this.selectlassoStroke != null)
                {
                    var point = e.GetTouchPoint(this).Position;
                    this.selectlassoStroke.AddPoints(new StylusPoint(point.X, point.Y));
                }
            }
        }

        /// <summary>
        /// Returns the first child whose Tag stroke equals stroke, or null. A stroke found by hit
        /// testing leads back to its text box or picture this way.
        /// </summary>
        public FrameworkElement GetSelectElement(Stroke stroke)
		{
            foreach (var child in this.Children)
            {
                if((child is FrameworkElement))
				{
                    var fele = child as FrameworkElement;
                    if (fele.Tag is Stroke)
					{
                        if((fele.Tag as Stroke).Equals(stroke))
						{
                            return fele;
						}
					}
                }
            }
            return null;
        }
    }
}
