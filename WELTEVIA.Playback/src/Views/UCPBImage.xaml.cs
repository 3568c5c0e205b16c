/*
 * Lists playback query results as images or as device log entries, switching the list style to
 * match the query type. Each query start clears the items. The view model, imported by MEF, is
 * stored directly as the DataContext.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Playback.Events;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Playback.Views
{
    /// <summary>
    /// 图片回放
    /// </summary>
    [Export("UCPBImage")]
    public partial class UCPBImage : UserControl
    {
        public UCPBImage()
        {
            InitializeComponent();
            EventAggregator.GetEvent<RecordQueryEvent>().Subscribe(e =>
            {
                try
                {
                    if (e.Process == DataCore.ErrorCodes.RecordQuerying)
                    {
                        // The style is chosen from the query type when a query begins; other query
                        // types keep the current style.
                        if(e.QueryType == PlaybackQueryType.DeviceLog)
                        {
                            AppListBox.Style = this.Resources["listBoxStyleLog"] as Style;
                        }
                        else if(e.QueryType == PlaybackQueryType.Image)
                        {
                            AppListBox.Style = this.Resources["listBoxStyleImage"] as Style;
                        }
                        
                        ViewModel.Items?.Clear();
                    }
                }
                catch(Exception exp)
                {
                    Logger.Exp(exp);
                }
            });
        }

        /// <summary>
        /// Setting the imported view model stores it as the DataContext, and the getter reads it
        /// back from there.
        /// </summary>
        [Import]
        private UCPBImageViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCPBImageViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
