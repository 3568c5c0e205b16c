/*
 * Code-behind for a XAML user control whose constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VSBase.Log;

namespace GISCore.Controls
{
    /// <summary>
    /// UCTextIconOverlay.xaml 的交互逻辑
    /// </summary>
    public partial class UCTextIconOverlay : UserControl
    {
        public UCTextIconOverlay()
        {
            InitializeComponent();
        }

        public void SetPosition(Microsoft.Maps.MapControl.WPF.Location location)
        {
          
        }

        public void SetText(string text)
        {
            
        }
    }
}
