/*
 * Collects messages raised by the logger into a bindable list for the debug-log view, with
 * commands to clear the list and to close the view. The view model subscribes to
 * Log.Logger.DebugLoging in its constructor and adds one DebugLog per message on the UI thread.
 * The view only holds the view model as its DataContext.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Mef.Modularity;
using Prism.Mvvm;
using WELTEVIA.Controls;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using VSBase;

namespace WELTEVIAClient.Views
{
    [Export("UCDebugLog")]
    public partial class UCDebugLog : UserControl
    {
        public UCDebugLog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The container injects this property, and the value is stored only as the DataContext.
        /// </summary>
        [Import]
        private UCDebugLogViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCDebugLogViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }

    [Export]
    public class UCDebugLogViewModel : ViewBindableBase
    {
        private ObservableCollection<DebugLog> _items = new ObservableCollection<DebugLog>();
        public UCDebugLogViewModel()
        {
            // Invoke blocks the logging thread until the entry is added on the UI thread. The
            // lambda reads Items at that time, so if the collection is replaced, later entries go
            // to the new one. Time is the local clock in 24-hour HH:mm:ss with no date, for
            // example 14:05:09.
            Log.Logger.DebugLoging += (logLevel, api, content) =>
            {
                AppDispatcher.Invoke(() =>
                {
                    Items.Add(new DebugLog()
                    {
                        API = api,
                        Content = content,
                        Time = DateTime.Now.ToString("HH:mm:ss"),
                        Level = logLevel
                    });
                });
            };

            ShutdownCommand = new DelegateCommand(OnShutdown);
            ClearCommand = new DelegateCommand(OnClear);
        }

        public DelegateCommand ShutdownCommand { get; private set; }
        public DelegateCommand ClearCommand { get; private set; }

        public ObservableCollection<DebugLog> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value); }
        }

        /// <summary>
        /// The flag is cleared and saved before CloseView, so the changed setting is written out
        /// before the view closes.
        /// </summary>
        private void OnShutdown()
        {
            LocalParamManager.Config.Debug.ShowDebugInfoOnClient = false;
            LocalParamManager.Save();

            CloseView();
        }

        /// <summary>
        /// Clears the list in place, so the same collection stays bound to the view.
        /// </summary>
        private void OnClear()
        {
            Items.Clear();
        }
    }

    /// <summary>
    /// One log line in the list; each property raises change notification through SetProperty.
    /// </summary>
    public class DebugLog : BindableBase
    {
        private String _time;
        public String Time
        {
            get { return _time; }
            set { SetProperty(ref _time, value); }
        }

        private String _api;
        public String API
        {
            get { return _api; }
            set { SetProperty(ref _api, value); }
        }

        private String _content;
        public String Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        }

        private System.Diagnostics.TraceEventType _level;
        public System.Diagnostics.TraceEventType Level
        {
            get { return _level; }
            set { SetProperty(ref _level, value); }
        }

    }
}
