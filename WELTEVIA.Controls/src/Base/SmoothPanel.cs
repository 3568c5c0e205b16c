/*
 * Makes a WrapPanel its own scroll provider for a ScrollViewer and moves its content with an
 * animated translate transform rather than by re-laying out the children. Measure records the
 * viewport and measures the children unbounded along the scroll axis to get the extent. Each
 * scroll call clamps and stores the new offsets and invalidates arrange, and arrange then animates
 * the transform toward the negated offsets over 1.2 seconds and tells the ScrollViewer to refresh.
 * Vertical wheel scrolling works by rows: it steps Value, whose change callback calls panTo to
 * bring that row into view, while the line, page and offset calls move by pixels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace WELTEVIA.Controls.Base
{
    /// <summary>
    /// 按行号平滑滚动的panel
    /// </summary>
    public class SmoothPanel : System.Windows.Controls.WrapPanel, System.Windows.Controls.Primitives.IScrollInfo
    {
        /// <summary>
        /// The row to show; every change, including one from a binding, runs panTo through the
        /// property callback.
        /// </summary>
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Min
        {
            get { return (int)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public int Max
        {
            get { return (int)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }
        /// <summary>
        /// Pans to two rows before the new value, counted from Min: with Min 0 and Value 5,
        /// panTo(3) asks for offset 90 before clamping.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(SmoothPanel),
            new PropertyMetadata(0,
                new PropertyChangedCallback((o, e) =>
                {

                    (o as SmoothPanel).panTo(int.Parse(e.NewValue.ToString()) - (o as SmoothPanel).Min - 2);
                })));
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(int), typeof(SmoothPanel), new PropertyMetadata(0));

        /// <summary>
        /// Max only bounds the wheel stepping; panTo clamps by extent, not by Max.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(int), typeof(SmoothPanel), new PropertyMetadata(100));





        private TranslateTransform _transForm;
        private Size _screenSize;
        private Size _totalSize;
        /// <summary>
        /// Pixel step for the line calls; the horizontal wheel uses the larger 90.
        /// </summary>
        private const double _lineOffset = 30;
        private const double _wheelOffset = 90;

        public SmoothPanel()
        {
            //使用Transform来产生位移
            _transForm = new TranslateTransform();
            RenderTransform = _transForm;

        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _screenSize = availableSize;
            // Horizontal orientation wraps within the given width and leaves height unbounded, so
            // the extent grows downward; vertical orientation does the reverse.
            if (Orientation == Orientation.Horizontal)
                availableSize = new Size(availableSize.Width, double.PositiveInfinity);
            else
                availableSize = new Size(double.PositiveInfinity, availableSize.Height);
            _totalSize = base.MeasureOverride(availableSize);
            // This desired size is what ExtentWidth and ExtentHeight report, while the viewport
            // stays the size passed in.
            return _totalSize;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size retValue = base.ArrangeOverride(finalSize);
            if (ScrollOwner != null)
            {
                // Runs only when a ScrollViewer hosts the panel as its scroll info; otherwise the
                // transform stays where it is.
                DoubleAnimationUsingKeyFrames animationX = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTarget(animationX, _transForm);
                Storyboard.SetTargetProperty(animationX, new PropertyPath(TranslateTransform.XProperty));
                animationX.KeyFrames.Add(new SplineDoubleKeyFrame()
                {
                    KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 1200)),
                    Value = -HorizontalOffset,
                    KeySpline = new KeySpline
                    {
                        ControlPoint1 = new Point() { X = 0, Y = 0.62 },
                        ControlPoint2 = new Point() { X = 0.3, Y = 0.98}
                    }
                });

                DoubleAnimationUsingKeyFrames animationY = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTarget(animationY, _transForm);
                Storyboard.SetTargetProperty(animationY, new PropertyPath(TranslateTransform.YProperty));
                animationY.KeyFrames.Add(new SplineDoubleKeyFrame()
                {
                    KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 1200)),
                    Value = -VerticalOffset,
                    KeySpline = new KeySpline
                    {
                        ControlPoint1 = new Point() { X = 0, Y = 0.62 },
                        ControlPoint2 = new Point() { X = 0.3, Y = 0.98}
                    }
                });

                // BeginAnimation replaces any running animation on each axis and starts from the
                // current animated value, so a scroll issued mid-glide continues toward the new
                // target.
                _transForm.BeginAnimation(TranslateTransform.XProperty, animationX);
                _transForm.BeginAnimation(TranslateTransform.YProperty, animationY);

                // Lets the ScrollViewer re-read extent, viewport and offsets so that its scroll
                // bars match.
                ScrollOwner.InvalidateScrollInfo();
            }
            // The panel claims only the viewport size; content beyond it is brought into view by
            // shifting the transform.
            return _screenSize;
        }

        #region IScrollInfo
        public ScrollViewer ScrollOwner
        {
            get;
            set;
        }

        public bool CanHorizontallyScroll
        {
            get;
            set;
        }

        public bool CanVerticallyScroll
        {
            get;
            set;
        }

        public double ExtentHeight
        {
            get { return _totalSize.Height; }
        }

        public double ExtentWidth
        {
            get { return _totalSize.Width; }
        }

        public double HorizontalOffset
        {
            get;
            private set;
        }

        public double VerticalOffset
        {
            get;
            private set;
        }

        public double ViewportHeight
        {
            get { return _screenSize.Height; }
        }

        public double ViewportWidth
        {
            get { return _screenSize.Width; }
        }

        public void appendOffset(double x, double y)
        {
            // Offsets are clamped to 0..extent - viewport; if content is smaller than the view,
            // the offset stays at 0.
            Vector offset = new Vector(HorizontalOffset + x, VerticalOffset + y);
            // With extent height 1000 and viewport 400, the offset is held in 0..600, so LineDown
            // at 590 yields 600.
            offset.Y = range(offset.Y, 0, Math.Max(0, _totalSize.Height - _screenSize.Height));
            offset.X = range(offset.X, 0, Math.Max(0, _totalSize.Width - _screenSize.Width));
            HorizontalOffset = offset.X;
            VerticalOffset = offset.Y;
            InvalidateArrange();
        }

        private double range(double value, double value1, double value2)
        {
            // Ordering the bounds first lets callers pass them in either order.
            double min = Math.Min(value1, value2);
            double max = Math.Max(value1, value2);
            value = Math.Max(value, min);
            value = Math.Min(value, max);
            return value;
        }

        public void LineDown()
        {
            appendOffset(0, _lineOffset);
        }

        public void LineUp()
        {
            appendOffset(0, -_lineOffset);
        }

        public void LineLeft()
        {
            appendOffset(-_lineOffset, 0);
        }

        public void LineRight()
        {
            appendOffset(_lineOffset, 0);
        }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return new Rect();
        }

        public void MouseWheelDown()
        {
            // The wheel steps by rows, not pixels, and within two rows of Max it jumps straight to
            // Max: with Max 100, Value 97 goes to 98, and then 98 goes to 100.
            if (Value >= Max)
            {
                return;
            }
            else if (Value == Max - 1)
            {
                Value = Max;
            }
            else if (Value == Max - 2)
            {
                Value = Max;
            }
            else
            {
                Value += 1;
            }
        }

        public void MouseWheelUp()
        {
            // Mirrors MouseWheelDown: with Min 0, Value 3 goes to 2, and then 2 goes to 0.
            if (Value <= Min)
            {
                return;
            }
            else if (Value == Min + 1)
            {
                Value = Min;

            }
            else if (Value == Min + 2)
            {
                Value = Min;
            }
            else
            {
                Value -= 1;
            }
        }

        public void MouseWheelLeft()
        {
            appendOffset(-_wheelOffset, 0);
        }

        public void MouseWheelRight()
        {
            appendOffset(_wheelOffset, 0);
        }

        public void PageDown()
        {
            // A page is one viewport height, so with a 400-pixel-high view PageDown moves 400
            // before clamping.
            appendOffset(0, _screenSize.Height);
        }

        public void PageUp()
        {
            appendOffset(0, -_screenSize.Height);
        }

        public void PageLeft()
        {
            appendOffset(-_screenSize.Width, 0);
        }

        public void PageRight()
        {
            appendOffset(_screenSize.Width, 0);
        }

        public void SetVerticalOffset(double offset)
        {
            // Turned into a relative move so that the same clamping applies as for the other
            // scroll calls.
            appendOffset(0, offset - VerticalOffset);
        }

        public void SetHorizontalOffset(double offset)
        {
            appendOffset(offset - HorizontalOffset, 0);
        }
        #endregion

        public void panTo(int index)
        {
            try
            {
                // Panning to a row resets any horizontal offset to 0.
                HorizontalOffset = 0;
                // Clamped to 0..extent - viewport, so a row number below 0 or past the end keeps
                // the content within its edges.
                VerticalOffset = range(index * 30, 0, Math.Max(0, _totalSize.Height - _screenSize.Height));
                // Each row counts as 30 pixels; the arrange pass requested here starts the glide
                // to that offset.
                InvalidateArrange();
            }
            catch
            {
            }
        }
    }
}
