/*
 * Starts the client by pointing LocalParamManager at a config folder under the user's documents,
 * merging the UI language and the chosen skin into the application resources, and then running the
 * bootstrapper. The order matters: the config paths are set before Config is first read for the
 * culture and theme.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using WELTEVIA.Infrastructure.LocalParam;
using VSBase.Localization;

namespace WELTEVIAClient
{
    /// <summary>
    /// App.xaml 的交互逻辑：指定本地配置文件，加载界面语言，再由 Bootstrater 启动程序。
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 当前语言的资源字典，切换语言时替换
        /// </summary>
        private ResourceDictionary _langDictionary;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // 本地配置放在 “我的文档\VSS Client\config\”，与下载库同一目录
            string configDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "VSS Client", "config");
            // CreateDirectory does nothing if the folder exists, and it also creates a missing
            // parent such as "VSS Client".
            Directory.CreateDirectory(configDir);
            // 首次读取 Config 时，设置中未填的目录（下载、抓拍等）据此放在同一 “VSS Client” 目录下
            LocalParamManager.ClientDataPath = configDir;
            LocalParamManager.ConfigFile = Path.Combine(configDir, "LocalParams.xml");
            LocalParamManager.CulturesConfigFile = Path.Combine(configDir, "CulturesConfig.xml");

            InitLanguage(LocalParamManager.Config.Normal.Culture);

            // 皮肤：系统设置中选中的 styles\skins\皮肤名.xaml，合并在默认皮肤（App 自己的资源）之后；没有该文件时用默认皮肤
            string skin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "styles", "skins", LocalParamManager.Config.Normal.Theme + ".xaml");
            if (File.Exists(skin))
                Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(skin, UriKind.Absolute) });

            // It runs last, so the language and skin dictionaries are already merged when it
            // starts.
            new Bootstrater().Run();
        }

        /// <summary>
        /// 切换界面语言：程序目录下 Languages\语言名.xaml（如 Languages\zh-CN.xaml）的资源字典
        /// 替换上一个语言的字典，Localization.GetLanguageText 按键从中取文字。
        /// GlobalSetting 跟随系统语言。没有该语言文件时不加载字典，取文字时返回键本身。
        /// </summary>
        public void InitLanguage(Cultures culture)
        {
            // A member named en_US would give "en-US"; a trailing '@' becomes a space that Trim
            // removes.
            string name = culture == Cultures.GlobalSetting
                ? CultureInfo.InstalledUICulture.Name
                : culture.ToString().Replace('_', '-').Replace('@', ' ').Trim();
            CulturesHelper.Cultures = name;
            // A name the system does not know makes new CultureInfo throw, and that exception
            // leaves InitLanguage.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);

            // Removing the old dictionary first keeps one language dictionary merged, so repeated
            // calls swap it instead of stacking. After a later switch, the new language dictionary
            // sits after the skin and wins on duplicate keys.
            if (_langDictionary != null)
            {
                Resources.MergedDictionaries.Remove(_langDictionary);
                _langDictionary = null;
            }
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", name + ".xaml");
            if (File.Exists(file))
            {
                _langDictionary = new ResourceDictionary { Source = new Uri(file, UriKind.Absolute) };
                Resources.MergedDictionaries.Add(_langDictionary);
            }
        }
    }
}
