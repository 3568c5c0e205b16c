/*
 * Base view model that joins Prism's BindableBase with navigation, navigation confirmation, region
 * lifetime and window-close hooks, all with permissive defaults. By default every navigation is
 * accepted and confirmed, the instance is kept alive, and closing is never vetoed. Derived classes
 * override only the virtuals they need. CloseView raises CloseRequest, which PrismWindow
 * subscribes to when this object is a window's content or its DataContext, so the hosting window
 * then closes.
 */
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Windows;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Controls
{
    /// <summary>
    /// 最后的王牌
    /// </summary>
    public abstract class ViewBindableBase : BindableBase, INavigationAware, IConfirmNavigationRequest, IRegionMemberLifetime, IPrismWindowClose
    {
        protected ViewBindableBase()
        {
        }
        protected bool _dataLoaded = false;
        private void Value_Unloaded(object sender, RoutedEventArgs e)
        {
            OnUnloaded();
        }

        private void Value_Loaded(object sender, RoutedEventArgs e)
        {
            Onloaded();
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }
        /// <summary>
        /// 不被选中后被调用
        /// </summary>
        /// <param name="navigationContext"></param>
        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        /// <summary>
        /// 被选中后被调用
        /// </summary>
        /// <param name="navigationContext"></param>

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
        public virtual void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            // The callback is invoked at once with true, so navigation away is never held up or
            // refused unless a derived class overrides this.
            continuationCallback(true);
        }

        /// <summary>
        /// 控制当前View是否被重新创建还是保留在内存中
        /// </summary>
        public virtual bool KeepAlive
        {
            // True keeps this instance in the region after it is deactivated instead of recreating
            // it.
            get { return true; }
        }

        /// <summary>
        /// 打开窗体 可以下载资料
        /// </summary>
        public virtual void Onloaded()
        {
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public virtual void OnUnloaded()
        {
        }

        public event Action CloseRequest;

        /// <summary>
        /// 关闭前验证是否允许关闭，返回True则取消关闭
        /// </summary>
        /// <returns></returns>
        public virtual bool OnClosing()
        {
            // PrismWindow copies this result into the Closing event's Cancel, so returning true
            // keeps the window open.
            return false;
        }

        /// <summary>
        /// 关闭后的调用事件
        /// </summary>
        public virtual void OnClosed()
        {
        }

        protected void CloseView()
        {
            // With no subscriber, as when this object isn't hosted by a PrismWindow, the call does
            // nothing.
            if (this.CloseRequest != null)
            {
                this.CloseRequest();
            }
        }
    }
}
