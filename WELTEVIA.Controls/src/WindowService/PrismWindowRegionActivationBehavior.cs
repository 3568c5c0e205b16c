/*
 * Prism region behavior that shows a view activated in its region inside a window made by
 * CreateWindow, with one window per region at a time. When a view is added to ActiveViews, any
 * current window is closed and a new one opens with that view; when a view is removed, the window
 * is closed. When the user closes the window, ContentDialogClosed deactivates the view in the
 * region and clears the window. Showing is deferred to the dispatcher.
 */
using Prism.Regions;
using Prism.Regions.Behaviors;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Controls.WindowService
{
    public class PrismWindowRegionActivationBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        /// <summary>
        /// WindowServiceImp registers the behavior under this key on each of its regions.
        /// </summary>
        public const string BehaviorKey = "WindowDialogActivation";
        private IPrismWindow contentDialog;

        public DependencyObject HostControl { get; set; }

        protected override void OnAttach()
        {
            this.Region.ActiveViews.CollectionChanged += this.ActiveViews_CollectionChanged;
        }


        //可新建不同的PrismWindow，达到不同类型的效果，如不同类型的
        //Style等
        protected virtual IPrismWindow CreateWindow()
        {
            // WindowServiceImp puts WindowArgs in the region's Context before navigating; any
            // other Context gives null and the default window layout.
            return new PrismWindow(Region.Context as WindowArgs);
        }

        private void ActiveViews_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    this.CloseContentDialog();

                    // Only the first added view gets a window; with a single-active region one
                    // view is activated at a time.
                    PrepareContentDialog(e.NewItems[0]);
                }
                else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    this.CloseContentDialog();
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void PrepareContentDialog(object view)
        {
            try
            {
                this.contentDialog = this.CreateWindow();
                this.contentDialog.Content = view;
                try
                {
                    // If the owner can't be set, for example when the host window has not been
                    // shown, the window opens without an owner.
                    this.contentDialog.Owner = this.HostControl;
                }
                catch (Exception)
                {
                }
                this.contentDialog.Closed += this.ContentDialogClosed;

                // Deferring Show lets the region finish handling the activation before the window
                // opens; a modal ShowDialog would otherwise block inside this handler.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.contentDialog.Show();
                }));
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void CloseContentDialog()
        {
            try
            {
                if (this.contentDialog != null)
                {
                    // Unhooking first keeps a programmatic close from running ContentDialogClosed
                    // and deactivating the view a second time.
                    this.contentDialog.Closed -= this.ContentDialogClosed;
                    this.contentDialog.Close();
                    // The view is detached from the window so it can be hosted again later.
                    this.contentDialog.Content = null;
                    this.contentDialog.Owner = null;
                }
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }

        private void ContentDialogClosed(object sender, EventArgs e)
        {
            try
            {
                // Deactivating removes the view from ActiveViews, which also reaches
                // CloseContentDialog through the collection handler; the view stays in the
                // region's Views.
                this.Region.Deactivate(this.contentDialog.Content);
                this.CloseContentDialog();
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
            }
        }
    }
}
