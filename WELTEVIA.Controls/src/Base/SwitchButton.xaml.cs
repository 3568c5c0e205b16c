/*
 * Implements an on/off switch that changes state by playing one of two storyboards from the
 * control's resources. A click on the border, or a write to IsOn, starts the matching storyboard
 * and sets _isSwitching. That storyboard's Completed handler then records the new state, clears
 * the flag and raises StateChanged. So IsOn reports the old state until the animation ends.
 * Exceptions in each of these steps are logged through VSBase.Log.Logger.Exp and swallowed.
 */
using System;





using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;


using System.Windows.Media.Animation;






namespace WELTEVIA.Controls.Base

{
    /// <summary>

    /// SwitchButton.xaml 的交互逻辑

    /// </summary>

    public partial class SwitchButton : UserControl

    {

        /// <summary>
        /// Both storyboards are looked up once in the constructor. Null means the resource was
        /// absent or was not a Storyboard, and the setter and click handler then skip that
        /// direction.
        /// </summary>
        private Storyboard _sbOn = null;

        private Storyboard _sbOff = null;



        /// <summary>
        /// Raised with null event args from a Completed handler after _isOn has been updated, so a
        /// handler that reads IsOn sees the new state.
        /// </summary>
        public event EventHandler StateChanged;



        /// <summary>
        /// Starts as true before any animation has run, so the first click plays the off
        /// storyboard.
        /// </summary>
        private bool _isOn = true;

        public bool IsOn

        {

            get { return _isOn; }

            // The setter never writes _isOn and does not check _isSwitching; it only starts a
            // storyboard. Assigning the current value replays that animation and still raises
            // StateChanged when it completes.
            set

            {

                try

                {

                    if (value)

                    {

                        if (_sbOn != null)

                        {

                            _isSwitching = true;

                            _sbOn.Begin();

                        }



                    }

                    else

                    {

                        if (_sbOff != null)

                        {

                            _isSwitching = true;

                            _sbOff.Begin();

                        }



                    }

                }

                catch (Exception ex)

                {

                    VSBase.Log.Logger.Exp(ex);

                }



            }

        }

        public SwitchButton()

        {

            InitializeComponent();



            this.MouseDown += (s, e) =>

            {

                e.Handled = true;

            };

            try

            {

                _sbOn = this.Resources["StoryboardOn"] as Storyboard;



                _sbOff = this.Resources["StoryboardSwithOff"] as Storyboard;

                _sbOn.Completed += (s, e) =>

                {

                    try

                    {

                        _isOn = true;

                        _isSwitching = false;

                        if (StateChanged != null)

                        {

                            StateChanged(this, null);

                        }

                    }

                    catch (Exception ex)

                    {

                        VSBase.Log.Logger.Exp(ex);

                    }



                };

                _sbOff.Completed += (s, e) =>

                {

                    try

                    {

                        _isSwitching = false;

                        _isOn = false;

                        if (StateChanged != null)

                        {

                            StateChanged(this, null);

                        }

                    }

                    catch (Exception ex)

                    {

                        VSBase.Log.Logger.Exp(ex);

                    }



                };

            }

            catch (Exception ex)

            {

                VSBase.Log.Logger.Exp(ex);

            }

        }



        private bool _isSwitching = false;

        private void border_MouseUp(object sender, MouseButtonEventArgs e)

        {

            try

            {

                // A click during an animation is ignored until Completed clears the flag, so rapid
                // clicks cannot start both storyboards.
                if (_isSwitching)

                    return;



                if (_isOn)

                {

                    if (_sbOff != null)

                    {

                        _isSwitching = true;

                        _sbOff.Begin();

                    }

                }

                else

                {

                    if (_sbOn != null)

                    {

                        _isSwitching = true;

                        _sbOn.Begin();

                    }

                }



            }

            catch (Exception ex)

            {

                VSBase.Log.Logger.Exp(ex);

            }

            finally

            {

                e.Handled = true;

            }



        }

    }

}
