/*
 * Login account built on Person, so it carries all the contact fields as well. It adds account
 * name, password, creator id, creation time, fleet id, role id, an enable flag and a
 * player-account flag. ModelType is overridden to User. Every setter declared here notifies on
 * assignment except IsPlayerAccount.
 */
using System;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    //用户类,派生自联系人类Person

    public class User : Person
    {
        public override ModelTypes ModelType => ModelTypes.User;
        private string _account;
        /// <summary>
        /// 账号
        /// </summary>
        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }

        private string _password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            // The value is stored exactly as assigned; nothing here transforms or checks it.
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        private string _createrID;
        /// <summary>
        /// 创建人
        /// </summary>
        public string CreaterID
        {
            get { return _createrID; }
            set
            {
                _createrID = value;
                OnPropertyChanged("CreaterID");
            }
        }

        /// <summary>
        /// CreateDateTime stays at DateTime.MinValue until set.
        /// </summary>
        private DateTime _createDateTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDateTime
        {
            get { return _createDateTime; }
            set
            {
                _createDateTime = value;
                OnPropertyChanged("CreateDateTime");
            }
        }

        private string _fleetID;
        /// <summary>
        /// 所属车队
        /// </summary>
        public string FleetID
        {
            get { return _fleetID; }
            set
            {
                _fleetID = value;
                OnPropertyChanged("FleetID");
            }
        }

        /// <summary>
        /// RoleID only references a role by its string id. The Role object with its Power bytes is
        /// not held here and has to be looked up separately.
        /// </summary>
        private string _roleID;
        /// <summary>
        /// 角色----权限
        /// </summary>
        public string RoleID
        {
            get { return _roleID; }
            set
            {
                _roleID = value;
                OnPropertyChanged("RoleID");
            }
        }

        /// <summary>
        /// A new User starts disabled, because Enable defaults to false until it is set.
        /// </summary>
        private bool _enable;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                OnPropertyChanged("Enable");
            }
        }

        /// <summary>
        /// 播放器账号
        /// </summary>
        public bool IsPlayerAccount { get; set; }
    }
}
