// Stand-in for Prism 6 (Prism.Regions, Prism.Regions.Behaviors), written from the program's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using Prism.Regions.Behaviors;

namespace Prism.Regions
{
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedTo(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }

    /// <summary>Key/value parameters handed to the navigation target; a missing key reads as null.</summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public object this[string key]
        {
            get
            {
                foreach (var e in _entries)
                    if (string.Equals(e.Key, key, StringComparison.Ordinal)) return e.Value;
                return null;
            }
        }

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService, Uri uri, NavigationParameters navigationParameters = null)
        {
            NavigationService = navigationService;
            Uri = uri;
            // Query-string values in the Uri are not merged into Parameters here, unlike Prism,
            // whose NavigationContext parses them in.
            Parameters = navigationParameters ?? new NavigationParameters();
        }

        public IRegionNavigationService NavigationService { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationParameters Parameters { get; private set; }
    }

    public class NavigationResult
    {
        public NavigationResult(NavigationContext context, bool? result) { Context = context; Result = result; }
        public NavigationResult(NavigationContext context, Exception error) { Context = context; Error = error; Result = false; }

        public bool? Result { get; private set; }
        public Exception Error { get; private set; }
        public NavigationContext Context { get; private set; }
    }

    /// <summary>Live read-only view of a region's views (or active views).</summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
    }

    internal sealed class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        public ViewsCollection(ObservableCollection<object> list) : base(list) { }
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; set; }
        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    /// <summary>Finds or creates the view a navigation request names.</summary>
    public interface IRegionNavigationContentLoader
    {
        object LoadContent(IRegion region, NavigationContext navigationContext);
    }

    public interface IRegion
    {
        string Name { get; set; }
        IViewsCollection Views { get; }
        IViewsCollection ActiveViews { get; }
        object Context { get; set; }
        IRegionManager RegionManager { get; set; }
        IRegionBehaviorCollection Behaviors { get; }
        IRegionManager Add(object view);
        void Remove(object view);
        void RemoveAll();
        void Activate(object view);
        void Deactivate(object view);
        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    /// <summary>A region where any number of views can be active.</summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _active = new ObservableCollection<object>();

        public Region()
        {
            Views = new ViewsCollection(_views);
            ActiveViews = new ViewsCollection(_active);
            Behaviors = new RegionBehaviorCollection(this);
            NavigationService = new RegionNavigationService { Region = this };
        }

        public string Name { get; set; }
        public IViewsCollection Views { get; private set; }
        public IViewsCollection ActiveViews { get; private set; }
        public object Context { get; set; }
        public IRegionManager RegionManager { get; set; }
        public IRegionBehaviorCollection Behaviors { get; private set; }
        public IRegionNavigationService NavigationService { get; private set; }

        public IRegionManager Add(object view)
        {
            // Adding a view that is already in the region duplicates it here; Prism throws
            // InvalidOperationException instead.
            _views.Add(view);
            return RegionManager;
        }

        public void Remove(object view)
        {
            // A view that is not in the region is ignored here; Prism's Remove throws
            // ArgumentException.
            if (_active.Contains(view)) _active.Remove(view);
            _views.Remove(view);
        }

        public void RemoveAll()
        {
            foreach (var view in _views.ToList()) Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException("The view is not in region " + Name);
            if (!_active.Contains(view)) _active.Add(view);
        }

        /// <summary>Deactivates the view; a view (or view model) whose KeepAlive is false leaves the region.</summary>
        public virtual void Deactivate(object view)
        {
            // Prism's Deactivate throws for a view not in the region and never removes views
            // itself; there KeepAlive is applied by a separate region behaviour, which also
            // honours RegionMemberLifetimeAttribute.
            if (!_active.Remove(view)) return;
            var lifetime = view as IRegionMemberLifetime ?? (view as FrameworkElement)?.DataContext as IRegionMemberLifetime;
            if (lifetime != null && !lifetime.KeepAlive) Remove(view);
        }

        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
            => NavigationService.RequestNavigate(target, navigationCallback, navigationParameters);
    }

    /// <summary>A region with at most one active view: activating one deactivates the others.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var other in ActiveViews.Where(v => v != view).ToList()) Deactivate(other);
            base.Activate(view);
        }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
        void Add(string regionName, IRegion region);
        bool Remove(string regionName);
        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        IRegionManager AddToRegion(string regionName, object view);
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
        void RequestNavigate(string regionName, Uri source);
        void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback);
        void RequestNavigate(string regionName, Uri source, NavigationParameters navigationParameters);
        void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    /// <summary>
    /// Holds the named regions; views registered for a region name are added when that region
    /// arrives (or at once if it is there). XAML marks region hosts with the RegionName attached property.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly RegionCollection _regions;
        private readonly Dictionary<string, List<Func<object>>> _registered = new Dictionary<string, List<Func<object>>>();

        public RegionManager()
        {
            _regions = new RegionCollection(this);
        }

        /// <summary>The application's manager (set by the bootstrapper), used for hosts outside the shell's tree.</summary>
        internal static RegionManager Main { get; set; }

        public IRegionCollection Regions => _regions;

        public IRegionManager AddToRegion(string regionName, object view)
        {
            Regions[regionName].Add(view);
            return this;
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
            => RegisterViewWithRegion(regionName, () => ServiceLocator.Current.GetInstance(viewType));

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (!_registered.TryGetValue(regionName, out var list)) _registered[regionName] = list = new List<Func<object>>();
            list.Add(getContentDelegate);
            if (_regions.ContainsRegionWithName(regionName)) _regions[regionName].Add(getContentDelegate());
            return this;
        }

        internal void OnRegionAdded(IRegion region)
        {
            if (region.Name != null && _registered.TryGetValue(region.Name, out var list))
                foreach (var create in list) region.Add(create());
        }

        public void RequestNavigate(string regionName, Uri source) => RequestNavigate(regionName, source, null, null);
        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback) => RequestNavigate(regionName, source, navigationCallback, null);
        public void RequestNavigate(string regionName, Uri source, NavigationParameters navigationParameters) => RequestNavigate(regionName, source, null, navigationParameters);

        /// <summary>Navigates the named region; an unknown region answers the callback with a false result.</summary>
        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            // Every overload here accepts a null callback; Prism throws ArgumentNullException for
            // a null callback wherever one is taken.
            if (_regions.ContainsRegionWithName(regionName))
                _regions[regionName].RequestNavigate(source, navigationCallback, navigationParameters);
            else
                navigationCallback?.Invoke(new NavigationResult(new NavigationContext(null, source, navigationParameters), false));
        }

        #region attached properties

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);
        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);
        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        /// <summary>Adapts the host (ContentControl: one active view shown as Content) and registers its region.</summary>
        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var name = e.NewValue as string;
            if (string.IsNullOrEmpty(name) || System.ComponentModel.DesignerProperties.GetIsInDesignMode(d)) return;
            var region = Adapt(d);
            region.Name = name;
            var manager = GetRegionManager(d) ?? Main;
            if (manager != null)
            {
                Register(manager, region);
                return;
            }
            if (d is FrameworkElement fe)
            {
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, a) =>
                {
                    fe.Loaded -= onLoaded;
                    var m = GetRegionManager(fe) ?? Main;
                    if (m != null) Register(m, region);
                };
                fe.Loaded += onLoaded;
            }
        }

        /// <summary>
        /// Prism's registration throws ArgumentException when the name is already taken, where this
        /// stub replaces the old region.
        /// </summary>
        private static void Register(IRegionManager manager, IRegion region)
        {
            // A host built again (a view created anew) takes over the name.
            if (manager.Regions.ContainsRegionWithName(region.Name)) manager.Regions.Remove(region.Name);
            manager.Regions.Add(region);
        }

        private static IRegion Adapt(DependencyObject host)
        {
            // Only ContentControl hosts are adapted here; Prism also adapts Selector and
            // ItemsControl hosts and lets the application add adapters.
            if (host is ContentControl cc)
            {
                var region = new SingleActiveRegion();
                region.ActiveViews.CollectionChanged += (s, a) => cc.Content = region.ActiveViews.FirstOrDefault();
                region.Views.CollectionChanged += (s, a) =>
                {
                    if (a.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                        region.Activate(a.NewItems[0]);
                };
                return region;
            }
            throw new InvalidOperationException("No region adapter for " + host.GetType().FullName);
        }

        #endregion

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly RegionManager _owner;
            private readonly List<IRegion> _list = new List<IRegion>();

            public RegionCollection(RegionManager owner) { _owner = owner; }

            public IRegion this[string regionName]
            {
                get
                {
                    var region = _list.FirstOrDefault(r => r.Name == regionName);
                    if (region == null) throw new KeyNotFoundException("Region " + regionName + " is not registered.");
                    return region;
                }
            }

            public void Add(IRegion region)
            {
                // A region whose Name is null is accepted here once, whereas Prism throws
                // InvalidOperationException for it.
                if (ContainsRegionWithName(region.Name))
                    throw new ArgumentException("Region " + region.Name + " is already registered.");
                region.RegionManager = _owner;
                _list.Add(region);
                _owner.OnRegionAdded(region);
            }

            public void Add(string regionName, IRegion region)
            {
                region.Name = regionName;
                Add(region);
            }

            public bool Remove(string regionName)
            {
                var region = _list.FirstOrDefault(r => r.Name == regionName);
                if (region == null) return false;
                region.RegionManager = null;
                return _list.Remove(region);
            }

            public bool ContainsRegionWithName(string regionName) => _list.Any(r => r.Name == regionName);

            public IEnumerator<IRegion> GetEnumerator() => _list.ToList().GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>
    /// Navigation in one region: asks the active views (and their view models) to confirm, tells
    /// them they are left, finds or creates the target, activates it and tells it it was reached.
    /// </summary>
    public class RegionNavigationService : IRegionNavigationService
    {
        /// <summary>The MEF loader; views are looked up through it.</summary>
        public static IRegionNavigationContentLoader ContentLoader { get; } = new Prism.Mef.Regions.MefRegionNavigationContentLoader();

        public IRegion Region { get; set; }

        /// <summary>
        /// Unlike Prism's service, this one keeps no journal, raises no navigation events and
        /// accepts a null callback, which Prism rejects with ArgumentNullException.
        /// </summary>
        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            var context = new NavigationContext(this, target, navigationParameters);
            var callback = navigationCallback ?? (r => { });
            try
            {
                var active = Region.ActiveViews.ToList();
                var confirmers = active.SelectMany(ViewAndViewModel).OfType<IConfirmNavigationRequest>().ToList();
                Confirm(confirmers, 0, context, ok =>
                {
                    if (!ok)
                    {
                        callback(new NavigationResult(context, false));
                        return;
                    }
                    try
                    {
                        foreach (var aware in active.SelectMany(ViewAndViewModel).OfType<INavigationAware>())
                            aware.OnNavigatedFrom(context);
                        var view = ContentLoader.LoadContent(Region, context);
                        Region.Activate(view);
                        foreach (var aware in ViewAndViewModel(view).OfType<INavigationAware>())
                            aware.OnNavigatedTo(context);
                        callback(new NavigationResult(context, true));
                    }
                    catch (Exception ex)
                    {
                        callback(new NavigationResult(context, ex));
                    }
                });
            }
            catch (Exception ex)
            {
                callback(new NavigationResult(context, ex));
            }
        }

        private static void Confirm(List<IConfirmNavigationRequest> confirmers, int index, NavigationContext context, Action<bool> done)
        {
            if (index >= confirmers.Count)
            {
                done(true);
                return;
            }
            confirmers[index].ConfirmNavigationRequest(context, ok =>
            {
                if (ok) Confirm(confirmers, index + 1, context, done);
                else done(false);
            });
        }

        /// <summary>The view, then its DataContext when that is a different object.</summary>
        public static IEnumerable<object> ViewAndViewModel(object view)
        {
            yield return view;
            var dc = (view as FrameworkElement)?.DataContext;
            if (dc != null && !ReferenceEquals(dc, view)) yield return dc;
        }
    }
}

namespace Prism.Regions.Behaviors
{
    public interface IRegionBehavior
    {
        IRegion Region { get; set; }
        void Attach();
    }

    public interface IHostAwareRegionBehavior : IRegionBehavior
    {
        DependencyObject HostControl { get; set; }
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        public IRegion Region { get; set; }

        /// <summary>
        /// Attach runs without the checks Prism makes: it does not throw for a null Region or
        /// record that the behaviour is attached.
        /// </summary>
        public void Attach()
        {
            OnAttach();
        }

        protected abstract void OnAttach();
    }

    public interface IRegionBehaviorCollection : IEnumerable<KeyValuePair<string, IRegionBehavior>>
    {
        void Add(string key, IRegionBehavior regionBehavior);
    }

    /// <summary>A region's behaviours by key; adding one attaches it to the region.</summary>
    internal sealed class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion _region;
        private readonly Dictionary<string, IRegionBehavior> _behaviors = new Dictionary<string, IRegionBehavior>();

        public RegionBehaviorCollection(IRegion region) { _region = region; }

        public void Add(string key, IRegionBehavior regionBehavior)
        {
            _behaviors.Add(key, regionBehavior);
            regionBehavior.Region = _region;
            regionBehavior.Attach();
        }

        public IEnumerator<KeyValuePair<string, IRegionBehavior>> GetEnumerator() => _behaviors.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
