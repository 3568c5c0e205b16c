/*
 * Exported through MEF with an empty importing constructor, so the container can create it with no
 * dependencies.
 */
using Prism.Mvvm;
using System.ComponentModel.Composition;

namespace WELTEVIA.Config.ViewModels.DeviceParams
{
    [Export]
    public class UCDeviceParamsViewModel : BindableBase        
    {
        [ImportingConstructor]
        public UCDeviceParamsViewModel()
        {

        }
    }
}
