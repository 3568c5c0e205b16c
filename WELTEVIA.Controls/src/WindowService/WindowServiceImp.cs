/*
 * Opens views in separate windows through Prism navigation, shared as a single MEF export of
 * IWindowService. The constructor builds five single-active regions with random GUID names, each
 * carrying the window activation behavior with the main window as host, and registers them with
 * the region manager. Each Show picks the region at index PrismWindow.WindowLevel, the number of
 * windows still open, so a window opened from another lands in its own region and does not replace
 * its opener. The shorter overloads pass nulls to the four-argument forms.
 */
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Controls.WindowService
{
    [Export( typeof( IWindowService ) )]
    [PartCreationPolicy( CreationPolicy.Shared )]
    public class WindowServiceImp : IWindowService
    {
        IRegionManager _regionMng;
        List<IRegion> _regions = new List<IRegion>();
        [ImportingConstructor]
        public WindowServiceImp( IRegionManager regionMng )
        {
            _regionMng = regionMng;

            // Five regions set the nesting depth: with two windows open the next one uses region
            // index 2, and once five are open Show does nothing.
            for(int i = 0;i<5;i++)
            {
                IRegion region = new Prism.Regions.SingleActiveRegion();
                region.Name = Guid.NewGuid().ToString();

                var activationBehavior = new PrismWindowRegionActivationBehavior();
                // The main window is read here, so it must already exist when the service is
                // created for the window to have an owner.
                activationBehavior.HostControl = Application.Current.MainWindow;
                region.Behaviors.Add(PrismWindowRegionActivationBehavior.BehaviorKey, activationBehavior);

                _regionMng.Regions.Add(region.Name, region);
                _regions.Add(region);
            }
        }

        public void Show( Uri uri )
        {
            Show( uri, null, null );
        }

        public void Show( Uri uri, WindowArgs arg )
        {
            Show( uri, arg, null );
        }

        public void Show( Uri uri, WindowArgs arg, NavigationParameters param )
        {
            Show(uri, arg, param, null);
        }

        public void Show(Uri uri, WindowArgs arg, NavigationParameters param, string title)
        {
            try
            {
                if (PrismWindow.WindowLevel< _regions.Count)
                {
                    // The arguments are stored before navigating because the behavior's
                    // CreateWindow reads them from the region's Context.
                    _regions[PrismWindow.WindowLevel].Context = arg;
                    _regionMng.RequestNavigate(_regions[PrismWindow.WindowLevel].Name, uri, param);
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        public void Show( string viewExportName )
        {
            Show( viewExportName, null, null );
        }

        public void Show( string viewExportName, WindowArgs arg )
        {
            Show( viewExportName, arg, null );
        }

        public void Show( string viewExportName, WindowArgs arg, NavigationParameters param )
        {
            Show(viewExportName, arg, param, null);
        }

        public void Show(string viewExportName, WindowArgs arg, NavigationParameters param, string title)
        {
            try
            {
                if (PrismWindow.WindowLevel < _regions.Count)
                {
                    var i = _regions[PrismWindow.WindowLevel].Views.Count();
                    // Unlike the Uri overload, this one clears the region's existing views first,
                    // so navigation does not reuse a view already in the region.
                    _regions[PrismWindow.WindowLevel].RemoveAll();
                    var j = _regions[PrismWindow.WindowLevel].Views.Count();

                    _regions[PrismWindow.WindowLevel].Context = arg;
                    // The export name becomes a relative URI, for example SettingsView becomes
                    // "/SettingsView".
                    _regionMng.RequestNavigate(_regions[PrismWindow.WindowLevel].Name, new Uri("/" + viewExportName, UriKind.RelativeOrAbsolute), param);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
