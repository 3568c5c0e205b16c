/*
 * Keeps Records in step with the vehicles checked in the device tree. On each NodeCheckedEvent, a
 * checked node adds a GPSMonitorUIItem for its vehicle unless a row with the same vehicle ID is
 * already present, and an unchecked node removes the matching row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Infrastructure;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Live.ViewModels
{
    [Export]
    public class UCGPSMonitoringViewModel:Prism.Mvvm.BindableBase
    {
        public UCGPSMonitoringViewModel()
        {
            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<NodeCheckedEvent>().Subscribe(
                e =>
                {
                    try
                    {
                        if (e == null || e.Vehicle == null) return;
                        // IsChecked is nullable; a node with no value throws on .Value, and the
                        // catch logs it without changing the list.
                        if ((e.Node as WELTEVIA.Controls.DeviceTree.TreeNode).IsChecked.Value)
                        {
                            // Rows are matched by vehicle ID, so checking several nodes that
                            // belong to one vehicle gives a single row.
                            if (Records.ToList().Where(v => v.Vehicle.ID == e.Vehicle.ID).Count() == 0)
                            {
                                Records.Add(new GPSMonitorUIItem() { Device = e.DVR, Vehicle = e.Vehicle });
                            }
                        }
                        else
                        {
                            // Removal matches the Vehicle object by reference, not by ID as the
                            // add does, and removes only the first row found.
                            var aie = Records.ToList().Find(v => v.Vehicle == e.Vehicle);
                            if (aie != null)
                            {
                                Records.Remove(aie);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                    }
                });


        }


        ObservableCollection<GPSMonitorUIItem> _records = new ObservableCollection<GPSMonitorUIItem>();
        public ObservableCollection<GPSMonitorUIItem> Records
        {
            get { return _records; }
            set
            {
                _records = value;
                this.OnPropertyChanged("Records");
            }
        }
    }
}
