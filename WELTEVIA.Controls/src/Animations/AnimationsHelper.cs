/*
 * Starts WPF storyboard animations through attached properties. Setting TranslateX, TranslateY,
 * ScaleX, ScaleY, Angle, Opacity, Width or Height on an element animates the matching visual
 * property from its current value to the new one. The other attached properties set how each run
 * behaves: Duration in milliseconds, KeySpline, FillBehavior, AutoReverse and RepeatBehavior. They
 * are read from the same element each time an animation starts, so they must be set before the
 * animated value changes. Transform animations first make sure the element's RenderTransform is a
 * Scale/Skew/Rotate/Translate group, because their property paths rely on its slot numbers. Each
 * finished storyboard raises the static AnimationCompleted event. A separate helper animates a
 * MatrixTransform toward a new matrix and then commits that matrix as its base value.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WELTEVIA.Controls.Animations
{
    /// <summary>
    /// All members are static: the properties are attached to other elements, and this type only
    /// owns their registrations.
    /// </summary>
    public sealed class AnimationsHelper : DependencyObject
    {
        /// <summary>
        /// 动画完成事件
        /// </summary>
        public static event Action<DependencyObject, AnimationType> AnimationCompleted;

        /// <summary>
        /// 获取平滑缩放比例贝塞尔曲线
        /// </summary>
        public static KeySpline GetKeySpline(DependencyObject obj)
        {
            return (KeySpline)obj.GetValue(KeySplineProperty);
        }

        /// <summary>
        /// The default control points (0, 0.64) and (0, 1) give a curve that rises steeply and then
        /// flattens, so motion starts fast and settles slowly. The default object lives in the
        /// metadata and is handed to every element that sets no KeySpline of its own.
        /// </summary>
        public static readonly DependencyProperty KeySplineProperty =
            DependencyProperty.RegisterAttached("KeySpline", typeof(KeySpline), typeof(AnimationsHelper),
                new PropertyMetadata(new KeySpline(0, 0.64, 0, 1)));

        /// <summary>
        /// 设置平滑缩放比例贝塞尔曲线
        /// </summary>
        public static void SetKeySpline(DependencyObject obj, KeySpline value)
        {
            obj.SetValue(KeySplineProperty, value);
        }

        public static FillBehavior GetFillBehavior(DependencyObject obj)
        {
            return (FillBehavior)obj.GetValue(FillBehaviorProperty);
        }

        /// <summary>
        /// Copied to each new storyboard. HoldEnd keeps the final value. Stop returns the property
        /// to its base value after the run: for example, TranslateX set to 50 slides to 50 and then
        /// jumps back to the transform's own 0.
        /// </summary>
        public static readonly DependencyProperty FillBehaviorProperty =
            DependencyProperty.RegisterAttached("FillBehavior", typeof(FillBehavior), typeof(AnimationsHelper),
                new PropertyMetadata(FillBehavior.HoldEnd));

        public static void SetFillBehavior(DependencyObject obj, FillBehavior value)
        {
            obj.SetValue(FillBehaviorProperty, value);
        }

        public static double GetDuration(DependencyObject obj)
        {
            return (double)obj.GetValue(DurationProperty);
        }

        /// <summary>
        /// Length in milliseconds of one forward run, turned into the single keyframe's KeyTime
        /// when each storyboard is built. The default 1000 is one second, and with AutoReverse a
        /// run lasts twice that.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.RegisterAttached("Duration", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(1000d));

        public static void SetDuration(DependencyObject obj, double value)
        {
            obj.SetValue(DurationProperty, value);
        }

        /// <summary>
        /// Passed with AnimationCompleted to say which property finished; Rotate is reported for
        /// the Angle property.
        /// </summary>
        public enum AnimationType
        {
            TranslateX,
            TranslateY,
            ScaleX,
            ScaleY,
            Rotate,
            Opacity,
            Width,
            Height
        }

        public static double GetTranslateX(DependencyObject obj)
        {
            return (double)obj.GetValue(TranslateXProperty);
        }

        /// <summary>
        /// The default 0 matches an untransformed element. WPF calls OnTranslateXChanged only when
        /// the stored value actually changes, so the default itself never animates.
        /// </summary>
        public static readonly DependencyProperty TranslateXProperty =
            DependencyProperty.RegisterAttached("TranslateX", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(0d, OnTranslateXChanged));

        public static void SetTranslateX(DependencyObject obj, double value)
        {
            obj.SetValue(TranslateXProperty, value);
            // Calls the handler again after SetValue, so a value set through this method starts a
            // storyboard even when it equals the stored one. The handler reads nothing from the
            // empty event arguments.
            OnTranslateXChanged(obj, new DependencyPropertyChangedEventArgs());
        }

        public static double GetTranslateY(DependencyObject obj)
        {
            return (double)obj.GetValue(TranslateYProperty);
        }

        public static readonly DependencyProperty TranslateYProperty =
            DependencyProperty.RegisterAttached("TranslateY", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(0d, OnTranslateYChanged));

        /// <summary>
        /// Relies only on the registered callback, so setting the value it already holds starts no
        /// storyboard.
        /// </summary>
        public static void SetTranslateY(DependencyObject obj, double value)
        {
            obj.SetValue(TranslateYProperty, value);
        }

        private static void OnTranslateXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnTranslateChanged(obj, e, "X");
        }

        private static void OnTranslateYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnTranslateChanged(obj, e, "Y");
        }

        /// <summary>
        /// Shared by both axes: xy picks the source attached value, the TranslateTransform property
        /// in the path and the type reported on completion. The storyboard runs from whatever X or
        /// Y currently shows to the attached value. For example, with X at 0, setting TranslateX to
        /// 100 with Duration 500 reaches 100 after half a second.
        /// </summary>
        private static void OnTranslateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e, string xy)
        {
            // Only UIElements carry a RenderTransform; any other DependencyObject is left alone
            // without error.
            UIElement element = obj as UIElement;
            if (element == null)
            {
                return;
            }
            // Must run before the storyboard is built, because the property path below indexes
            // Children[3] and could not be resolved on an element without the group.
            EnsureAnimationTransforms(element);

            // Timing settings are read from the element at this moment, so later changes to
            // Duration, KeySpline or the others affect only storyboards started afterwards.
            Storyboard storyboard = new Storyboard();
            storyboard.AutoReverse = GetAutoReverse(element);
            storyboard.FillBehavior = GetFillBehavior(element);
            // Only Forever is mapped; None keeps the storyboard's default single iteration.
            if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                storyboard.RepeatBehavior = RepeatBehavior.Forever;
            // Captures element and xy so that the raised event names the element and the axis of
            // this particular run.
            storyboard.Completed += (s, e1) =>
            {
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(element, xy == "X" ? AnimationType.TranslateX : AnimationType.TranslateY);
                }
            };

            // A single spline keyframe with no From value: the animation starts at the property's
            // current value and reaches Value at KeyTime, curved by the element's KeySpline.
            DoubleAnimationUsingKeyFrames doubleKeyFrameAnimation = new DoubleAnimationUsingKeyFrames();

            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = TimeSpan.FromMilliseconds(GetDuration(element));
            splineDoubleKeyFrame.Value = xy == "X" ? GetTranslateX(element) : GetTranslateY(element);
            splineDoubleKeyFrame.KeySpline = GetKeySpline(element);

            doubleKeyFrameAnimation.KeyFrames.Add(splineDoubleKeyFrame);
            Storyboard.SetTarget(doubleKeyFrameAnimation, element);
            // Index 3 is the TranslateTransform placed by EnsureAnimationTransforms; xy completes
            // the name to X or Y.
            Storyboard.SetTargetProperty(doubleKeyFrameAnimation, new PropertyPath(string.Format("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.{0})", xy)));

            storyboard.Children.Add(doubleKeyFrameAnimation);

            // Begin uses SnapshotAndReplace, so a storyboard still running on the same property is
            // replaced and the new one picks up from its current animated value.
            storyboard.Begin();
        }

        /// <summary>
        /// Gives the element the transform group that the scale, angle and translate paths index
        /// into, unless it already holds one: Scale [0], Skew [1], Rotate [2], Translate [3]. An
        /// element's own transform is kept as an extra child after the four.
        /// </summary>
        private static void EnsureAnimationTransforms(UIElement element)
        {
            TransformGroup group = element.RenderTransform as TransformGroup;
            // An existing group is reused only if slots 0, 2 and 3 hold the expected types; slot 1
            // is not checked. Reusing the group keeps values left by earlier animations, so a
            // later translate does not undo a held scale.
            if (group != null && group.Children.Count >= 4
                && group.Children[0] is ScaleTransform
                && group.Children[2] is RotateTransform
                && group.Children[3] is TranslateTransform)
                return;
            // Otherwise a fresh group is built. Its transforms start at identity values, so the
            // element looks unchanged until an animation runs.
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(new ScaleTransform());
            transformGroup.Children.Add(new SkewTransform());
            transformGroup.Children.Add(new RotateTransform());
            transformGroup.Children.Add(new TranslateTransform());
            // A non-identity RenderTransform, including a group that failed the check above, is
            // kept as a fifth child and so is applied after the four animated transforms.
            if (element.RenderTransform != null && element.RenderTransform != Transform.Identity)
                transformGroup.Children.Add(element.RenderTransform);
            element.RenderTransform = transformGroup;
        }

        public static double GetScaleX(DependencyObject obj)
        {
            return (double)obj.GetValue(ScaleXProperty);
        }

        /// <summary>
        /// The default 1 is the unscaled size. Setting 2, for example, doubles the width over
        /// Duration, growing from RenderTransformOrigin because the new ScaleTransform's center is
        /// 0,0.
        /// </summary>
        public static readonly DependencyProperty ScaleXProperty =
            DependencyProperty.RegisterAttached("ScaleX", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(1d, OnScaleXChanged));

        public static void SetScaleX(DependencyObject obj, double value)
        {
            obj.SetValue(ScaleXProperty, value);
        }

        private static void OnScaleXChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnScaleValueChanged(obj, e, "X");
        }

        private static void OnScaleYChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            OnScaleValueChanged(obj, e, "Y");
        }

        public static double GetScaleY(DependencyObject obj)
        {
            return (double)obj.GetValue(ScaleYProperty);
        }

        public static readonly DependencyProperty ScaleYProperty =
            DependencyProperty.RegisterAttached("ScaleY", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(1d, OnScaleYChanged));

        public static void SetScaleY(DependencyObject obj, double value)
        {
            obj.SetValue(ScaleYProperty, value);
        }

        /// <summary>
        /// Same steps as OnTranslateChanged, but aimed at the ScaleTransform in slot 0 and
        /// reporting ScaleX or ScaleY.
        /// </summary>
        private static void OnScaleValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e, string xy)
        {
            UIElement element = obj as UIElement;
            if (element == null)
            {
                return;
            }
            EnsureAnimationTransforms(element);

            Storyboard storyboard = new Storyboard();
            storyboard.AutoReverse = GetAutoReverse(element);
            storyboard.FillBehavior = GetFillBehavior(element);
            if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                storyboard.RepeatBehavior = RepeatBehavior.Forever;
            storyboard.Completed += (s, e1) =>
            {
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(element, xy == "X" ? AnimationType.ScaleX : AnimationType.ScaleY);
                }
            };

            DoubleAnimationUsingKeyFrames doubleKeyFrameAnimation = new DoubleAnimationUsingKeyFrames();

            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = TimeSpan.FromMilliseconds(GetDuration(element));
            splineDoubleKeyFrame.Value = xy == "X" ? GetScaleX(element) : GetScaleY(element);
            splineDoubleKeyFrame.KeySpline = GetKeySpline(element);

            doubleKeyFrameAnimation.KeyFrames.Add(splineDoubleKeyFrame);
            Storyboard.SetTarget(doubleKeyFrameAnimation, element);
            // Slot 0 is the ScaleTransform; xy completes the name to ScaleX or ScaleY.
            Storyboard.SetTargetProperty(doubleKeyFrameAnimation, new PropertyPath(string.Format("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.Scale{0})", xy)));

            storyboard.Children.Add(doubleKeyFrameAnimation);

            storyboard.Begin();
        }

        public static double GetAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AngleProperty);
        }

        /// <summary>
        /// Angle is in degrees, default 0. It drives the RotateTransform in slot 2, which turns
        /// about RenderTransformOrigin because its center stays at 0,0.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.RegisterAttached("Angle", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(0d, OnAngleChanged));

        public static void SetAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AngleProperty, value);
        }

        /// <summary>
        /// Builds the same single-keyframe storyboard as the translate handler, targeting
        /// RotateTransform.Angle and reporting Rotate.
        /// </summary>
        private static void OnAngleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            if (element == null)
            {
                return;
            }
            EnsureAnimationTransforms(element);

            Storyboard storyboard = new Storyboard();
            storyboard.AutoReverse = GetAutoReverse(element);
            storyboard.FillBehavior = GetFillBehavior(element);
            if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                storyboard.RepeatBehavior = RepeatBehavior.Forever;
            storyboard.Completed += (s, e1) =>
            {
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(element, AnimationType.Rotate);
                }
            };

            DoubleAnimationUsingKeyFrames doubleKeyFrameAnimation = new DoubleAnimationUsingKeyFrames();

            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = TimeSpan.FromMilliseconds(GetDuration(element));
            splineDoubleKeyFrame.Value = GetAngle(element);
            splineDoubleKeyFrame.KeySpline = GetKeySpline(element);

            doubleKeyFrameAnimation.KeyFrames.Add(splineDoubleKeyFrame);
            Storyboard.SetTarget(doubleKeyFrameAnimation, element);
            Storyboard.SetTargetProperty(doubleKeyFrameAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[2].(RotateTransform.Angle)"));

            storyboard.Children.Add(doubleKeyFrameAnimation);

            storyboard.Begin();
        }

        public static double GetOpacity(DependencyObject obj)
        {
            return (double)obj.GetValue(OpacityProperty);
        }

        /// <summary>
        /// The default 1 is fully opaque. Setting 0 fades the element out over Duration, and with
        /// FillBehavior Stop it reappears at its base Opacity once the run ends.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.RegisterAttached("Opacity", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(1d, OnOpacityChanged));

        public static void SetOpacity(DependencyObject obj, double value)
        {
            obj.SetValue(OpacityProperty, value);
        }

        /// <summary>
        /// Animates UIElement.Opacity directly, so no transform group is needed.
        /// </summary>
        private static void OnOpacityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            if (element == null)
            {
                return;
            }

            Storyboard storyboard = new Storyboard();
            storyboard.AutoReverse = GetAutoReverse(element);
            storyboard.FillBehavior = GetFillBehavior(element);
            if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                storyboard.RepeatBehavior = RepeatBehavior.Forever;
            storyboard.Completed += (s, e1) =>
            {
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(element, AnimationType.Opacity);
                }
            };

            DoubleAnimationUsingKeyFrames doubleKeyFrameAnimation = new DoubleAnimationUsingKeyFrames();

            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = TimeSpan.FromMilliseconds(GetDuration(element));
            splineDoubleKeyFrame.Value = GetOpacity(element);
            splineDoubleKeyFrame.KeySpline = GetKeySpline(element);

            doubleKeyFrameAnimation.KeyFrames.Add(splineDoubleKeyFrame);
            Storyboard.SetTarget(doubleKeyFrameAnimation, element);
            Storyboard.SetTargetProperty(doubleKeyFrameAnimation, new PropertyPath(UIElement.OpacityProperty));

            storyboard.Children.Add(doubleKeyFrameAnimation);

            storyboard.Begin();
        }

        public static double GetWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthProperty);
        }

        /// <summary>
        /// Because the default is 0, a first assignment of 0 starts no animation, since the
        /// callback runs only on a change.
        /// </summary>
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.RegisterAttached("Width", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(0d, OnWidthChanged));

        public static void SetWidth(DependencyObject obj, double value)
        {
            obj.SetValue(WidthProperty, value);
        }

        /// <summary>
        /// Width belongs to FrameworkElement, so plain UIElements are skipped. The storyboard
        /// animates the layout Width itself rather than a transform, so neighbouring elements
        /// reflow during the run.
        /// </summary>
        private static void OnWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;
            if (element == null)
            {
                return;
            }

            Storyboard storyboard = new Storyboard();
            storyboard.AutoReverse = GetAutoReverse(element);
            storyboard.FillBehavior = GetFillBehavior(element);
            if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                storyboard.RepeatBehavior = RepeatBehavior.Forever;
            storyboard.Completed += (s, e1) =>
            {
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(element, AnimationType.Width);
                }
            };

            DoubleAnimationUsingKeyFrames doubleKeyFrameAnimation = new DoubleAnimationUsingKeyFrames();

            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = TimeSpan.FromMilliseconds(GetDuration(element));
            splineDoubleKeyFrame.Value = GetWidth(element);
            splineDoubleKeyFrame.KeySpline = GetKeySpline(element);

            doubleKeyFrameAnimation.KeyFrames.Add(splineDoubleKeyFrame);
            Storyboard.SetTarget(doubleKeyFrameAnimation, element);
            Storyboard.SetTargetProperty(doubleKeyFrameAnimation, new PropertyPath(FrameworkElement.WidthProperty));

            storyboard.Children.Add(doubleKeyFrameAnimation);

            storyboard.Begin();
        }

        public static double GetHeight(DependencyObject obj)
        {
            return (double)obj.GetValue(HeightProperty);
        }

        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.RegisterAttached("Height", typeof(double), typeof(AnimationsHelper),
                new PropertyMetadata(0d, OnHeightChanged));

        public static void SetHeight(DependencyObject obj, double value)
        {
            obj.SetValue(HeightProperty, value);
        }

        /// <summary>
        /// Mirrors OnWidthChanged for FrameworkElement.Height and reports Height on completion.
        /// </summary>
        private static void OnHeightChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;
            if (element == null)
            {
                return;
            }

            Storyboard storyboard = new Storyboard();
            storyboard.AutoReverse = GetAutoReverse(element);
            storyboard.FillBehavior = GetFillBehavior(element);
            if (GetRepeatBehavior(element) == AnimationRepeatBehavior.Forever)
                storyboard.RepeatBehavior = RepeatBehavior.Forever;
            storyboard.Completed += (s, e1) =>
            {
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(element, AnimationType.Height);
                }
            };

            DoubleAnimationUsingKeyFrames doubleKeyFrameAnimation = new DoubleAnimationUsingKeyFrames();

            SplineDoubleKeyFrame splineDoubleKeyFrame = new SplineDoubleKeyFrame();
            splineDoubleKeyFrame.KeyTime = TimeSpan.FromMilliseconds(GetDuration(element));
            splineDoubleKeyFrame.Value = GetHeight(element);
            splineDoubleKeyFrame.KeySpline = GetKeySpline(element);

            doubleKeyFrameAnimation.KeyFrames.Add(splineDoubleKeyFrame);
            Storyboard.SetTarget(doubleKeyFrameAnimation, element);
            Storyboard.SetTargetProperty(doubleKeyFrameAnimation, new PropertyPath(FrameworkElement.HeightProperty));

            storyboard.Children.Add(doubleKeyFrameAnimation);

            storyboard.Begin();
        }

        public static bool GetAutoReverse(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoReverseProperty);
        }

        /// <summary>
        /// When true, each run plays forward and then back to the starting value, doubling its
        /// length before Completed fires.
        /// </summary>
        public static readonly DependencyProperty AutoReverseProperty =
            DependencyProperty.RegisterAttached("AutoReverse", typeof(bool), typeof(AnimationsHelper),
                new PropertyMetadata(false));

        public static void SetAutoReverse(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoReverseProperty, value);
        }

        public static AnimationRepeatBehavior GetRepeatBehavior(DependencyObject obj)
        {
            return (AnimationRepeatBehavior)obj.GetValue(RepeatBehaviorProperty);
        }

        /// <summary>
        /// Uses the local AnimationRepeatBehavior enum. Forever makes storyboards loop without end,
        /// so AnimationCompleted is never raised for them.
        /// </summary>
        public static readonly DependencyProperty RepeatBehaviorProperty =
            DependencyProperty.RegisterAttached("RepeatBehavior", typeof(AnimationRepeatBehavior),
                typeof(AnimationsHelper),
                new PropertyMetadata(AnimationRepeatBehavior.None));

        public static void SetRepeatBehavior(DependencyObject obj, AnimationRepeatBehavior value)
        {
            obj.SetValue(RepeatBehaviorProperty, value);
        }


        /// <summary>
        /// 开始一个渐变动画
        /// 
        /// 使用示例：
        /// 
        /// AnimationsHelper.PlayMatrixtransformAnimation(
        ///this.Matrixtransform, newmatrix, new TimeSpan(0, 0, 0, 1));
        /// </summary>
        /// <param name="matrixtransform"></param>
        /// <param name="timespan"></param>
        public static void PlayMatrixtransformAnimation(MatrixTransform matrixtransform,
            System.Windows.Media.Matrix newmatrix, TimeSpan timespan, EventHandler completedCallback = null)
        {


            // LinearMatrixAnimation interpolates from the origin value the animation system hands
            // it. Under SnapshotAndReplace below, that origin is the matrix currently shown.
            var animation = new LinearMatrixAnimation(matrixtransform.Matrix, newmatrix, timespan);
            // The first and last tenth of timespan speed up and slow down. For example, one second
            // gives 100 ms of acceleration, 800 ms at a constant rate and 100 ms of deceleration.
            animation.AccelerationRatio = 0.1;
            animation.DecelerationRatio = 0.1;
            animation.FillBehavior = FillBehavior.HoldEnd;
            // On finish the animation is removed and newmatrix becomes the base value. The result
            // therefore stays once HoldEnd is dropped, and later direct Matrix assignments show at
            // once.
            animation.Completed += (sender, e) =>
            {
                matrixtransform.BeginAnimation(MatrixTransform.MatrixProperty, null);
                matrixtransform.Matrix = newmatrix;
                // Runs last, after the matrix is committed, so the callback sees the final Matrix.
                if (completedCallback != null) completedCallback(sender, e);
            };
            matrixtransform.BeginAnimation(MatrixTransform.MatrixProperty, animation,
               HandoffBehavior.SnapshotAndReplace);
        }


    }



    /// <summary>
    /// Only Forever changes a storyboard; None leaves the default single run.
    /// </summary>
    public enum AnimationRepeatBehavior
    {
        None,
        Forever
    }
}
