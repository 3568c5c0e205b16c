using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WELTEVIA.Evidence.Views
{
    [Export("ModuleEvidence")]
    public partial class Shell : UserControl
    {
        public Shell()
        {
            InitializeComponent();
        }
    }
}
