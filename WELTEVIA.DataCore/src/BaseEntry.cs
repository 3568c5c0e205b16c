/*
 * Typed front over the DataEntry singleton: reads one model by ID or all models of T, both through
 * its cache.
 */
using System.Collections.Generic;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore
{
    public class BaseEntry<T> where T : Model.BaseModel ,new()
    {
        public T GetModel(string id)
        {
            return DataEntry.Instance.GetModel<T>(id);
        }

        public List<T> GetAll()
        {
            return DataEntry.Instance.GetAll<T>();
        }
 
    }
}
