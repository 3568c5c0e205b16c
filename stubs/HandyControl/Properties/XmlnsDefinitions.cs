// Stand-in for the XAML namespace of the HandyControl WPF control library: maps
// https://handyorg.github.io/handycontrol (used as xmlns:hc in MainWindow.xaml) to the stand-in's
// controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]
