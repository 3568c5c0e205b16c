/*
 * Switches between feature modules and spreads them across monitors. NavigateToModule sends a
 * module's view into its named shell region and raises ModuleNavigated. For multiple screens, one
 * single-active region is created per monitor ("ModuleScreenRegion0", "ModuleScreenRegion1", …),
 * and a behavior shows each region's active view in a window for that screen. ScreenModules maps
 * screen index to the module shown there, and the multi-screen config items record the module per
 * screen; LoadModuleToScreen and ShutDownModule keep both in step. The monitor list is read once
 * and cached, so all indexes refer to that first snapshot.
 */
using Prism.Regions;
using Prism.Regions.Behaviors;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using System;
using System.Linq;
using VSBase;
using System.Windows.Forms;
using WELTEVIAClient.Views;
using System.Threading.Tasks;
using System.Threading;

namespace WELTEVIAClient
{
    /// <summary>
    /// A single Shared instance is exported as IModuleManager, so every importer sees the same
    /// ScreenModules, config and cached screens.
    /// </summary>
    [Export(typeof(IModuleManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class ModuleManager : IModuleManager
    {
        /// <summary>
        /// NavigateToModule uses this field, while the multi-screen code uses _regionManager. Both
        /// are filled by MEF import.
        /// </summary>
        [Import(AllowRecomposition = false)]
        public IRegionManager RegionManager;

        /// <summary>
        /// ModuleNavigated is raised from NavigateToModule only after a navigation callback reports
        /// success.
        /// </summary>
        public event Action<ModuleTypes> ModuleNavigated;
        public event Action<ModuleTypes, ModuleTypes> BeforeModuleActivate;
        public event Action<ModuleTypes> AfterModuleActivate;

     
        public bool NavigateToModule(ModuleTypes module)
        {
            
           return NavigateToModule(module, null);
        }

        /// <summary>
        /// Returns false only when the module has no shell name; otherwise it returns true before
        /// navigation results are known. The "args" parameter is passed to both navigation
        /// requests. A Playback request finishes after the first request, because its shell name
        /// already equals "ModulePlayback".
        /// </summary>
        public bool NavigateToModule(ModuleTypes module, ModuleNavigateArgs args)
        {
            string shellName = GetModuleShellName(module);
            if (string.IsNullOrWhiteSpace(shellName))
                return false;
            NavigationParameters ps = new NavigationParameters();
            if (args != null)
                ps.Add("args", args);
            // A request to the "ModulePlayback" region is made for every module. On success, its
            // callback raises ModuleNavigated and sets _CurrentModule only when the module is
            // Playback.
            RegionManager.RequestNavigate("ModulePlayback", new Uri("/ModulePlayback", UriKind.Relative), (rs) =>
            {
                if (rs.Result != null)
                {
                    if (rs.Result.Value)
                    {
                        if (module != ModuleTypes.Playback)
                            return;
                        ModuleNavigated?.Invoke(module);

                        _CurrentModule = module;
                        return;
                    }
                }
                // When the playback navigation does not succeed and the callback has run before
                // the check below, shellName becomes "ModulePlayback", and the method returns true
                // without navigating to the requested module.
                shellName = "ModulePlayback";


            },ps);

            if ("ModulePlayback" == shellName)
                return true;

            // Each shell region is named like its view, e.g. "ModuleLive" navigates to
            // "/ModuleLive". _CurrentModule changes only on a successful result.
            RegionManager.RequestNavigate(shellName, new Uri("/" + shellName, UriKind.Relative), (rs) =>
            {
                if (rs.Result != null)
                {
                    if (rs.Result.Value)
                    {
                        ModuleNavigated?.Invoke(module);

                        _CurrentModule = module;
                    }
                }


            },ps
            );
            return true;
        }

        /// <summary>
        /// An empty string is returned for None and for any type without a case, e.g. Message; the
        /// navigation and load methods treat that as a refusal.
        /// </summary>
        public string GetModuleShellName(ModuleTypes mt)
        {
            switch (mt)
            {
                  case ModuleTypes.Live: return "ModuleLive";
                case ModuleTypes.Playback: return "ModulePlayback";
                case ModuleTypes.Report: return "ModuleReport";
                case ModuleTypes.Config: return "ModuleConfig";
                case ModuleTypes.Player: return "ModulePlayer";
                case ModuleTypes.Download: return "ModuleDownload";
                case ModuleTypes.DataConfig: return "ModuleDataConfig";
                case ModuleTypes.Alarm: return "ModuleAlarm";
                case ModuleTypes.Fence: return "ModuleFence";
                case ModuleTypes.Evidence: return "ModuleEvidence";
                   case ModuleTypes.DashBoard: return "ModuleDashBoard";
              
                case ModuleTypes.None:
                default: return "";
            }
        }
        /// <summary>
        /// Names come from language text keys. A type without a case falls back to its enum name,
        /// e.g. Evidence yields "Evidence".
        /// </summary>
        public string GetModuleName(ModuleTypes mt)
        {
            switch (mt)
            {
                case ModuleTypes.Live: return this.GetLangText("strModuleLive");
                case ModuleTypes.Playback: return this.GetLangText("strModulePlayback");
                case ModuleTypes.Report: return this.GetLangText("strModuleReport");
                case ModuleTypes.Config: return this.GetLangText("strModuleConfig");
                case ModuleTypes.Download: return this.GetLangText("strModuleDownload");
                case ModuleTypes.DataConfig: return this.GetLangText("strDataManagement");
                case ModuleTypes.Alarm: return this.GetLangText("strAlarm");
                case ModuleTypes.Fence: return this.GetLangText( "EventType_H_ElectronicFence");

                case ModuleTypes.None:
                default: return mt.ToString();

             
            }
        }


        #region 多屏实现
   /// <summary>
   /// The key is the screen index and the value is the module currently loaded there; at most one
   /// module is held per screen.
   /// </summary>
   public     Dictionary<int, ModuleTypes> ScreenModules { get; set; } = new Dictionary<int, ModuleTypes>();

        /// <summary>
        /// The list is filled from Screen.AllScreens on first access only. Monitors added or
        /// removed later are not seen, and every screen index in this class refers to that first
        /// snapshot.
        /// </summary>
        public List<Screen> Screens { get {
                if (_screens.Count == 0)
                    _screens.AddRange(Screen.AllScreens.ToList ());


               return _screens;
            }
}

     public   bool IsMultiScreen { get {
                return Screens.Count > 1;
            } }

        /// <summary>
        /// Guards Init so the per-screen regions are added to the region manager once.
        /// </summary>
        private bool _inited = false;


        /// <summary>
        /// Only the multi-screen config object is taken here. Methods below add and remove its
        /// Items in place.
        /// </summary>
        [ImportingConstructor]
        public ModuleManager() { _scrCfg = LocalParamManager.Config.MultiScreens; }

        /// <summary>
        /// Holds the screen-number label windows while ShowScreenTabs has them open. A non-empty
        /// list blocks another call.
        /// </summary>
        private List<WinScrTab> _winScrTabs = new List<WinScrTab>();
        private List<Screen> _screens=new List<Screen>();
        [Import]
        private IRegionManager _regionManager;

      
        // 生成各个屏幕的模块区域
        private const string ModuleRegionNamePrefix = "ModuleScreenRegion";
        /// <summary>
        /// Config items pair a ScreenIndex with a ModuleType. Find returns the first match, so with
        /// duplicate entries the earlier one wins.
        /// </summary>
        private MultiScreensConfig _scrCfg;
        ModuleTypes _CurrentModule;

        public ModuleTypes CurrentModule
        {
            get
            {
                return _CurrentModule;
            }
        }

        public event Action<ModuleTypes, int> BeforeMultiScrModuleActivate;
        public event Action<ModuleTypes, int> AfterModuleShutdown;

     
        


        /// <summary>
        /// 初始化模块区域
        /// </summary>
        private void Init()
        {
            try
            {
                if (!_inited)
                {
                    // The flag is set before the loop, so if adding a region throws, later calls
                    // do not retry and the remaining screens have no region.
                    _inited = true;

                    for (var i = 0; i < this.Screens.Count; i++)
                    {
                        // Each SingleActiveRegion keeps at most one active view. Navigating a new
                        // module into a screen replaces the previous one, and the behavior reacts
                        // to that change.
                        IRegion region = new SingleActiveRegion();
                        ModuleScreenActivationBehavior dialogActivationBehavior = new ModuleScreenWindowActivationBehavior(i);
                        region.Behaviors.Add(ModuleScreenActivationBehavior.BehaviorKey, dialogActivationBehavior);
                        _regionManager.Regions.Add(ModuleRegionNamePrefix + i.ToString(), region);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        /// <summary>
        /// 是否多屏显示
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        public bool IsMultiScrModule(ModuleTypes mt)
        {
            try
            {
                if (_scrCfg == null)
                    return false;

                var item = _scrCfg.Items.Find(c => c.ModuleType == mt);

                if (item == null)
                    return false;
                else
                {
                    // A configured index counts only when it lies within the cached screen list,
                    // e.g. with 2 screens only 0 and 1 are valid.
                    if (item.ScreenIndex < 0 || item.ScreenIndex >= Screens.Count)
                    {

                        return false;
                    }
                    else
                        return true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }
        }
        /// <summary>
        /// 模块所在的屏幕
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        public int GetModuleScreenNumber(ModuleTypes mt)
        {
            try
            {
                if (_scrCfg == null)
                    return -1;

                var item = _scrCfg.Items.Find(c => c.ModuleType == mt);

                if (item == null)
                    return -1;
                else
                {
                    if (item.ScreenIndex < 0 || item.ScreenIndex >= Screens.Count)
                    {

                        return -1;
                    }
                    else
                        return item.ScreenIndex;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// 获取屏幕的上次配置模块
        /// </summary>
        /// <param name="screenIndex"></param>
        /// <returns></returns>
        public ModuleTypes GetModuleInScreenByConfig(int screenIndex)
        {
            try
            {
                if (_scrCfg == null)
                    return ModuleTypes.None;

                // This lookup is keyed by screen, unlike the two methods above, which are keyed by
                // module.
                var item = _scrCfg.Items.Find(c => c.ScreenIndex == screenIndex);

                if (item == null)
                    return ModuleTypes.None;
                else
                {
                    if (item.ScreenIndex < 0 || item.ScreenIndex >= Screens.Count)
                    {

                        return ModuleTypes.None;
                    }
                    else
                        return item.ModuleType;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return ModuleTypes.None;
            }
        }

        public int  GetPrimaryScreenIndex()
        {
            try
            {
                // If no cached screen matches the primary screen, IndexOf(null) returns -1. The 0
                // fallback applies only when an exception is thrown.
                var scr = this.Screens.Find(s => s == Screen.PrimaryScreen);

                return this.Screens.IndexOf(scr);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return 0;
            }

        }

        public void LoadMultiScreenViews()
        {
            try
            {
                Init();
                // Items whose screen no longer exists are removed. Decrementing i keeps the loop
                // on the item that moved into the freed slot. Example with 2 screens and items
                // [Live@0, Alarm@3, Report@1]: at i=1, Alarm is removed, i becomes 0 and then 1
                // again, and Report is loaded.
                for(var i=0;i<this._scrCfg.Items.Count;i++)
                {
                    var item = _scrCfg.Items[i];
                    if (item.ScreenIndex < 0 || item.ScreenIndex > this.Screens.Count - 1)
                    {
                        //配置对应的屏幕没有了
                        _scrCfg.Items.Remove(item);
                        i--;
                    }
                    else
                        LoadModuleToScreen(item.ModuleType, item.ScreenIndex);

                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }
        /// <summary>
        /// Returns false for an out-of-range screen, a module without a shell name, or an
        /// exception; otherwise returns true as soon as navigation is requested.
        /// </summary>
        public bool LoadModuleToScreen(ModuleTypes mt, int screenIndex)
        {
            try
            {
                // A module still shown on any screen counts as success, so its screen is never
                // changed by this call. One whose screen window was closed is shut down there first.
                if (ScreenModules.ContainsValue(mt))
                {
                    var shownIndex = ScreenModules.First(p => p.Value == mt).Key;
                    if (_regionManager.Regions[ModuleRegionNamePrefix + shownIndex.ToString()].ActiveViews.Count() > 0)
                    {
                        Log.Logger.Error(string.Format("模块{0}已经显示", mt));
                        return true;
                    }
                    ShutDownModule(mt, shownIndex);
                }


                    // Init is needed here and before ShutDownModule, because the region indexer
                    // below throws for a region name that was never added.
                    Init();

                if (screenIndex < 0 || screenIndex > this.Screens.Count - 1)
                    return false;

                string strModuName = GetModuleShellName(mt);
                if (string.IsNullOrWhiteSpace(strModuName))
                    return false;

                // BeforeMultiScrModuleActivate is raised before navigation; no matching
                // after-activation event is raised for screens.
                BeforeMultiScrModuleActivate?.Invoke(mt, screenIndex);
                _regionManager.RequestNavigate(ModuleRegionNamePrefix + screenIndex.ToString(), new Uri("/" + strModuName, UriKind.RelativeOrAbsolute));


                // The screen's config entry is updated or created, so the next
                // LoadMultiScreenViews restores this module on this screen.
                var item = _scrCfg.Items.Find(c => c.ScreenIndex == screenIndex);
                if (item == null)
                {
                    this._scrCfg.Items.Add(new ScreenDisplayItem() { ScreenIndex = screenIndex, ModuleType = mt });
                }
                else
                    item.ModuleType = mt;

                //记录模块对于屏幕
                if (!ScreenModules.ContainsKey(screenIndex))
                    ScreenModules.Add(screenIndex, mt);
                else
                {
                    //shutdown
                    AfterModuleShutdown?.Invoke(ScreenModules[screenIndex], screenIndex);
                    // The replaced module is announced through AfterModuleShutdown before the map
                    // entry is overwritten. Its view is gone because the single-active region
                    // swapped it out.
                    ScreenModules[screenIndex] = mt;
                }


                return true;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return false;
            }

        }
        public bool LoadModuleToScreen(ModuleTypes mt, Screen screen)
        {
            if (mt == ModuleTypes.None)
                return false;

            // A screen that is not in the cached list gives -1, which the overload above rejects
            // by returning false.
            var index = Screens.IndexOf(screen);
            return LoadModuleToScreen(mt, index);


        }
        public void ShutDownModule(ModuleTypes mt, int screenIndex)
        {
            try
            {

                // Only a view in that screen's region leads to removal, config cleanup and
                // the shutdown event. An empty region does nothing. The region must exist, which
                // needs Init to have run.
                if (_regionManager.Regions[ModuleRegionNamePrefix + screenIndex.ToString()].Views.Count() > 0)
                {
                    // Removing the views raises the Remove change in the screen behavior, which
                    // closes that screen's window.
                    _regionManager.Regions[ModuleRegionNamePrefix + screenIndex.ToString()].RemoveAll();
                    var item = _scrCfg.Items.Find(c => c.ModuleType == mt && c.ScreenIndex == screenIndex);
                    if (item != null)
                        this._scrCfg.Items.Remove(item);

                    AfterModuleShutdown?.Invoke(mt, screenIndex);
                    this.ScreenModules.Remove(screenIndex);

                    }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }

        }
        public void ShutDownModule(ModuleTypes mt)
        {
            try
            {
                // The loop stops after the first match. This also stops enumeration right after
                // the inner call removes that key from ScreenModules, so the enumerator is not
                // advanced over a changed dictionary.
                foreach (var id in ScreenModules.Keys)
                {
                    if (ScreenModules[id] == mt)
                    {
                        ShutDownModule(mt, id);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }
        public void ShutDownModule(Screen screen)
        {
            try
            {
                // IndexOf is evaluated for each item. An unknown screen gives -1, which matches no
                // valid entry, so nothing is shut down.
                var item = _scrCfg.Items.Find(c => c.ScreenIndex == this.Screens.IndexOf(screen));
                if (item != null)
                    ShutDownModule(item.ModuleType, item.ScreenIndex);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        public void ShowScreenTabs()
        {
            try
            {
                // While labels from an earlier call are still open, the call does nothing; the
                // list is emptied only when the delayed close runs.
                if (_winScrTabs.Count > 0)
                    return;

                int i = 0;
                this._winScrTabs.Clear();
                foreach (var scr in Screens)
                {
                    i++;
                    WinScrTab win = new WinScrTab();

                    win.Left = scr.Bounds.Left;
                    win.Top = scr.Bounds.Top;
                    win.WindowStartupLocation = WindowStartupLocation.Manual;
                    // Labels are numbered from 1 in cached-screen order, one higher than the
                    // screen index, and the primary screen's label is drawn in red.
                    win.ScreenName = i.ToString();
                    win.Topmost = true;
                    win.Owner = System.Windows.Application.Current.MainWindow;
                    if (scr.Primary)
                    {
                        win.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    win.Show();

                    _winScrTabs.Add(win);
                }



                // The background task waits 2 seconds and then closes the labels on the UI
                // dispatcher, because WPF windows can only be closed on their own thread.
                Task.Run(() =>
                {
                    Thread.Sleep(2000);
                    VSBase.AppDispatcher.BeginInvoke(new Action(() =>
                    {
                        foreach (var t in _winScrTabs)
                            t.Close();

                        this._winScrTabs.Clear();
                    }));
                });

            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
            }
        }

        public Screen GetScreen(System.Windows.Point positionScreen)
        {
            try
            {
                // Only X is tested, with a left-exclusive, right-inclusive range. For screens
                // spanning 0–1920 and 1920–3840, X=1920 maps to the first screen, and X=0 matches
                // none, so null is returned.
                return this.Screens.ToList().Find(s => s.Bounds.Left<positionScreen.X &&s.Bounds.Right>=positionScreen.X);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return null;
            }
        }

        public Screen GetScreenOfCursor()
        {

            // Cursor.Position is in WinForms screen pixels, the same space as Screen.Bounds used
            // by GetScreen.
            return GetScreen(new System.Windows.Point() { X = Cursor.Position.X, Y = Cursor.Position.Y });
        }
        #endregion
    }


    #region 模块多屏区域关联


    /// <summary>
    /// The behavior is attached under BehaviorKey to each screen region. It mirrors the region's
    /// active view into one window, opening it when a view becomes active and closing it when the
    /// view leaves.
    /// </summary>
    public abstract class ModuleScreenActivationBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        public const string BehaviorKey = "ModuleScreenDialogActivation";

       public int ScreenIndex { get; protected set; }
        IWindow contentDialog;
        public DependencyObject HostControl { get; set; }

        protected override void OnAttach()
        {

            Region.ActiveViews.CollectionChanged += ActiveViews_CollectionChanged;
        }
      

        /// <summary>
        /// Only the first added item is shown, which fits a single-active region with one active
        /// view. Any earlier window is closed first, so a screen never holds two windows.
        /// </summary>
        private void ActiveViews_CollectionChanged(object sender,
                 System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
         {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                CloseContentDialog();
                PrepareContentDialog(e.NewItems[0]);
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                CloseContentDialog();
            }
        }

        /// <summary>
        /// The window owner comes from HostControl, the host-aware part of this behavior. Closed is
        /// subscribed so a user closing the window deactivates the view.
        /// </summary>
        private void PrepareContentDialog(object view)
        {
            this.contentDialog = this.CreateWindow();
            this.contentDialog.Content = view;
            this.contentDialog.Owner = this.HostControl;

            this.contentDialog.Closed += ContentDialogClosed;
            this.contentDialog.Show();
        }
   

        /// <summary>
        /// Subclasses choose the window type; the screen window subclass passes ScreenIndex to it.
        /// </summary>
        protected abstract IWindow CreateWindow();

        /// <summary>
        /// Closed is unsubscribed before Close, so closing the window from code does not run
        /// ContentDialogClosed and deactivate the view again.
        /// </summary>
        private void CloseContentDialog()
        {
            if (this.contentDialog != null)
            {
                this.contentDialog.Closed -= ContentDialogClosed;
                this.contentDialog.Close();
                this.contentDialog.Content = null;
                this.contentDialog.Owner = null;
            }
        }

        /// <summary>
        /// Deactivating the view removes it from ActiveViews. LoadModuleToScreen checks ActiveViews
        /// to decide whether the module is still shown, and otherwise shuts it down and loads it
        /// again.
        /// </summary>
        private void ContentDialogClosed(object sender, EventArgs e)
        {
            Region.Deactivate(contentDialog.Content);
            CloseContentDialog();
        }
    }

     
    /// <summary>
    /// One instance is created per screen in ModuleManager.Init, with the screen index fixed at
    /// construction.
    /// </summary>
    public class ModuleScreenWindowActivationBehavior : ModuleScreenActivationBehavior
    {
       
        public ModuleScreenWindowActivationBehavior(int screenIndex)
        {
            this.ScreenIndex = screenIndex;

        }
        protected override  IWindow CreateWindow()
        {
            return new WindowScreen(this.ScreenIndex);
           
           
        }

    
    }



    #endregion
}
