/*
 * Keyword search contract: StartSearch returns a GlobalSearchError status, while results arrive
 * through the callback tagged with a ModelTypes value and a finished flag; IsSearching reports an
 * ongoing search.
 */
using System;
using System.Collections.Generic;
using WELTEVIA.Fenrolia;


namespace WELTEVIA.Infrastructure.Services
{
    public enum GlobalSearchError
    {
        Success,
        Searching,
        Exception,
        ManagersEmpty,
        CommandNotRegisted
    }

    public delegate void GlobalSearchResultCallback(ModelTypes modelType, IEnumerable<object> result, bool finished);

    public interface IGlobalSearchService
    {
        /// <summary>
        /// 是否搜索中
        /// </summary>
        bool IsSearching { get; }

        GlobalSearchError StartSearch(string keyword, GlobalSearchResultCallback callback);
    }
}
