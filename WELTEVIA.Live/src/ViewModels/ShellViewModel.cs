/*
 * Empty view model for the shell, exported through MEF; it holds no state and its constructor does
 * nothing.
 */
using System.ComponentModel.Composition;
using Prism.Mvvm;

namespace WELTEVIA.Live.ViewModels
{
    /// <summary>
    /// Shell界面ViewModel
    /// </summary>
    [Export]
    internal class ShellViewModel : BindableBase
    {
        public ShellViewModel()
        {
        }
    }
}
