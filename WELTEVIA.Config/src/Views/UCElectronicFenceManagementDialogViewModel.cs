/*
 * View model behind the electronic fence dialog. It offers the fence types Polygon, Rectangle and
 * Circle, in that order. It holds the selected type plus the title, dates and description that the
 * dialog reads when the map sends shape data and clears after a successful save. On navigation it
 * records whether the dialog was opened for adding.
 */
using GISCore;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using WELTEVIA.Config.Events;
using WELTEVIA.Config.ViewModels;
using WELTEVIA.Controls;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Controls.UIItem;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using WELTEVIA.Model.DevParam;
using VSBase.Log;
using VSBase;

namespace WELTEVIA.Config.Views
{
    [Export]
    class UCElectronicFenceManagementDialogViewModel : ViewBindableBase
    {
        #region 声明变量
        ObservableCollection<ElectronicFenceItem> _dataStateItems = new ObservableCollection<ElectronicFenceItem>();
        private ElectronicFenceItem _dataStateItemSelected;
        /// <summary>
        /// This becomes true only when navigation passes addorupdate = "add"; nothing in this class
        /// sets it back to false.
        /// </summary>
        bool _isAdd = false;
        private DateTime _dtBegin;
        private DateTime _dtEnd;
        private string _title;
        private string _description;
        #endregion

        #region 构造函数
        public UCElectronicFenceManagementDialogViewModel()
        {
            _dataStateItems.Add(new ElectronicFenceItem() { ElectronicFenceType = ElectronicFenceType.Polygon });
            _dataStateItems.Add(new ElectronicFenceItem() { ElectronicFenceType = ElectronicFenceType.Rectangle });
            _dataStateItems.Add(new ElectronicFenceItem() { ElectronicFenceType = ElectronicFenceType.Circle});
        }
        #endregion
        #region 属性
        public ObservableCollection<ElectronicFenceItem> DataStateItems
        {
            get { return _dataStateItems; }
            set { _dataStateItems = value; OnPropertyChanged("DataStateItems"); }
        }
        /// <summary>
        /// PropertyChanged is raised on every set, even with the same value, unlike IsAdd, whose
        /// SetProperty raises it only on a change.
        /// </summary>
        public ElectronicFenceItem DataStateItemSelected
        {
            get { return _dataStateItemSelected; }
            set { _dataStateItemSelected = value; OnPropertyChanged("DataStateItemSelected"); }
        }

        public bool IsAdd { get => _isAdd; set => SetProperty(ref _isAdd, value); }
      
        /// <summary>
        /// Unset dates stay at DateTime.MinValue, which is also the value the dialog writes back
        /// after a save.
        /// </summary>
        public DateTime DateTimeBegin { get => _dtBegin; set { _dtBegin = value; OnPropertyChanged("DateTimeBegin"); } }
        public DateTime DateTimeEnd { get => _dtEnd; set { _dtEnd = value; OnPropertyChanged("DateTimeEnd"); } }
        public string Title { get => _title; set { _title = value; OnPropertyChanged("Title"); } }
        public string Description { get => _description; set { _description = value; OnPropertyChanged("Description"); } }
        #endregion
        #region 命令
        public DelegateCommand Save { get; private set; }
        #endregion

        #region 重写
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // The comparison is exact and case-sensitive, and any other value leaves IsAdd
                // unchanged. An exception while reading the parameter is only logged.
                if (navigationContext.Parameters["addorupdate"].ToString() == "add")
                    IsAdd = true;
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }


        }
        #endregion
    }
}
