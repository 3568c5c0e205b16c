/*
 * Extends TextBox with a corner radius, a unit label and a watermark string, and shows or hides a
 * PART_Watermark TextBlock from its template as the text becomes empty or not. CornerRadius and
 * UnitText are only stored.
 */
namespace WELTEVIA.Controls.Base



{
    using System.Windows;



    using System.Windows.Controls;







    /// <summary>



    /// 修改TextBox样式：1、添加圆角，2、添加单位



    /// </summary>



    public class TextBoxEx : TextBox



    {

        public TextBoxEx()

        {

            TextChanged += TextBoxEx_TextChanged;

        }



        /// <summary>
        /// Visibility is updated only when the text changes, so before the first edit the watermark
        /// keeps whatever visibility the template gives it. Null and empty text both show it.
        /// </summary>
        private void TextBoxEx_TextChanged(object sender, TextChangedEventArgs e)

        {

            if (_txbWatermark != null)

            {

                _txbWatermark.Visibility = string.IsNullOrEmpty(Text) ? Visibility.Visible : Visibility.Collapsed;

            }

        }



        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(TextBoxEx), new PropertyMetadata(new CornerRadius(0)));





        public CornerRadius CornerRadius



        {



            get { return (CornerRadius)GetValue(CornerRadiusProperty); }



            set { SetValue(CornerRadiusProperty, value); }



        }





        public static readonly DependencyProperty UnitTextProperty = DependencyProperty.Register("UnitText", typeof(string), typeof(TextBoxEx), new PropertyMetadata(null));





        public string UnitText



        {



            get { return (string)GetValue(UnitTextProperty); }



            set { SetValue(UnitTextProperty, value); }



        }

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(TextBoxEx), new PropertyMetadata(null));





        public string Watermark



        {



            get { return (string)GetValue(WatermarkProperty); }



            set { SetValue(WatermarkProperty, value); }



        }



        private TextBlock _txbWatermark = null;



        /// <summary>
        /// The part is looked up again each time a template is applied. If the template has no
        /// TextBlock named PART_Watermark, the field stays null and text changes skip the
        /// watermark.
        /// </summary>
        public override void OnApplyTemplate()

        {

            base.OnApplyTemplate();

            this._txbWatermark = this.GetTemplateChild("PART_Watermark") as TextBlock;

        }

    }

}
