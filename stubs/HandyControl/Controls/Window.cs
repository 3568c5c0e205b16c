// Stand-in for HandyControl's HandyControl.Controls.Window (the HandyControl WPF control library):
// a plain WPF window. Only what the callers use: MainWindow derives from it (XAML hc:Window) and
// sets NonClientAreaHeight when maximized.
namespace HandyControl.Controls
{
    public class Window : System.Windows.Window
    {
        /// <summary>
        /// Height of the title area. The plain window draws the system title bar, so the value is
        /// only held.
        /// </summary>
        public double NonClientAreaHeight { get; set; }
    }
}
