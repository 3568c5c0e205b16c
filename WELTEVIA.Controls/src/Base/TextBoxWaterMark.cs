/*
 * Adds a WaterMark string dependency property to TextBox. It is registered without metadata, so
 * its default is null, and nothing in the class reads it.
 */
using System.Windows;

using System.Windows.Controls;



namespace WELTEVIA.Controls.Base

{
    using System.Windows;



    using System.Windows.Controls;







    /// <summary>



    /// 给textbox添加背景文字



    /// </summary>



    public class TextBoxWaterMark : TextBox



    {



        public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(TextBoxWaterMark));





        public string WaterMark



        {



            get



            {

                return (string)this.GetValue(WaterMarkProperty);

            }



            set



            {

                this.SetValue(WaterMarkProperty, value);

            }



        }



    }



}
