/*
 * Shows one page of Items at a time and slides between pages using two containers, cc1 and cc2,
 * each moved by its own transform, stf1 or stf2. _isFirstPanel records which container is visible.
 * NavigateTo places the target page in the spare container, off-screen on the right for a forward
 * move or on the left for a backward one. BeginMoveTo then animates both containers by one grid
 * width and sets _currentIndex, after which the two containers swap roles. NavigateToNoAnimation
 * swaps the visible page in place and does not change which container is visible.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VSBase;
using Log = VSBase.Log;

namespace WELTEVIA.Controls.Base
{
    /// <summary>
    /// UCPagePanel.xaml 的交互逻辑
    /// </summary>
    public partial class UCPagePanel : UserControl
    {
        /// <summary>
        /// True while cc1 holds the visible page; each animated navigation flips it.
        /// </summary>
        bool _isFirstPanel = true;
        /// <summary>
        /// Index of the page shown or sliding in; it changes only in BeginMoveTo and
        /// NavigateToNoAnimation.
        /// </summary>
        int _currentIndex = 0;


        public UCPagePanel()
        {
            InitializeComponent();

            this.Loaded += UCPagePanel_Loaded;

            Items = new List<UIElement>();
        }

        public List<UIElement> Items { get; set; }

        /// <summary>
        /// Runs on every Loaded, so each load resets to cc1 visible at X = 0 and parks stf2 one
        /// width to the right.
        /// </summary>
        private void UCPagePanel_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                stf1.X = 0;
                stf2.X = grid.ActualWidth;

                _isFirstPanel = true;

                // Clamps the index into range: with 3 items, 5 becomes 2. With no items it becomes
                // -1 and then 0, and no page is set.
                if (_currentIndex > Items.Count - 1)
                    _currentIndex = Items.Count - 1;
                if (_currentIndex < 0)
                    _currentIndex = 0;

                if (Items.Count > 0)
                {
                    cc1.Child = Items[_currentIndex];
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 动画跳转页面
        /// </summary>
        /// <param name="index"></param>
        public void NavigateTo(int index)
        {
            try
            {
                // An out-of-range index or the current index is ignored without error.
                if (index >= 0 && index <= Items.Count - 1 && index != _currentIndex)
                {
                    // The swap runs later on the dispatcher; it checks the index again first
                    // because _currentIndex may have changed by then.
                    AppDispatcher.BeginInvoke(new Action(() =>
                    {
                        if (index == _currentIndex)
                            return;
                        // Forward moves bring the new page in from the right.
                        if (index > _currentIndex)
                        {
                            if (_isFirstPanel)
                            {
                                // Removing any running animation first is required, because an
                                // active animation's value would otherwise override this X
                                // assignment.
                                stf2.BeginAnimation(TranslateTransform.XProperty, null);
                                stf2.X = grid.ActualWidth;
                                cc2.Child = Items[index];
                            }
                            else
                            {
                                stf1.BeginAnimation(TranslateTransform.XProperty, null);
                                stf1.X = grid.ActualWidth;
                                cc1.Child = Items[index];
                            }
                        }
                        else
                        {
                            // Backward moves bring the new page in from the left, at minus one
                            // width.
                            if (_isFirstPanel)
                            {
                                stf2.BeginAnimation(TranslateTransform.XProperty, null);
                                stf2.X = -grid.ActualWidth;
                                cc2.Child = Items[index];
                            }
                            else
                            {
                                stf1.BeginAnimation(TranslateTransform.XProperty, null);
                                stf1.X = -grid.ActualWidth;
                                cc1.Child = Items[index];
                            }
                        }
                        // Must run before the flip, because BeginMoveTo reads _isFirstPanel as the
                        // panel that is leaving.
                        BeginMoveTo(index);

                        // The container just filled becomes the visible one.
                        _isFirstPanel = !_isFirstPanel;
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        /// <summary>
        /// static对象的跳转
        /// </summary>
        /// <param name="index"></param>
        public void NavigateToNoAnimation(int index)
        {
            try
            {
                // A WPF element can have only one parent, so setting it on the visible container
                // while the spare still holds it would throw.
                if (index >= 0 && index <= Items.Count - 1 && index != _currentIndex)
                {
                    // Puts the new page straight into the visible Border with no slide; the spare
                    // Border only gives up the page if it still holds it.
                    if (_isFirstPanel)
                    {
                        if (cc2.Child == Items[index])
                            cc2.Child = null;
                        cc1.Child = Items[index];
                    }
                    else
                    {
                        if (cc1.Child == Items[index])
                            cc1.Child = null;
                        cc2.Child = Items[index];
                    }
                    // _isFirstPanel stays unchanged, because the visible container has not
                    // changed.
                    _currentIndex = index;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 跳转动画
        /// </summary>
        /// <param name="index"></param>
        void BeginMoveTo(int index)
        {
            // The single keyframe gives only the end value, so each transform animates from its
            // current X over 500 ms; the spline (0,1),(0.5,1) starts fast and eases out. Example
            // with width 800, going forward while cc1 is visible: stf1 moves from 0 to -800 and
            // stf2 from 800 to 0. Going backward while cc2 is visible: stf1 moves from -800 to 0
            // and stf2 from 0 to 800.
            try
            {
                if (index >= 0 && index <= Items.Count - 1 && index != _currentIndex)
                {
                    if (index > _currentIndex)
                    {
                        DoubleAnimationUsingKeyFrames d = new DoubleAnimationUsingKeyFrames();
                        SplineDoubleKeyFrame s1 = new SplineDoubleKeyFrame()
                        {
                            KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)),
                            KeySpline = new KeySpline()
                            {
                                ControlPoint1 = new Point(0, 1),
                                ControlPoint2 = new Point(0.5, 1)
                            },
                            Value = _isFirstPanel ? -grid.ActualWidth : 0
                        };
                        d.KeyFrames.Add(s1);
                        stf1.BeginAnimation(TranslateTransform.XProperty, d);

                        DoubleAnimationUsingKeyFrames d1 = new DoubleAnimationUsingKeyFrames();
                        SplineDoubleKeyFrame s2 = new SplineDoubleKeyFrame()
                        {
                            KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)),
                            KeySpline = new KeySpline()
                            {
                                ControlPoint1 = new Point(0, 1),
                                ControlPoint2 = new Point(0.5, 1)
                            },
                            Value = _isFirstPanel ? 0 : -grid.ActualWidth
                        };
                        d1.KeyFrames.Add(s2);
                        stf2.BeginAnimation(TranslateTransform.XProperty, d1);
                    }
                    else
                    {
                        DoubleAnimationUsingKeyFrames d2 = new DoubleAnimationUsingKeyFrames();
                        SplineDoubleKeyFrame s3 = new SplineDoubleKeyFrame()
                        {
                            KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)),
                            KeySpline = new KeySpline()
                            {
                                ControlPoint1 = new Point(0, 1),
                                ControlPoint2 = new Point(0.5, 1)
                            },
                            Value = _isFirstPanel ? grid.ActualWidth : 0
                        };
                        d2.KeyFrames.Add(s3);
                        stf1.BeginAnimation(TranslateTransform.XProperty, d2);

                        DoubleAnimationUsingKeyFrames d3 = new DoubleAnimationUsingKeyFrames();
                        SplineDoubleKeyFrame s4 = new SplineDoubleKeyFrame()
                        {
                            KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)),
                            KeySpline = new KeySpline()
                            {
                                ControlPoint1 = new Point(0, 1),
                                ControlPoint2 = new Point(0.5, 1)
                            },
                            Value = _isFirstPanel ? 0 : grid.ActualWidth
                        };
                        d3.KeyFrames.Add(s4);
                        stf2.BeginAnimation(TranslateTransform.XProperty, d3);
                    }

                    // Updated only after both animations start; the animations themselves finish
                    // later.
                    _currentIndex = index;
                }
            }
            catch(Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
    }
}
