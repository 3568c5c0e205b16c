/*
 * Turns a StackPanel into its own scroll provider for a ScrollViewer, moving the content with an
 * animated translate transform instead of re-arranging the children. Measure keeps the offered
 * size as the viewport and the unbounded content size as the extent. Scroll calls store clamped
 * offsets and invalidate arrange, and arrange glides the transform to the negated offsets over 1.2
 * seconds before asking the ScrollViewer to refresh. Vertical wheel scrolling goes through
 * ScrollTo in fixed pixel steps, while the line, page, horizontal wheel and offset calls go
 * through appendOffset.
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
    /// 平滑滚动的StackPanel
    /// </summary>
    public class SmoothScrollStackPanel : StackPanel, IScrollInfo
    {
        /// <summary>
        /// The one transform that the animations target; scrolling never moves the children
        /// themselves.
        /// </summary>
        private TranslateTransform _transForm;
        private Size _screenSize;
        private Size _totalSize;
        /// <summary>
        /// Line calls move 30 pixels and horizontal wheel calls move 90; vertical wheel steps use
        /// the separate _mouseStep.
        /// </summary>
        private const double _lineOffset = 30;
        private const double _wheelOffset = 90;
        //鼠标滚轮每次移动的距离
        private double _mouseStep = 50;
        public SmoothScrollStackPanel()
        {
            //使用Transform来产生位移
            _transForm = new TranslateTransform();
            RenderTransform = _transForm;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _screenSize = availableSize;
            // The cross axis is left unbounded, and StackPanel already measures its children
            // unbounded along its stacking axis, so the resulting extent may exceed the viewport
            // in both directions.
            if (Orientation == Orientation.Horizontal)
                availableSize = new Size(availableSize.Width, double.PositiveInfinity);
            else
                availableSize = new Size(double.PositiveInfinity, availableSize.Height);
            _totalSize = base.MeasureOverride(availableSize);
            // This desired size becomes ExtentWidth and ExtentHeight.
            return _totalSize;
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size retValue = base.ArrangeOverride(finalSize);
            if (ScrollOwner != null)
            {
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

                // Restarting both animations on every arrange means each new target takes a full
                // 1.2 seconds from wherever the transform currently is.
                _transForm.BeginAnimation(TranslateTransform.XProperty, animationX);
                _transForm.BeginAnimation(TranslateTransform.YProperty, animationY);

                ScrollOwner.InvalidateScrollInfo();
            }
            // Reports the viewport size so the panel takes no more room than the ScrollViewer
            // offers.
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
            // Both axes are clamped to 0..extent - viewport; vertically, content shorter than the
            // view stays at 0.
            Vector offset = new Vector(HorizontalOffset + x, VerticalOffset + y);
            // With extent height 1000 and viewport 400, PageDown from 300 asks for 700 and is held
            // at 600.
            offset.Y = range(offset.Y, 0, Math.Max(0, _totalSize.Height - _screenSize.Height));
            offset.X = range(offset.X, 0, _totalSize.Width - _screenSize.Width);
            HorizontalOffset = offset.X;
            VerticalOffset = offset.Y;
            InvalidateArrange();
        }

        private double range(double value, double value1, double value2)
        {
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
            // Wheel steps of 50 pixels go through ScrollTo, which clamps on its own: with extent
            // 1000, viewport 400 and offset 580, one step down ends at 600.
            ScrollTo(VerticalOffset + _mouseStep);
        }

        public void MouseWheelUp()
        {
            // Scrolling up from 30 asks for -20, and ScrollTo holds it at 0.
            ScrollTo(VerticalOffset - _mouseStep);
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
            // Turned into a relative move so that appendOffset's clamping applies.
            appendOffset(0, offset - VerticalOffset);
        }

        public void SetHorizontalOffset(double offset)
        {
            appendOffset(offset - HorizontalOffset, 0);
        }
        #endregion

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="y"></param>
        public void ScrollTo(double y)
        {
            try
            {
                // The negative check runs last, so short content always ends at y = 0.
                if (y > _totalSize.Height - _screenSize.Height)
                {
                    // Clamping to extent minus viewport keeps the last screen full instead of
                    // scrolling past the end.
                    y = _totalSize.Height - _screenSize.Height;
                }
                if (y < 0)
                {
                    y = 0;
                }

                // Wheel scrolling also snaps any horizontal offset back to 0.
                HorizontalOffset = 0;
                VerticalOffset = y;
                // The new offset shows only when the next arrange pass starts the animation toward
                // it.
                InvalidateArrange();
            }
            catch
            {
            }
        }
    }
}
