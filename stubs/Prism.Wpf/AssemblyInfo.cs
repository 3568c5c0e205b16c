// Stand-in for Prism 6 (its XAML namespace), written from the program's callers.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
