/*
 * Animates a WPF element toward target values that are stored in attached properties: translation,
 * scale, rotation, opacity, width and height. Setting one of these target properties runs its
 * change callback, and each callback builds a new Storyboard with a single spline key frame. That
 * frame moves the element's real property, or a child of its RenderTransform group, from the
 * current value to the new one. The shared settings KeySpline, Duration, FillBehavior, AutoReverse
 * and RepeatBehavior are read when the storyboard is built, so they must be set before the target
 * value. The static AnimationCompleted event reports each storyboard that finishes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GISCore.Animations
{
    /// <summary>
    /// Every member is static, so the class mainly acts as the owner type under which the attached
    /// properties are registered.
    /// </summary>
    public sealed class AnimationsHelper : DependencyObject
    {
        /// <summary>
        /// Tags passed to AnimationCompleted. Translate and Scale each share one callback, which
        /// picks the X or Y member from its "X"/"Y" argument.
        /// </summary>
        public enum AnimationType
        {
            TranslateX = 0,
            TranslateY,
            ScaleX,
            ScaleY,
            Rotate,
            Opacity,
            Width,
            Height
        }

        /// <summary>
        /// Raised when any storyboard started here completes, with the animated element and the
        /// kind of animation. It is static, so handlers see completions from every element and must
        /// filter by sender.
        /// </summary>
        public static event Action<DependencyObject, AnimationType> AnimationCompleted;

        #region KeySpline

        /// <summary>
        /// Easing curve for every key frame built here. The default control points (0,0.64) and
        /// (0,1) make the value rise steeply at first and slow down near the target.
        /// </summary>
        public static readonly DependencyProperty KeySplineProperty = DependencyProperty
            .RegisterAttached("KeySpline", typeof(KeySpline), typeof(AnimationsHelper), new PropertyMetadata(new KeySpline(0, 0.64, 0, 1)));

        public static KeySpline GetKeySpline(DependencyObject obj)
        {
            return (KeySpline)obj.GetValue(KeySplineProperty);
        }

        public static void SetKeySpline(DependencyObject obj, KeySpline value)
        {
            obj.SetValue(KeySplineProperty, value);
        }

        #endregion

        #region FillBehavior

        /// <summary>
        /// HoldEnd keeps the animated value on the target after the storyboard ends. Stop lets it
        /// fall back to its base value, so transforms return to identity and Width/Height/Opacity
        /// return to the element's own values.
        /// </summary>
        public static readonly DependencyProperty FillBehaviorProperty = DependencyProperty
            .RegisterAttached("FillBehavior", typeof(FillBehavior), typeof(AnimationsHelper), new PropertyMetadata(FillBehavior.HoldEnd));

        public static FillBehavior GetFillBehavior(DependencyObject obj)
        {
            return (FillBehavior)obj.GetValue(FillBehaviorProperty);
        }

        public static void SetFillBehavior(DependencyObject obj, FillBehavior value)
        {
            obj.SetValue(FillBehaviorProperty, value);
        }

        #endregion

        #region Duration

        /// <summary>
        /// Time in milliseconds to reach the target value, used directly as the key frame's
        /// KeyTime. The default 1000 means one second; with AutoReverse the whole run takes twice
        /// as long.
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty
            .RegisterAttached("Duration", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(1000d));

        public static double GetDuration(DependencyObject obj)
        {
            return (double)obj.GetValue(DurationProperty);
        }

        public static void SetDuration(DependencyObject obj, double value)
        {
            obj.SetValue(DurationProperty, value);
        }

        #endregion

        #region TranslateX

        /// <summary>
        /// Target horizontal offset in device-independent pixels. A change only starts an animation
        /// when the stored value actually differs, so setting 50 twice animates once.
        /// </summary>
        public static readonly DependencyProperty TranslateXProperty = DependencyProperty
            .RegisterAttached("TranslateX", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(0d, OnTranslateXChanged));

        public static double GetTranslateX(DependencyObject obj)
        {
            return (double)obj.GetValue(TranslateXProperty);
        }

        public static void SetTranslateX(DependencyObject obj, double value)
        {
            obj.SetValue(TranslateXProperty, value);
            OnTranslateXChanged(obj, default(DependencyPropertyChangedEventArgs));
        }

        #endregion

        #region TranslateY

        /// <summary>
        /// Target vertical offset; it drives the same TranslateTransform child as TranslateX, but
        /// its Y property.
        /// </summary>
        public static readonly DependencyProperty TranslateYProperty = DependencyProperty
            .RegisterAttached("TranslateY", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(0d, OnTranslateYChanged));

        public static double GetTranslateY(DependencyObject obj)
        {
            return (double)obj.GetValue(TranslateYProperty);
        }

        public static void SetTranslateY(DependencyObject obj, double value)
        {
            obj.SetValue(TranslateYProperty, value);
        }
        #endregion

        private static void OnTranslateXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnTranslateChanged(obj, e, "X");
        }

        private static void OnTranslateYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnTranslateChanged(obj, e, "Y");
        }

        /// <summary>
        /// Shared by TranslateX and TranslateY, with xy selecting both the property path suffix and
        /// the AnimationType tag. The event args are not read; the target comes from the attached
        /// property itself.
        /// </summary>
        private static void OnTranslateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e, string xy)
        {
            // On a DependencyObject that is not a UIElement the value is stored but nothing is
            // animated.
            UIElement element = obj as UIElement;
            if (element != null)
            {
                // Must run before the path below is resolved, because that path assumes child [3]
                // of a TransformGroup is a TranslateTransform.
                EnsureAnimationTransforms(element);


                // These settings are read once, now, so changing AutoReverse or FillBehavior later
                // does not affect a storyboard that is already running.
                Storyboard sb = new Storyboard()
                {
                    AutoReverse = GetAutoReverse(element),
                    FillBehavior = GetFillBehavior(element)
                };
                // None leaves the storyboard at its default of one iteration. With Forever the
                // storyboard never completes, so AnimationCompleted is never raised for it.
                if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                    sb.RepeatBehavior = RepeatBehavior.Forever;

                // Each call adds a handler to its own new storyboard, and the closure captures
                // element and xy so the event reports the right element and axis.
                sb.Completed += (s, e1) =>
                {
                    if (AnimationCompleted != null)
                        AnimationCompleted(element, xy == "X" ? AnimationType.TranslateX : AnimationType.TranslateY);
                };

                // A single key frame with no From value, so the animation starts from the
                // property's current, possibly still animated, value. Example: X at 0, TranslateX
                // set to 50, Duration 1000, so X moves from 0 to 50 over one second along the
                // KeySpline curve.
                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame()
                {
                    KeyTime = TimeSpan.FromMilliseconds(GetDuration(element)),
                    Value = xy == "X" ? GetTranslateX(element) : GetTranslateY(element),
                    KeySpline = GetKeySpline(element)
                };

                animation.KeyFrames.Add(frame);
                // The target is set as an object reference, so Begin() needs no containing element
                // or name scope.
                Storyboard.SetTarget(animation, element);
                // With xy "Y" this becomes "...Children)[3].(TranslateTransform.Y)".
                Storyboard.SetTargetProperty(animation,
                    new PropertyPath(string.Format("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.{0})", xy)));

                sb.Children.Add(animation);
                // Begin() uses SnapshotAndReplace, so a storyboard started on the same property
                // takes over from the current value rather than jumping.
                sb.Begin();
            }
        }



        /// <summary>
        /// Gives the element the transform group that the scale, angle and translate paths index
        /// into, unless it already holds one: Scale [0], Skew [1], Rotate [2], Translate [3]. An
        /// element's own transform is kept as an extra child after the four.
        /// </summary>
        private static void EnsureAnimationTransforms(UIElement element)
        {
            // Child [1] is not checked, since none of the paths here use the skew slot.
            TransformGroup group = element.RenderTransform as TransformGroup;
            if (group != null && group.Children.Count >= 4
                && group.Children[0] is ScaleTransform
                && group.Children[2] is RotateTransform
                && group.Children[3] is TranslateTransform)
                return;
            // TransformGroup applies its children in order, so the offset is added after scaling
            // and rotation and is not itself scaled or rotated. Scale and rotation pivot on the
            // element's RenderTransformOrigin, which defaults to the top-left corner.
            TransformGroup transforms = new TransformGroup();
            transforms.Children.Add(new ScaleTransform());
            transforms.Children.Add(new System.Windows.Media.SkewTransform());
            transforms.Children.Add(new RotateTransform());
            transforms.Children.Add(new TranslateTransform());
            // Keeps any transform the element already had so it still applies, last, after the
            // four animation transforms. On a new element RenderTransform is Identity, so the
            // group has exactly four children.
            if (element.RenderTransform != null && element.RenderTransform != Transform.Identity)
                transforms.Children.Add(element.RenderTransform);
            // Replaces the element's RenderTransform; code that reads or sets RenderTransform
            // afterwards sees this group.
            element.RenderTransform = transforms;
        }

        #region ScaleX

        /// <summary>
        /// Target horizontal scale factor, where 1 (the default) is unscaled and 2 doubles the
        /// width on screen without changing layout.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty = DependencyProperty
            .RegisterAttached("ScaleX", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(1d, OnScaleXChanged));

        public static double GetScaleX(DependencyObject obj)
        {
            return (double)obj.GetValue(ScaleXProperty);
        }

        public static void SetScaleX(DependencyObject obj, double value)
        {
            obj.SetValue(ScaleXProperty, value);
        }

        #endregion

        #region ScaleY

        /// <summary>
        /// Target vertical scale factor, applied to the same ScaleTransform child as ScaleX.
        /// </summary>
        public static readonly DependencyProperty ScaleYProperty = DependencyProperty
            .RegisterAttached("ScaleY", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(1d, OnScaleYChanged));

        public static double GetScaleY(DependencyObject obj)
        {
            return (double)obj.GetValue(ScaleYProperty);
        }

        public static void SetScaleY(DependencyObject obj, double value)
        {
            obj.SetValue(ScaleYProperty, value);
        }
        #endregion

        private static void OnScaleXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnScaleValueChanged(obj, e, "X");
        }

        private static void OnScaleYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnScaleValueChanged(obj, e, "Y");
        }

        /// <summary>
        /// Works like OnTranslateChanged, but it targets ScaleTransform child [0] and reports
        /// ScaleX/ScaleY.
        /// </summary>
        private static void OnScaleValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e, string xy)
        {
            UIElement element = obj as UIElement;
            if (element != null)
            {
                EnsureAnimationTransforms(element);



                Storyboard sb = new Storyboard()
                {
                    AutoReverse = GetAutoReverse(element),
                    FillBehavior = GetFillBehavior(element)
                };
                if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                    sb.RepeatBehavior = RepeatBehavior.Forever;

                sb.Completed += (s, e1) =>
                {
                    if (AnimationCompleted != null)
                        AnimationCompleted(element, xy == "X" ? AnimationType.ScaleX : AnimationType.ScaleY);
                };

                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame()
                {
                    KeyTime = TimeSpan.FromMilliseconds(GetDuration(element)),
                    Value = xy == "X" ? GetScaleX(element) : GetScaleY(element),
                    KeySpline = GetKeySpline(element)
                };

                animation.KeyFrames.Add(frame);
                Storyboard.SetTarget(animation, element);
                // "X" yields ScaleTransform.ScaleX and "Y" yields ScaleTransform.ScaleY.
                Storyboard.SetTargetProperty(animation,
                    new PropertyPath(string.Format("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.Scale{0})", xy)));

                sb.Children.Add(animation);
                sb.Begin();
            }
        }



        #region Angle

        /// <summary>
        /// Target rotation in degrees, where positive values turn clockwise; 360 ends visually
        /// where 0 does, but it still animates a full turn.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty
            .RegisterAttached("Angle", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(0d, OnAngleChanged));

        public static double GetAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AngleProperty);
        }

        public static void SetAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AngleProperty, value);
        }

        #endregion
        /// <summary>
        /// Builds the same storyboard shape as the translate and scale callbacks, aimed at
        /// RotateTransform child [2] and reported as Rotate.
        /// </summary>
        private static void OnAngleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            if (element != null)
            {
                EnsureAnimationTransforms(element);


                Storyboard sb = new Storyboard()
                {
                    AutoReverse = GetAutoReverse(element),
                    FillBehavior = GetFillBehavior(element)
                };
                if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                    sb.RepeatBehavior = RepeatBehavior.Forever;

                sb.Completed += (s, e1) =>
                {
                    if (AnimationCompleted != null)
                        AnimationCompleted(element, AnimationType.Rotate);
                };

                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame()
                {
                    KeyTime = TimeSpan.FromMilliseconds(GetDuration(element)),
                    Value = GetAngle(element),
                    KeySpline = GetKeySpline(element)
                };

                animation.KeyFrames.Add(frame);
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation,
                    new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[2].(RotateTransform.Angle)"));

                sb.Children.Add(animation);
                sb.Begin();
            }
        }



        #region Opacity

        /// <summary>
        /// Holds only the target; the element's own Opacity is what gets animated. The default is
        /// 1, so setting 0 fades the element out over Duration.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty = DependencyProperty
            .RegisterAttached("Opacity", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(1d, OnOpacityChanged));

        public static double GetOpacity(DependencyObject obj)
        {
            return (double)obj.GetValue(OpacityProperty);
        }

        public static void SetOpacity(DependencyObject obj, double value)
        {
            obj.SetValue(OpacityProperty, value);
        }

        #endregion
        /// <summary>
        /// Needs no transform group, because it animates UIElement.Opacity directly.
        /// </summary>
        private static void OnOpacityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            if (element != null)
            {
                Storyboard sb = new Storyboard()
                {
                    AutoReverse = GetAutoReverse(element),
                    FillBehavior = GetFillBehavior(element)
                };
                if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                    sb.RepeatBehavior = RepeatBehavior.Forever;

                sb.Completed += (s, e1) =>
                {
                    if (AnimationCompleted != null)
                        AnimationCompleted(element, AnimationType.Opacity);
                };

                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame()
                {
                    KeyTime = TimeSpan.FromMilliseconds(GetDuration(element)),
                    Value = GetOpacity(element),
                    KeySpline = GetKeySpline(element)
                };

                animation.KeyFrames.Add(frame);
                Storyboard.SetTarget(animation, element);
                // With HoldEnd the animated opacity overrides later local assignments to
                // element.Opacity until another animation replaces it.
                Storyboard.SetTargetProperty(animation,
                    new PropertyPath(UIElement.OpacityProperty));

                sb.Children.Add(animation);
                sb.Begin();
            }
        }

        #region Width

        /// <summary>
        /// Target width in device-independent pixels. It is animated onto FrameworkElement.Width,
        /// so layout around the element changes during the animation.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty
            .RegisterAttached("Width", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(0d, OnWidthChanged));

        public static double GetWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthProperty);
        }

        public static void SetWidth(DependencyObject obj, double value)
        {
            obj.SetValue(WidthProperty, value);
        }

        #endregion
        /// <summary>
        /// Requires a FrameworkElement because Width is defined there; on a plain UIElement the
        /// value is only stored.
        /// </summary>
        private static void OnWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;
            if (element != null)
            {
                Storyboard sb = new Storyboard()
                {
                    AutoReverse = GetAutoReverse(element),
                    FillBehavior = GetFillBehavior(element)
                };
                if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                    sb.RepeatBehavior = RepeatBehavior.Forever;

                sb.Completed += (s, e1) =>
                {
                    if (AnimationCompleted != null)
                        AnimationCompleted(element, AnimationType.Width);
                };

                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame()
                {
                    KeyTime = TimeSpan.FromMilliseconds(GetDuration(element)),
                    Value = GetWidth(element),
                    KeySpline = GetKeySpline(element)
                };

                animation.KeyFrames.Add(frame);
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation,
                    new PropertyPath(FrameworkElement.WidthProperty));

                sb.Children.Add(animation);
                sb.Begin();
            }
        }


        #region Height

        /// <summary>
        /// Target height, handled the same way as Width but on FrameworkElement.Height.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyProperty
            .RegisterAttached("Height", typeof(double), typeof(AnimationsHelper), new PropertyMetadata(0d, OnHeightChanged));

        public static double GetHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(HeightProperty);
        }

        public static void SetHeight(DependencyObject obj, double value)
        {
            obj.SetValue(HeightProperty, value);
        }

        #endregion
        /// <summary>
        /// Mirrors OnWidthChanged for Height, including the FrameworkElement requirement and the
        /// Height tag.
        /// </summary>
        private static void OnHeightChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;
            if (element != null)
            {
                Storyboard sb = new Storyboard()
                {
                    AutoReverse = GetAutoReverse(element),
                    FillBehavior = GetFillBehavior(element)
                };
                if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                    sb.RepeatBehavior = RepeatBehavior.Forever;

                sb.Completed += (s, e1) =>
                {
                    if (AnimationCompleted != null)
                        AnimationCompleted(element, AnimationType.Height);
                };

                DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame frame = new SplineDoubleKeyFrame()
                {
                    KeyTime = TimeSpan.FromMilliseconds(GetDuration(element)),
                    Value = GetHeight(element),
                    KeySpline = GetKeySpline(element)
                };

                animation.KeyFrames.Add(frame);
                Storyboard.SetTarget(animation, element);
                Storyboard.SetTargetProperty(animation,
                    new PropertyPath(FrameworkElement.HeightProperty));

                sb.Children.Add(animation);
                sb.Begin();
            }
        }


        #region AutoReverse

        /// <summary>
        /// When true, each run plays to the target and then back to the starting value, and
        /// Completed fires after the return.
        /// </summary>
        public static readonly DependencyProperty AutoReverseProperty = DependencyProperty
            .RegisterAttached("AutoReverse", typeof(bool), typeof(AnimationsHelper), new PropertyMetadata(false));

        public static bool GetAutoReverse(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoReverseProperty);
        }

        public static void SetAutoReverse(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoReverseProperty, value);
        }

        #endregion

        #region RepeatBehavior

        /// <summary>
        /// Uses the local two-value enum; only Forever changes the storyboard, and None keeps its
        /// single run.
        /// </summary>
        public static readonly DependencyProperty RepeatBehaviorProperty = DependencyProperty
            .RegisterAttached("RepeatBehavior", typeof(AnimationRepeatBehavior), typeof(AnimationsHelper), new PropertyMetadata(AnimationRepeatBehavior.None));

        public static AnimationRepeatBehavior GetRepeatBehavior(DependencyObject obj)
        {
            return (AnimationRepeatBehavior)obj.GetValue(RepeatBehaviorProperty);
        }

        public static void SetRepeatBehavior(DependencyObject obj, AnimationRepeatBehavior value)
        {
            obj.SetValue(RepeatBehaviorProperty, value);
        }

        #endregion
    }
}
