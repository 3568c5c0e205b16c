/*
 * Restricts a TextBox to numeric input between Min and Max. PreviewTextInput builds the text as it
 * would be after each typed character and rejects the character if any check fails. PreviewKeyDown
 * blocks Ctrl+V, and LostFocus replaces a parsed value below Min with Min. IsDouble decides
 * whether one dot is allowed and whether the candidate is parsed as an int or as a double in the
 * en-US culture.
 */
using System;




using System.Globalization;

using System.Linq;







using System.Text.RegularExpressions;

using System.Windows.Input;



namespace WELTEVIA.Controls.Base

{
    using System;



    using System.Windows;



    using System.Windows.Controls;







    /// <summary>



    /// 工艺，数响曲面模块，自定义textboxex，只能运行输入数字，并且限定了max和min



    /// </summary>



    public class TextBoxExNumber : TextBox



    {



        public TextBoxExNumber()



        {



            PreviewTextInput += TextBoxExNumber_PreviewTextInput;

            PreviewKeyDown += TextBoxExNumber_PreviewKeyDown;

            LostFocus += TextBoxExNumber_LostFocus;

        }



        /// <summary>
        /// Only the lower bound is enforced here. Text that fails to parse, or that lies above Max,
        /// is left as it is.
        /// </summary>
        private void TextBoxExNumber_LostFocus(object sender, RoutedEventArgs e)



        {

            double val = 0.0;

            if (double.TryParse(Text, NumberStyles.Float, new CultureInfo("en-US"), out val))

            {

                if (val < Min)

                {

                    Text = Min.ToString();

                }

            }



        }



        /// <summary>
        /// Marks the key handled when V is pressed with Ctrl held, so paste is blocked. Every other
        /// key passes through.
        /// </summary>
        private void TextBoxExNumber_PreviewKeyDown(object sender, KeyEventArgs e)



        {

            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)



                e.Handled = true;



            else



                e.Handled = false;



        }



        private void TextBoxExNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)



        {

            // The pattern matches exactly one digit or dot, so a composition of several characters
            // at once is rejected as a whole.
            Regex regex = new Regex(@"^(\.|\d)$");



            e.Handled = !regex.IsMatch(e.Text);



            if (e.Handled)

                return;



            try

            {

                TextBox tb = sender as TextBox;

                // Typed text replaces the current selection. With Text "125", the "2" selected and
                // "4" typed, the candidate is "1" + "4" + "5" = "145".
                string txt = tb.Text.Substring(0, tb.SelectionStart) + e.Text + tb.Text.Substring(tb.SelectionStart + tb.SelectionLength);

                // An integer takes no dot and a decimal one at most, however short the input.
                if (txt.Count(d => d == '.') > (IsDouble ? 1 : 0))

                {

                    e.Handled = true;

                    return;

                }

                // Short input skips the range check. With Max 100 the limit is 3 digits: "50" is
                // accepted as typed, and "500" is then checked and rejected; LostFocus raises a
                // value below Min.
                if (txt.Replace(".", "").Length < Max.ToString().Length)

                {

                    e.Handled = false;

                    return;

                }



                if (IsDouble == false)

                {

                    // Text that int.Parse cannot read throws, and the catch below then rejects the
                    // character.
                    int val = int.Parse(txt);

                    if (val >= Min && val <= Max)

                        e.Handled = false;

                    else

                        e.Handled = true;

                }

                else

                {

                    // With IsDouble set, Max 2.5 and candidate "2.75", the value parses to 2.75
                    // and the character is rejected. The en-US culture keeps the dot as the
                    // decimal separator whatever the system setting is.
                    double val = double.Parse(txt, new CultureInfo("en-US"));

                    if (val >= Min && val <= Max)

                        e.Handled = false;

                    else

                        e.Handled = true;

                }



            }

            catch (Exception)

            {

                e.Handled = true;

            }



        }





        /// <summary>
        /// Defaults to 0.0, as Min does. Then Max.ToString() is "0", every candidate reaches the
        /// range check, and only text that parses to 0 is accepted.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(TextBoxEx), new PropertyMetadata(0.0));





        public double Max



        {



            get { return (double)GetValue(MaxProperty); }

            set { SetValue(MaxProperty, value); }



        }





        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(double), typeof(TextBoxEx), new PropertyMetadata(0.0));





        public double Min

        {

            get { return (double)GetValue(MinProperty); }

            set { SetValue(MinProperty, value); }

        }

        /// <summary>
        /// Defaults to false, so the box takes whole numbers only unless this is set.
        /// </summary>
        public static readonly DependencyProperty IsDoubleProperty = DependencyProperty.Register("IsDouble", typeof(bool), typeof(TextBoxEx), new PropertyMetadata(false));





        public bool IsDouble



        {



            get { return (bool)GetValue(IsDoubleProperty); }



            set { SetValue(IsDoubleProperty, value); }



        }

    }



}
