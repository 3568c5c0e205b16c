/*
 * Names record operations; None is declared last, so the zero default value is Query.
 */
using Prism.Commands;
using Prism.Regions;
using System.Windows;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;

namespace WELTEVIA.Alarm.ViewModels
{
    internal enum RecordOperationType
    {
        Query,
        QueryAndPlay,
        QueryAndDownload,
        None,
    }
}
