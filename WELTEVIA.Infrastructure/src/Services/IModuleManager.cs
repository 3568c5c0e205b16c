using System.Collections.Generic;
using System.Windows.Forms;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Infrastructure.Services
{
    /// <summary>
    /// 模块管理器
    /// </summary>
    public interface IModuleManager
    {
        /// <summary>
        /// 当前模块
        /// </summary>
        ModuleTypes CurrentModule { get; }

        /// <summary>
        /// 模块已导航到指定模块
        /// </summary>
        event System.Action<ModuleTypes> ModuleNavigated;

        /// <summary>
        /// 系统屏幕
        /// </summary>
        List<Screen> Screens { get; }

        /// <summary>
        /// 不同屏幕分别加载的模块<屏幕ID,模块>
        /// </summary>
        Dictionary<int, ModuleTypes> ScreenModules { get; set; }

        /// <summary>
        /// 是否为多屏幕模式
        /// </summary>
        bool IsMultiScreen { get; }

        /// <summary>
        /// 加载多屏幕模块前触发（需要显示Tab的模块才会触发）
        /// </summary>
        event System.Action<ModuleTypes, int> BeforeMultiScrModuleActivate;

        /// <summary>
        /// 多屏幕模块被关闭后触发
        /// </summary>
        event System.Action<ModuleTypes, int> AfterModuleShutdown;

        /// <summary>
        /// 模块激活前
        /// 第一个参数：单屏模式下代表当前模块；多屏模式下代表当前屏幕的模块
        /// </summary>
        event System.Action<ModuleTypes, ModuleTypes> BeforeModuleActivate;

        /// <summary>
        /// 模块激活后
        /// </summary>
        event System.Action<ModuleTypes> AfterModuleActivate;

        /// <summary>
        /// Callers should check the bool result rather than assume the module became current.
        /// </summary>
        bool NavigateToModule(ModuleTypes moduleType);

        /// <summary>
        /// This overload also carries ModuleNavigateArgs along with the target type.
        /// </summary>
        bool NavigateToModule(ModuleTypes moduleType, ModuleNavigateArgs args);

        /// <summary>
        /// Returns the shell name; GetModuleName below returns a different name and the two are not
        /// interchangeable.
        /// </summary>
        string GetModuleShellName(ModuleTypes mt);

        /// <summary>
        /// 获取指定模块对应的模块类型
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        string GetModuleName(ModuleTypes mt);

        /// <summary>
        /// 根据配置文件，加载多屏幕
        /// </summary>
        void LoadMultiScreenViews();

        /// <summary>
        /// 加载指定模块到屏幕。此方法忽略模块是否显示Tab标签，只根据ModuleTypes和屏幕标识确定模块是否在相应的屏幕上加载。
        /// 如果指定模块在相应屏幕上不可用，则此方法不会执行并返回false。
        /// </summary>
        /// <param name="mt"></param>
        /// <param name="screenIndex"></param>
        /// <returns></returns>
        bool LoadModuleToScreen(ModuleTypes mt, int screenIndex);
        /// <summary>
        /// The int overload numbers screens with -1 as the primary screen and 0 as the second, so a
        /// third screen is 1.
        /// </summary>
        bool LoadModuleToScreen(ModuleTypes mt, Screen screen);

        /// <summary>
        /// 关闭指定模块，此成员由用户在多屏模式下手动关闭模块时调用。
        /// 也可用于将显示Tab的模块从多个屏幕删除，此时不会触发消息ModuleShuttingDown。
        /// </summary>
        /// <param name="mt"></param>
        /// <param name="screenIndex">屏幕标识（0为第二屏）</param>
        void ShutDownModule(ModuleTypes mt, int screenIndex);
        /// <summary>
        /// Takes no screen argument, unlike the overloads around it.
        /// </summary>
        void ShutDownModule(ModuleTypes mt);
        /// <summary>
        /// Selects the screen by Screen object instead of by index.
        /// </summary>
        void ShutDownModule(Screen screen);


        /// <summary>
        /// 指定模块是否在ScreenModules中存在，即指定模块已经在某个屏幕中被加载
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        bool IsMultiScrModule(ModuleTypes mt);

        /// <summary>
        /// 显示指定模块的屏幕ID，返回-1为首屏（可通过ModuleTypeConfig.Module_Multiscreen配置文件配置）
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        int GetModuleScreenNumber(ModuleTypes mt);

        /// <summary>
        /// 获取对应屏幕模块
        /// </summary>
        /// <param name="screenIndex"></param>
        /// <returns></returns>
        ModuleTypes GetModuleInScreenByConfig(int screenIndex);

        /// <summary>
        /// 获取主屏幕的下标
        /// </summary>
        /// <returns></returns>
        int GetPrimaryScreenIndex();

        /// <summary>
        /// 显示所有非主屏上的Tab
        /// </summary>
        void ShowScreenTabs();

        /// <summary>
        /// 获取指定坐标的屏幕
        /// </summary>
        /// <param name="positionScreen"></param>
        /// <returns></returns>
        Screen GetScreen(System.Windows.Point positionScreen);

        /// <summary>
        /// 获取光标所在屏幕
        /// </summary>
        /// <returns></returns>
        Screen GetScreenOfCursor();
    }
}
