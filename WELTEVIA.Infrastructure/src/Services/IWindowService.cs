/*
 * Window display contract with two parallel Show families, one taking a Uri and one a view export
 * name, each optionally adding WindowArgs, Prism NavigationParameters and a title.
 */
using Prism.Regions;
using System;

namespace WELTEVIA.Infrastructure.Services
{
    public interface IWindowService
    {
        void Show(Uri uri);
        void Show(Uri uri, WindowArgs arg);
        void Show(Uri uri, WindowArgs arg, NavigationParameters param);
        void Show(Uri uri, WindowArgs arg, NavigationParameters param, string title);

        void Show(string viewExportName);
        void Show(string viewExportName, WindowArgs arg);
        void Show(string viewExportName, WindowArgs arg, NavigationParameters param);
        void Show(string viewExportName, WindowArgs arg, NavigationParameters param, string title);
    }
}
