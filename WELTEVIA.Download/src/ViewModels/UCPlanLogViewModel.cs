/*
 * Holds the date range of a plan log view with change notification, running from midnight seven
 * days ago to the moment of construction.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;

namespace WELTEVIA.Download.ViewModels
{
    [System.ComponentModel.Composition.Export]
    class UCPlanLogViewModel : BindableBase
    {
        public UCPlanLogViewModel()
        {
            // Date drops the time of day first, so the range covers seven whole days plus today so
            // far.
            BeginDate = DateTime.Now.Date.AddDays(-7);
            EndDate = DateTime.Now;
        }
        DateTime _beginDate, _endDate;
        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value; OnPropertyChanged(nameof(BeginDate)); }
        }
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; OnPropertyChanged(nameof(EndDate)); }
        }

    }
}
