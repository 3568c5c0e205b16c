/*
 * A WPF AnimationTimeline that moves a Matrix value toward To by interpolating scale and offset
 * against the clock's progress. PlayMatrixtransformAnimation in AnimationsHelper starts it on a
 * MatrixTransform and commits the end value itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace WELTEVIA.Controls.Animations
{
    //线性矩阵动画类
    public class LinearMatrixAnimation : AnimationTimeline
    {
        public LinearMatrixAnimation()
        {

        }

        public static DependencyProperty FromProperty =
           DependencyProperty.Register("From", typeof(System.Windows.Media.Matrix?), typeof(LinearMatrixAnimation), new PropertyMetadata(null));

        public static DependencyProperty ToProperty =
          DependencyProperty.Register("To", typeof(System.Windows.Media.Matrix?), typeof(LinearMatrixAnimation), new PropertyMetadata(null));

        public System.Windows.Media.Matrix? From
        {
            set
            {
                this.SetValue(FromProperty, value);
            }
            get
            {
                return (System.Windows.Media.Matrix?)this.GetValue(FromProperty);
            }
        }

        public System.Windows.Media.Matrix? To
        {
            set
            {
                this.SetValue(ToProperty, value);
            }
            get
            {
                return (System.Windows.Media.Matrix?)this.GetValue(ToProperty);
            }
        }

        public LinearMatrixAnimation(System.Windows.Media.Matrix from, System.Windows.Media.Matrix to, Duration duration)
        {
            this.Duration = duration;
            this.From = from;
            this.To = to;
        }

        /// <summary>
        /// Interpolates from defaultoriginvalue, the value the animation system supplies, toward
        /// To. M11, M22 and both offsets move linearly with progress a, which is already shaped by
        /// any acceleration ratios; for example, M11 going from 1 to 3 is 2 at a = 0.5. M12 and M21
        /// are always 0, so rotation or skew in either matrix is dropped.
        /// </summary>
        public override object GetCurrentValue(object defaultoriginvalue,
            object defaultdestinationvalue, AnimationClock animationclock)
        {
            // Progress is absent while the clock is not active, and null is returned then.
            if (!animationclock.CurrentProgress.HasValue)
            {
                return null;
            }
            double a = animationclock.CurrentProgress.Value;
            System.Windows.Media.Matrix oldmatrix = (System.Windows.Media.Matrix)defaultoriginvalue;
            if (this.To.HasValue)
            {
                System.Windows.Media.Matrix newmatrix = new System.Windows.Media.Matrix(
                    (this.To.Value.M11 - oldmatrix.M11) * a + oldmatrix.M11,
                    0,
                    0,
                    (this.To.Value.M22 - oldmatrix.M22) * a + oldmatrix.M22,
                    (this.To.Value.OffsetX - oldmatrix.OffsetX) * a + (oldmatrix.OffsetX),
                    (this.To.Value.OffsetY - oldmatrix.OffsetY) * a + (oldmatrix.OffsetY)
                    );
                return newmatrix;
            }
            // Without To, the result is the identity matrix regardless of progress.
            return System.Windows.Media.Matrix.Identity;
        }
        public override Type TargetPropertyType
        {
            get
            {
                return typeof(System.Windows.Media.Matrix);
            }
        }

        /// <summary>
        /// Required by Freezable, which uses this blank instance when the timeline is cloned.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new LinearMatrixAnimation();
        }
    }
}
