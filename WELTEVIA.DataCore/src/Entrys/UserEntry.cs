/*
 * User-typed singleton over the shared cache. GetByNameAndPwd scans all cached users for an exact
 * Account and Password match and returns the first one, or null.
 */
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Entrys
{
    public class UserEntry : BaseEntry<User>
    {
        #region 单例
        public static readonly UserEntry Instance = new UserEntry();
        private UserEntry() { }
        #endregion
        /// <summary>
        /// 根据用户名与密码获取
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public virtual User GetByNameAndPwd(string name, string pwd)
        {

            return GetAll().Find(u => u.Account == name && u.Password == pwd);
        }
    }
}
