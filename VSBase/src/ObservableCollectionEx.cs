using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    /// <summary>
    /// ObservableCollection 批量添加
    /// </summary>
    public static class ObservableCollectionEx
    {
        /// <summary>
        /// 依次添加每一项，每项引发一次集合变更通知
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // An empty sequence changes nothing and raises no notification. A null sequence throws
            // before anything is added.
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
