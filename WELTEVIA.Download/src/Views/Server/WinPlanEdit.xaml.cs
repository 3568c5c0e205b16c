/*
 * Window for creating or editing one download plan: the constructor creates its view model and
 * keeps the caller's inputs, and the Loaded handler passes them on, so the view model holds no
 * plan until the window is loaded.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WELTEVIA.Controls.Base;
using WELTEVIA.Download.ViewModels;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;

namespace WELTEVIA.Download.Views.Server
{
    /// <summary>
    /// <see cref="WELTEVIA.Download.ViewModels.WinPlanEditViewModel"/>
    /// </summary>
    public partial class WinPlanEdit : WindowEx
    { 
        /// <summary>
        /// Defaults to creating; the constructor overwrites it with the caller's flag.
        /// </summary>
        bool _isNew = true;
        public WinPlanEdit(bool isNew, RecordDownloadPlan planEdit)
        {
            InitializeComponent();
            ViewModel = new WinPlanEditViewModel();

            this.Loaded += WinPlanEdit_Loaded;
            this._isNew = isNew;
            this.Plan = planEdit; 
        }

        public RecordDownloadPlan Plan { get; private set; }

        private void WinPlanEdit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Title = this._isNew ? this.GetLangText("strCreatePlan") : this.GetLangText("strEditPlan"); 
                ViewModel.IsNew = this._isNew;
                // A null plan is replaced by an empty RecordDownloadPlan for the view model, while
                // the Plan property still returns null.
                ViewModel.Plan = this.Plan == null ? new RecordDownloadPlan() : this.Plan;
            }
            catch (Exception ex) { VSBase.Log.Logger.Exp(ex); }
        }

        /// <summary>
        /// VM 数据上下文
        /// </summary>
        public WinPlanEditViewModel ViewModel
        {
            get { return this.DataContext as WinPlanEditViewModel; }
            set { this.DataContext = value; }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancel only closes the window; it does not reset the view model's plan.
                this.BeginClose();
            }
            catch (Exception ex) { VSBase.Log.Logger.Exp(ex); }
        }
    }
}
