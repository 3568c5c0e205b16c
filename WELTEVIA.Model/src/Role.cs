/*
 * Permission record for a role, reported as ModelType Role. Its Power is a raw byte array stored
 * and returned as the same reference, without notification.
 */
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    /// <summary>
    /// 权限
    /// </summary>
    public class Role : BaseModel
    {
        private byte[] _power;

        public override ModelTypes ModelType => ModelTypes.Role;

        /// <summary>
        /// 权限值
        /// </summary>
        public byte[] Power
        {
            get { return _power; }
            set { _power = value; }
        }
    }
}
