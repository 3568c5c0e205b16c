/*
 * Empty MEF-exported view model for the map control, holding no state.
 */
using System.ComponentModel.Composition;
using Prism.Mvvm;

namespace WELTEVIA.Controls.Maps
{
    [Export]
    class UCMapViewModel : BindableBase
    {
        public UCMapViewModel() { }
    }
}
