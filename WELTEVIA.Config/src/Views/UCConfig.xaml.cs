/*
 * Configuration shell, exported as "ModuleConfig", with a button menu beside a
 * "regionConfigPageItem" region. On the first load it navigates the region to the system settings
 * page and plays a fade-in storyboard. Each menu click does four things in order: it leaves only
 * the clicked button checked, maps its CommandParameter to a MenuType value, navigates the region
 * to the matching page and replays the storyboard, and finally moves the selection marker by the
 * button's Tag times its height. All navigation goes through the MEF-imported region manager;
 * while that is null, the null-conditional calls skip navigation.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Prism.Regions;
using WELTEVIA.Controls.Animations;
using WELTEVIA.Controls.Base;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// Interaction logic for UCConfig.xaml
    /// </summary>
    [Export("ModuleConfig")]
    public partial class Shell : UserControl
    {
        /// <summary>
        /// 区域管理控件
        /// </summary>
        [Import]
        private IRegionManager _regionMng;

        /// <summary>
        /// 菜单显示向上淡入效果动画板
        /// </summary>
        private Storyboard _storyboardShowParamUI;

        /// <summary>
        /// 控制控件构建函数
        /// </summary>
        public Shell()
        {
            InitializeComponent();
            // The lookup uses "as", so a missing key leaves the field null. Every Begin call is
            // null-conditional, so in that case the animation is simply skipped.
            _storyboardShowParamUI = Resources["StoryboardShowParamUI"] as Storyboard;
            
            Loaded += Shell_Loaded;
        }

        /// <summary>
        /// 窗体载入完成后，显示参数设置区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //默认选择第一个菜单
                _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCSystemSetting", UriKind.RelativeOrAbsolute));
                //启动配置页面区域动画
                _storyboardShowParamUI?.Begin();

                // Detaching the handler makes the default navigation happen once only. If
                // navigation throws first, the handler stays attached and the next Loaded tries
                // again.
                Loaded -= Shell_Loaded;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }

        /// <summary>
        /// 控制选择标记的移动
        /// </summary>
        /// <param name="to"></param>
        private void MoveModuleAcitveMark(int to)
        {
            // The argument is a pixel offset along Y, not a menu index; MenuButton_Click computes
            // it.
            AnimationsHelper.SetTranslateY(bgItemSelectedBackground, to);
        }

        /// <summary>
        /// 菜单按钮鼠标在其上面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuButton_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 菜单按钮鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuButton_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        ///  菜单按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //改变按钮的选择状态
                foreach (var item in menuPnl.Children)
                {
                    // Clearing every other child before checking the sender leaves only the
                    // clicked button checked.
                    if (item != sender)
                        (item as ButtonEx).IsChecked = false;
                }
                var btnSelected = sender as ButtonEx;
                btnSelected.IsChecked = true;

                //根据选择的菜单来导航显示相应的配置页面区域
                if (btnSelected.CommandParameter != null)
                {
                    int value = 0;
                    // A CommandParameter that does not parse leaves value at 0, which then matches
                    // whichever MenuType member equals 0, if there is one.
                    int.TryParse(((ButtonEx)sender).CommandParameter.ToString(), out value);

                    //隐藏右边的参数区域
                    border.Visibility = Visibility.Collapsed;

                    // The branches differ only in the URI. Its path is the Export contract name of
                    // the target page: for example, AlarmSetting goes to
                    // "/ConfigPageItemUCAlarmConfig", which UCAlarmConfig exports.
                    if (value == (int)MenuType.SystemSetting)
                    {
                        //默认选择第一个菜单
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCSystemSetting", UriKind.RelativeOrAbsolute));
                        //启动配置页面区域动画
                        _storyboardShowParamUI?.Begin();
                    }
                    else if (value == (int)MenuType.BasicData)
                    {
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCBaseData", UriKind.RelativeOrAbsolute));
                        _storyboardShowParamUI?.Begin();
                    }
                    else if (value == (int)MenuType.AlarmSetting)
                    {
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCAlarmConfig", UriKind.RelativeOrAbsolute));
                        _storyboardShowParamUI?.Begin();
                    }
                    else if (value == (int)MenuType.DeviceParamSetting)
                    {
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCDeviceParams", UriKind.RelativeOrAbsolute));
                        _storyboardShowParamUI?.Begin();
                    }

                    else if (value == (int)MenuType.DeviceUpdate)
                    {
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCDeviceUpdate", UriKind.RelativeOrAbsolute));
                        _storyboardShowParamUI?.Begin();
                    }
                    else if (value == (int)MenuType.ServerMng)
                    {
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCServerMng", UriKind.RelativeOrAbsolute));
                        _storyboardShowParamUI?.Begin();
                    }

                    else if (value == (int)MenuType.About)
                    {
                        _regionMng?.RequestNavigate("regionConfigPageItem", new Uri("/ConfigPageItemUCAbout", UriKind.RelativeOrAbsolute));
                        _storyboardShowParamUI?.Begin();
                    }
                }


                // The marker offset is Tag times the clicked button's rendered height. For
                // example, Tag "2" on a 40-pixel button moves it to Y=80, which lines up only when
                // the menu buttons share one height and their Tags follow their order.
                if (((ButtonEx)sender).Tag != null)
                {
                    int tag = 0;
                    if (int.TryParse(((ButtonEx)sender).Tag.ToString(), out tag))
                    {
                        MoveModuleAcitveMark(tag * (int)((ButtonEx)sender).ActualHeight);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. A failure after the check-state loop leaves
                // the new button states in place without the matching page.
                Logger.Exp(ex);
            }
        }
    }
}
