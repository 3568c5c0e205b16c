using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WELTEVIA.Message.Views
{
    [Export("ModuleMessage")]
    public partial class Shell : UserControl
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
