/*
 * Dialog for drawing and saving electronic fences on a map. Loaded navigates the
 * "regionRecordProfile" region and puts a fresh UCMap into ccMap, and a change to the GIS
 * MapProvider setting replaces the map the same way. Picking a fence type starts a shape of that
 * type, and the edit check box toggles shape editing. When the map reports command 20, the shape
 * data is saved with the type, title, dates and description from the view model, and the map is
 * then reset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Prism.Regions;
using System.ComponentModel.Composition;
using WELTEVIA.Controls.Maps;
using GISCore;
using WebBrowserLib;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure;
using Localization = WELTEVIA.Infrastructure.Localization;
using WELTEVIA.DataCore;
using VSBase;
using VSBase.Log;
using WELTEVIA.Controls.TipBox;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.UIItem;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Config.Views
{
    /// <summary>
    /// UCElectronicFenceManagementDialog.xaml 的交互逻辑
    /// </summary>
    [Export("UCElectronicFenceManagementDialog")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCElectronicFenceManagementDialog : UserControl
    {
        private UCMap _ucMap;

        [Import]
        IRegionManager _regionMng;
        public UCElectronicFenceManagementDialog()
        {
            InitializeComponent();
            this.Loaded += UCElectronicFenceManagementDialog_Loaded;
            LocalParamManager.Config.GIS.PropertyChanged += (s, e) => 
            {
                if(e.PropertyName == "MapProvider")
            {
                _ucMap = new UCMap(false);
                // Removing the handler before adding it keeps Map_CommandFromMap attached exactly
                // once to this map's event.
                _ucMap.Map.CommandFromMap -= Map_CommandFromMap;
                _ucMap.Map.CommandFromMap += Map_CommandFromMap;
                ccMap.Content = _ucMap;
            }
            };
        }

        private void Map_CommandFromMap(IMap sender, ScriptEventArgs args)
        {
            // Only command 20 is handled. Params must be an object[] whose first element, as text,
            // becomes the last argument of AddOrUpdateFence.
            if (args.Command == 20)
            {
                string json_data = ((object[])args.Params)[0].ToString();
                AppDispatcher.Invoke(() =>
                {
                    // With no type chosen or a blank title nothing is saved. These early returns
                    // also skip the tip and leave the drawn shape on the map.
                    if (ViewModel.DataStateItemSelected == null || ViewModel.DataStateItemSelected.ElectronicFenceType == ElectronicFenceType.None)
                    {
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(ViewModel.Title))
                    {
                        return;
                    }
                    // The fence type is sent as the text of its enum's integer value.
                    if (DataEntry.Instance.DataService.AddOrUpdateFence(((int)ViewModel.DataStateItemSelected.ElectronicFenceType).ToString(), ViewModel.Title,
                          ViewModel.DateTimeBegin, ViewModel.DateTimeEnd, ViewModel.Description, json_data))
                    {
                        MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgOperationSuccess"), this);
                        // The form is reset only on success, so a failed save keeps the entered
                        // values for another attempt. The default dates are DateTime.MinValue.
                        ViewModel.Title = "";
                        ViewModel.DateTimeBegin = default;
                        ViewModel.DateTimeEnd = default;
                        ViewModel.Description = "";
                        ViewModel.DataStateItemSelected = null;
                    }
                    else
                    {
                         MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgOperationFaild"), this);
                    }
                    // The tip is closed after two seconds on a pool thread, so the dispatcher call
                    // is not blocked while waiting.
                    Task.Run(() => 
                    {
                        Thread.Sleep(2_000);
                        MessageTip.CloseWorkingTip();
                    });
                     // Whatever the save result, the drawn shape is cleared and editing is
                     // switched off.
                     _ucMap.Map.ClearElectronicFence();
                    _checkedEdit.IsChecked = false;
                });
            }
        }

        [Import]
        UCElectronicFenceManagementDialogViewModel ViewModel
        {
            get
            {
                return this.DataContext as UCElectronicFenceManagementDialogViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        private void UCElectronicFenceManagementDialog_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The null-conditional call skips navigation if no region manager was imported.
                // Any exception here is logged, and in that case no map is placed.
                _regionMng?.RequestNavigate("regionRecordProfile", new Uri("/" + "UCElectronicFenceManagementDialog", UriKind.Relative));
                _ucMap = new UCMap(false);
                _ucMap.Map.CommandFromMap -= Map_CommandFromMap;
                _ucMap.Map.CommandFromMap += Map_CommandFromMap;
                ccMap.Content = _ucMap;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return;
            }
        }

        /// <summary>
        /// Each non-null selection first turns editing off, then starts a new fence on the map with
        /// a fresh GUID id and the type's integer value.
        /// </summary>
        private void ComboBoxEx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(ViewModel.DataStateItemSelected == null)
            {
                return;
            }
            //关闭编辑状态
            _checkedEdit.IsChecked = false;
            _ucMap.Map.AddElectronicFence(Guid.NewGuid().ToString(), (int)ViewModel.DataStateItemSelected.ElectronicFenceType);
        }

        private void CheckEx_Checked(object sender, RoutedEventArgs e)
        {
           // IsChecked is a bool?, so true gives 1, and false or null gives 0.
           _ucMap.Map.EditElectronicFence(Convert.ToInt32(((CheckEx)sender).IsChecked));
        }

        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            _ucMap.Map.AddElectronicFence();
        }
    }
}
