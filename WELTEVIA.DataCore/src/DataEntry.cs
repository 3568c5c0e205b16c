/*
 * Loads IDataServer and IMediaService plugins from a plugins folder with MEF, picks one by brand
 * at login, and puts a per-model-type cache in front of it. Login must run first because it sets
 * DataService, which LoadData and the model methods all call; MediaService is set only when a
 * login succeeds. The model methods lock Cache<T>.Locker for their type, look in the cache first,
 * fall back to DataService and add what they fetch. At construction an AlarmEvent subscription is
 * set up that turns disconnect and reconnect alarms into device state changes on the application
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using WELTEVIA.Model;
using WELTEVIA.DataCore.Services;
using System.Threading.Tasks;
using WELTEVIA.Fenrolia;
using VSBase.Localization;
using System.Linq;
using System.Collections.Concurrent;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Model.Dto;

namespace WELTEVIA.DataCore
{
    public class DataEntry
    {
        #region 单例
        /// <summary>
        /// Created when the type initializes, so ServiceLocator.Current must already be configured
        /// then, because the constructor resolves IEventAggregator from it.
        /// </summary>
        public static readonly DataEntry Instance = new DataEntry();
        #endregion
    
        /// <summary>
        /// Filled by MEF when the constructor composes this object. If composition throws, Plugins
        /// stays null, and Login then ends in its catch block and returns Exp.
        /// </summary>
        [ImportMany]
        List<Lazy<IDataServer, IServerProviderMetadata>> Plugins;
        [ImportMany]
        List<Lazy<IMediaService, IServerProviderMetadata>> PluginsMedia;

        CompositionContainer _container = null;
        public IDataServer DataService { get; private set; } = null;
        public IMediaService MediaService { get; private set; } = null;
        public ConcurrentQueue<string> CustomAlarmPlayConcurrentQueue = new ConcurrentQueue<string>();
        private DataEntry()
        {
            try
            {
                // Scans the plugins subfolder beside this assembly.
                var pluginDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\plugins";
                VSBase.Log.Logger.Error("平台插件地址： " + pluginDir);
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(pluginDir));
                _container = new CompositionContainer(catalog);
                CompositionBatch compositionBatch = new CompositionBatch();
                compositionBatch.AddPart(this);
                this._container.Compose(compositionBatch);
            }
            catch (Exception e)
            {
                // The catch lets construction go on, so the alarm subscription below is still set
                // up when plugin loading fails.
                VSBase.Log.Logger.Error("平台插件加载异常，请检查插件目录‘libs/plugins’是否有多余文件。");
                VSBase.Log.Logger.Exp(e);
            }
            var eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            if (eventAggregator != null)
            {
                // Only Info.EventType and Info.Device are read. The state change is queued on the
                // dispatcher with BeginInvoke, so it runs later on that thread and not inside the
                // publisher's call.
                eventAggregator.GetEvent<AlarmEvent>().Subscribe(e =>
                {
                    if (e.Info.EventType == EventType.DisConnect)
                    {
                        if (e.Info.Device != null)
                        {
                            VSBase.AppDispatcher.BeginInvoke(new Action(
                                () => { e.Info.Device.State = DeviceStates.Unknown; })
                            );
                        }
                    }
                    if (e.Info.EventType == EventType.ClientReconnectOk)
                    {
                        if (e.Info.Device != null)
                        {
                            VSBase.AppDispatcher.BeginInvoke(new Action(
                                () => { e.Info.Device.State = DeviceStates.Online; })
                            );
                        }
                    }
                });
            }
        }


        public List<ListItem> CustomOilSensor { get; set; }

        public Dictionary<int, string> CustomAlarm { get; set; }

        public List<WELTEVIA.Model.Dto.DefaultMapDto.DefaultLocation_OilVolume> OilVolume { get; set; }

        #region 前置方法
        /// <summary>
        /// Item1 is the result code, and Item2 carries a message only when the plugin itself
        /// returned Exp. Example: an Unknown brand outside player mode tries Selvero first. If that
        /// returns LogInFaild, the method retries once with NORRIDOR, and whatever that attempt
        /// returns, such as PasswordError, is passed back.
        /// </summary>
        public Tuple<ErrorCodes, string> Login(string addr, int port, string uid, string pwd,
            DeviceBrands pluginType, bool isPlayer = false, Cultures cultures = Cultures.zh_CN)
        {
            try
            {
                // Defalt means try WELTEVIA_VBD first and, if that fails, WELTEVIA_ClientSmall_4;
                // player mode cannot use it.
                bool isDef = pluginType == DeviceBrands.Unknown;
                // Player mode with no brand is refused before any plugin is touched.
                if (isDef && isPlayer)
                    return Tuple.Create(ErrorCodes.UnSupport, (string)null);
                if (isDef)
                    pluginType = DeviceBrands.Selvero;
                // Matches on Provider alone and takes the first match; Version is ignored here.
                var plugin = Plugins.Find(p => p.Metadata.Provider == pluginType);
                if (plugin == null)
                    return Tuple.Create(ErrorCodes.PluginNotFound, (string)null);
                // DataService is replaced before the login attempt and keeps the tried plugin even
                // when the login fails.
                DataService = plugin.Value as IDataServer;
                DataService.Initialize();
                DataService.Culture = cultures;
                var ret = DataService.Login(addr, port, uid, pwd);
                // In player mode the server's result is ignored and treated as Success, so the
                // media plugin is still loaded.
                ErrorCodes reti = isPlayer ? ErrorCodes.Success : ret.Item1;
                if (reti == ErrorCodes.Success)
                {
                    // The media plugin is optional; when none matches, MediaService keeps its
                    // earlier value.
                    var meidaPlugin = PluginsMedia.Find(p => p.Metadata.Provider == pluginType);
                    if (meidaPlugin != null)
                    {
                        MediaService = meidaPlugin.Value as IMediaService;
                        MediaService.Init();
                    }
                    return Tuple.Create(reti, (string)null);
                }
                //如果存在多个版本插件冲突，都加载的情况
                if (reti == ErrorCodes.Exp)
                    return Tuple.Create(ErrorCodes.Exp, ret.Item2);
                // The Exp check above comes first, so an Exp from the first plugin stops the
                // fallback. The retry passes isPlayer false and no culture, so it uses the default
                // zh_CN, and because its brand is not Unknown it cannot retry again.
                if (isDef)
                    return Login(addr, port, uid, pwd, DeviceBrands.NORRIDOR, false);
                return Tuple.Create(reti, (string)null);
            }
            catch (Exception e)
            {
                // An exception thrown here yields Exp with a null message, unlike the
                // plugin-reported Exp above, which carries Item2.
                VSBase.Log.Logger.Error("登录异常:" + e.Message);
                VSBase.Log.Logger.Exp(e);
                return Tuple.Create(ErrorCodes.Exp, (string)null);
            }
        }
        /// <summary>
        /// 获取权限
        /// </summary>
        /// <returns></returns>
        public Permission GetPermission()
        {
            // Needs a prior Login, because DataService is null until Login sets it; the same holds
            // for GetAlarmColorConfig.
            return DataService.Permission;
        }

        public Dictionary<string, string> GetAlarmColorConfig()
        {
            return DataService.GetAlarmColorConfig();
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        async public Task<bool> LoadData()
        {
            try
            {
                // Any exception, including the one from a null DataService, is logged and reported
                // as false.
                return await DataService.LoadDeviceTreeData();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return false;
            } 
        }
        #endregion
        #region 获取数据
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool AddModel<T>(T t) where T : BaseModel, new()
        {
            // Adds t to the local cache only, and only when neither the cache nor
            // DataService.GetModel has its ID; that is the one case that returns true. Example: an
            // ID found in neither place is appended and true comes back, and a second call with
            // the same ID finds it cached and returns false. A null t or no DataService also gives
            // false.
            lock (Cache<T>.Locker)
            {
                try
                {
                    if (t == null)
                        return false;
                    if (DataService == null)
                        return false;
                    var model = Cache<T>.Objs.Find(c => c.ID == t.ID);
                    if (model == null)
                    {
                        var m = DataService.GetModel<T>(t.ID);
                        if (m == null)
                        {
                            Cache<T>.Objs.Add(t);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                    return false;
                }
            }
        }
        public T GetModel<T>(string id) where T : BaseModel, new()
        {
            lock (Cache<T>.Locker)
            {
                try
                {
                    // A cache hit skips the server. On a miss a non-null server result is cached,
                    // so later calls for that id stay local. With no DataService, or on an
                    // exception, the result is default(T), which is null.
                    var t = Cache<T>.Objs.Find(c => c.ID == id);
                    if (t == null)
                    {
                        if (DataService != null)
                        {
                            t = DataService.GetModel<T>(id);
                            if (t != null)
                            {
                                Cache<T>.Objs.Add(t);
                            }
                        }
                    }
                    return t;
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                    return default(T);
                }
            }
        }
        public T GetModel<T>(Predicate<T> predicate) where T : BaseModel, new()
        {
            try
            {
                // Goes through GetAll, so it may refill the cache first. The predicate then runs
                // after GetAll has released the lock, on the shared cached list.
                return GetAll<T>().Find(predicate);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return default(T);
            }
        }

        public List<T> GetAll<T>() where T : BaseModel, new()
        {
            lock (Cache<T>.Locker)
            {
                try
                {
                    // The fill flag is reset whenever the server reports more items than are
                    // cached. Example: server 5 and cache 3 reset it, and the merge below adds the
                    // 2 missing items. If the cache already holds as many or more, for instance
                    // after AddModel, the cached list is returned untouched. With DataService null
                    // this line throws, and the catch returns a new empty list that is not stored.
                    if (DataService.GetAll<T>().Count() > Cache<T>.Objs.Count)
                    {
                        Cache<T>.HadFilled = false;
                    }

                    if (Cache<T>.HadFilled)
                    {
                        return Cache<T>.Objs;
                    }
                    if (DataService != null)
                    {
                        // Merges by ID: items already cached keep their existing instances, and
                        // cached items the server no longer returns are never removed.
                        var all = DataService.GetAll<T>();
                        Cache<T>.HadFilled = true;
                        foreach (var item in all)
                        {
                            if (Cache<T>.Objs.Find(c => c.ID == item.ID) == null)
                            {
                                Cache<T>.Objs.Add(item);
                            }
                        }
                    }
                    // Returns the shared cached list itself, not a copy, so the caller's edits
                    // change the cache.
                    return Cache<T>.Objs;
                }
                catch (Exception ex)
                {
                    VSBase.Log.Logger.Exp(ex);
                    return new List<T>();
                }
            }
        }

        public T FindModel<T>(Predicate<T> predicate) where T : BaseModel, new()
        {
            try
            {
                // Behaves exactly like GetModel(Predicate<T>): it may refill through GetAll and
                // gives null on an exception.
                return GetAll<T>().Find(predicate);
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return default(T);
            }
        }
        #endregion
    }
}
