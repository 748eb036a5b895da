/*
 * Places and sizes a canvas inside a display container by rewriting the matrix in its render
 * transform. Both public methods follow the same order: strip the rotation given by angle, divide
 * out the diagonal scale and zero the offset, then resize the canvas, center it in the container
 * and rotate it to the wanted angle. SetOrignalSize leaves the canvas at the image's virtual size
 * with no matrix scaling, while OpmationSize sizes it to cover the container and also scales the
 * matrix. Each call starts from the matrix the previous call left, so angle must be the rotation
 * last applied. Both return the scale used, or NaN when they give up.
 */
using LanleVel.Log;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoltaRix.Controls
{
    public class OpmationCanvas : Canvas
    {
        #region 依赖属性
        /// <summary>
        /// Registered without metadata, so the double properties start at 0, and like other WPF
        /// dependency properties they can be bound or styled.
        /// </summary>
        public static readonly DependencyProperty MOffsetXProperty =
            DependencyProperty.Register("MOffsetX", typeof(double), typeof(OpmationCanvas));
        public static readonly DependencyProperty MOffsetYProperty =
    DependencyProperty.Register("MOffsetY", typeof(double), typeof(OpmationCanvas));
        public static readonly DependencyProperty PreviewImageRectProperty =
    DependencyProperty.Register("PreviewImageRect", typeof(Rectangle), typeof(OpmationCanvas));

        #endregion 依赖属性
        public double MOffsetX
        {
            get { return (double)GetValue(MOffsetXProperty); }
            set { SetValue(MOffsetXProperty, value); }
        }
        public double MOffsetY
        {
            get { return (double)GetValue(MOffsetYProperty); }
            set { SetValue(MOffsetYProperty, value); }
        }

        /// <summary>
        /// Typed as System.Drawing.Rectangle, an integer rectangle struct, because System.Drawing
        /// is imported here and System.Windows.Shapes is not.
        /// </summary>
        public Rectangle PreviewImageRect
        {
            get { return (Rectangle)GetValue(PreviewImageRectProperty); }
            set { SetValue(PreviewImageRectProperty, value); }
        }
        public OpmationCanvas()
        {
            // Both sizing methods cast RenderTransform to MatrixTransform; if another transform
            // type is assigned later, the cast throws and they log the error and return NaN.
            this.RenderTransform = new MatrixTransform();
        }

        /// <summary>
        ///调整两种大小情况下，按比例缩放后的缩放系数
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="cWidth"></param>
        /// <param name="cHeight"></param>
        /// <returns></returns>
        private double GetScaleyAngle(double angle, double cWidth, double cHeight)
        {
            // Fits the canvas to the target box cWidth x cHeight by matching one side and scaling
            // the other by the same factor, which it returns; the canvas Width and Height change
            // as a side effect.
            double scale = 1;
            // Only exactly 0, 180 or 360 count as upright; 90, 270 or any other value takes the
            // swapped branch, where the target's width and height trade places.
            if (angle == 0 || angle == 180 || angle == 360)
            {
                // Example: canvas 200x100, target 300x300: 1 is not above 2, so Width becomes 300,
                // scale 1.5 and Height 150.
                if (cWidth / cHeight > this.Width / this.Height)
                {
                    var mtempHeight = this.Height;
                    this.Height = cHeight;
                    scale = this.Height / mtempHeight;
                    this.Width = this.Width * scale;
                }
                else
                {
                    var mtempwwidth = this.Width;
                    this.Width = cWidth;
                    scale = this.Width / mtempwwidth;
                    this.Height = this.Height * scale;
                }
            }
            else
            {
                // Example: canvas 200x100, target 300x300: 1 is above 0.5, so Width becomes
                // cHeight 300, scale 1.5 and Height 150.
                if (cWidth / cHeight > this.Height / this.Width)
                {
                    var mtempwwidth = this.Width;
                    this.Width = cHeight;
                    scale = this.Width / mtempwwidth;
                    this.Height = this.Height * scale;
                }
                else
                {
                    var mtempHeight = this.Height;
                    this.Height = cWidth;
                    scale = this.Height / mtempHeight;
                    this.Width = this.Width * scale;
                }
            }
            return scale;
        }

        /// <summary>
        /// 还原到原图大小
        /// </summary>
        ///  <param name="sWidth">Ps显示的容器宽度</param>
        /// <param name="sHeight">Ps显示的容器高度</param>
        /// <param name="vWidth">Ps显示容器中的图的虚宽度</param>
        /// <param name="vHeight">Ps显示容器中的图的虚高度</param>
        /// <param name="angle"></param>
        /// <param name="centerX">旋转中心点：Ps的宽度的一半</param>
        /// <param name="centerY">旋转中心点：Ps的高度的一半</param>
        public double SetOrignalSize(double sWidth, double sHeight, double vWidth, double vHeight, double angle, double centerX, double centerY)
        {
            try
            {
                // A zero in either virtual dimension makes both fall back to the container size,
                // so the canvas is not sized from one real and one zero value.
                double toSetVWidth = 0;
                double toSetVHeight = 0;
                if (vWidth != 0 && vHeight != 0)
                {
                    toSetVWidth = vWidth;
                    toSetVHeight = vHeight;
                }
                else
                {
                    toSetVWidth = sWidth;
                    toSetVHeight = sHeight;
                }
                //要设置的宽高
                double toSetWidth = toSetVWidth;
                double toSetHeight = toSetVHeight;
                Matrix matrix = ((MatrixTransform)this.RenderTransform).Matrix;
                if (angle != 0)
                {
                    // Undoing the rotation first, about the same center, leaves only scale and
                    // offset to remove when angle matches the rotation held in the matrix.
                    matrix.RotateAt(-angle, centerX, centerY);
                }

                if (matrix.M11 != 1 || matrix.M22 != 1)
                {
                    // Treats M11 and M22 as the remaining scale factors and divides them out
                    // around the center; a matrix scaled by 2 gets ScaleAt(0.5, 0.5).
                    matrix.ScaleAt(1.0 / matrix.M11, 1.0 / matrix.M22, centerX, centerY);
                }
                // Afterwards OffsetX and OffsetY are 0, so the subtractions in the centering step
                // take away nothing.
                matrix.Translate(-matrix.OffsetX, -matrix.OffsetY);
                // Returned unchanged, since this path resizes the canvas but adds no scale to the
                // matrix.
                var currentL = 1.0;//还原为原图只平移 无缩放

                this.Width = toSetWidth;
                this.Height = toSetHeight;

                //平移到容器中心
                var mOffsetX = (sWidth - this.Width) / 2 - matrix.OffsetX;
                // Example: container 800x600 and virtual image 400x300 give offsets 200 and 150,
                // putting the canvas center on the container center.
                var mOffsetY = (sHeight - this.Height) / 2 - matrix.OffsetY;
                matrix.Translate(mOffsetX, mOffsetY);
                // Rotation is reapplied last and about the container center, so it turns the
                // centered canvas in place instead of moving it off center.
                matrix.RotateAt(angle, sWidth / 2, sHeight / 2);
                ((MatrixTransform)this.RenderTransform).Matrix = matrix;

                return currentL;
            }
            catch (System.Exception ex)
            {
                LogHelper.LogError("loaded for SetOrignalSize error" + ex.StackTrace);
                // NaN marks failure; the canvas Width and Height may already have been changed by
                // the time the exception is caught.
                return double.NaN;
            }
        }

        /// <summary>
        /// 根据显示容器大小计算放大到正常的显示比
        /// </summary>
        /// <param name="sWidth">ps展示容器的宽度</param>
        /// <param name="sHeight">ps展示容器的高度</param>
        /// <param name="vWidth">ps显示容器中图的虚宽度</param>
        /// <param name="vHeight">ps显示容器中图的虚高度</param>
        /// <param name="angle">角度 //初始为0，刚开始加载时必须为0
        /// </param>
        /// <param name="centerX">旋转中心X 为 Ps展示容器中心点</param>
        /// <param name="centerY">旋转中心Y 为 Ps展示容器中心点</param>
        /// <param name="toSetAngle">最终要设置的角度 先还原成0度，然后旋转到目标角度与目标宽高大小平移到中心后的缩放系数</param>
        /// <returns></returns>
        public double OpmationSize(double sWidth, double sHeight, double vWidth, double vHeight, double angle, double centerX, double centerY, double toSetAngle)
        {
            try
            {
                // Same fallback as SetOrignalSize: if either virtual dimension is 0, the container
                // size is used for both.
                double currentVWidth = 0;
                double currentVHeight = 0;
                if (vWidth != 0 && vHeight != 0)
                {
                    currentVWidth = vWidth;
                    currentVHeight = vHeight;
                }
                else
                {
                    currentVWidth = sWidth;
                    currentVHeight = sHeight;
                }
                //计算将图片按比例缩放到Ps展示容器的宽，高
                double cWidth = 0;
                double cHeight = 0;

                // Multiples of 180 (0, 180, -180, 360) keep the canvas upright; 90, 270 and any
                // other angle take the rotated branch, where the canvas width is matched against
                // the container height.
                if (toSetAngle % 180 == 0)
                {
                    // The side chosen makes the image cover the container rather than fit inside
                    // it. Example: container 800x600, virtual 400x400: 0.75 <= 1, so cWidth is 800
                    // and cHeight 800, reaching 200 past the container height.
                    if ((sHeight / sWidth) <= (currentVHeight / currentVWidth))
                    {
                        cWidth = sWidth;
                        cHeight = (sWidth * currentVHeight / currentVWidth);
                    }
                    else
                    {
                        cHeight = sHeight;
                        cWidth = (currentVWidth * sHeight / currentVHeight);
                    }
                }
                else
                {
                    // Example with toSetAngle 90: container 800x600, virtual 400x200: 1.33 is not
                    // at most 0.5, so cHeight becomes 800 and cWidth 1600, which after rotation
                    // lie along the container width and height.
                    if ((sWidth / sHeight) <= (currentVHeight / currentVWidth))
                    {
                        cWidth = sHeight;
                        cHeight = (sHeight * currentVHeight / currentVWidth);
                    }
                    else
                    {
                        cHeight = sWidth;
                        cWidth = (currentVWidth * sWidth / currentVHeight);
                    }
                }
                //将当前旋转到0度; 修改为角度是0时设置Translate值
                Matrix matrix = ((MatrixTransform)this.RenderTransform).Matrix;
                if (angle != 0)
                {
                    // Same undo sequence as SetOrignalSize: rotation, then diagonal scale, then
                    // offset, leaving a matrix with zero offset.
                    matrix.RotateAt(-angle, centerX, centerY);
                }
                if (matrix.M11 != 1 || matrix.M22 != 1)
                {
                    matrix.ScaleAt(1.0 / matrix.M11, 1.0 / matrix.M22, centerX, centerY);
                }
                matrix.Translate(-matrix.OffsetX, -matrix.OffsetY);
                // Zeroing the size here makes both checks below pass, so the resize-and-scale
                // block runs on every call; it returns NaN early only when cWidth and cHeight are
                // both 0.
                this.Width = 0; this.Height = 0;

                double currentL = 1;

                //判断是否需要执行平移和缩放
                if (double.IsNaN(this.Width) || this.Width == 0)
                {
                    if (double.IsNaN(this.Height) || this.Height == 0)
                    {
                        if (this.Width == cWidth && this.Height == cHeight)
                        {
                            return double.NaN;
                        }

                        //设置宽高为需要缩放后的宽高
                        this.Width = cWidth;
                        this.Height = cHeight;
                        // currentL is the larger of the two size ratios; for the 400x400 image
                        // sized to 800x800 both ratios are 2, so currentL is 2.
                        if (this.Width / currentVWidth >= this.Height / currentVHeight)
                        {
                            currentL = this.Width / currentVWidth;
                        }
                        else
                        {
                            currentL = this.Height / currentVHeight;
                        }

                        // Scaling about the origin keeps a zero offset at zero, so OffsetX and
                        // OffsetY are still 0 for the centering step.
                        matrix.ScaleAt(currentL, currentL, 0, 0);
                    }
                }

                //  平移中心点使得图片的中心为容器的中心
                var mOffsetX = (sWidth - this.Width) / 2 - matrix.OffsetX;
                // Uses the resized Width and Height, not the matrix-scaled size; the 800x800
                // canvas in an 800x600 container gets offsets 0 and -100.
                var mOffsetY = (sHeight - this.Height) / 2 - matrix.OffsetY;
                matrix.Translate(mOffsetX, mOffsetY);
                //设置角度 使得图片旋转到要设置的角度
                if (toSetAngle != 0)
                {
                    // Rotating about the container center turns the centered canvas in place; a
                    // toSetAngle of 0 skips this and leaves it upright.
                    matrix.RotateAt(toSetAngle, sWidth / 2, sHeight / 2);
                }
                ((MatrixTransform)this.RenderTransform).Matrix = matrix;
                // The next call's undo step removes exactly angle degrees, so the toSetAngle
                // applied here is the value it needs to receive as angle.
                return currentL;
            }
            catch (System.Exception ex)
            {
                LogHelper.LogError("loaded for opmation error" + ex.StackTrace);
                // Failures, including a RenderTransform that is not a MatrixTransform, are logged
                // with the stack trace and reported as NaN.
                return double.NaN;
            }
        }
    }
}
