/*
 * Device-typed singleton over the shared cache. GetByFleet always returns a new empty list, and
 * subclasses may override it.
 */
using System.Collections.Generic;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Entrys
{
    public class DVREntry : BaseEntry<Device>
    {
        #region 单例
        public static readonly DVREntry Instance = new DVREntry();
        private DVREntry() { }
        #endregion
        public virtual List<WELTEVIA.Model.Device> GetByFleet(string fleetID)
        {
            return new List<WELTEVIA.Model.Device>();
        }
    }
}
