using System.Windows.Controls;

namespace GISCore.Controls
{
    /// <summary>
    /// Where an event happened, on the Bing map: a red point with a ring pulsing out of it.
    /// </summary>
    public partial class UCAlarmPoint : UserControl
    {
        public UCAlarmPoint()
        {
            InitializeComponent();
        }
    }
}
