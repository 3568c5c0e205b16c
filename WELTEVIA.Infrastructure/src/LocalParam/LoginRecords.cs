/*
 * Defines the saved login records. Each LogInRecord gets a GUID from its base class, and it holds
 * a login mode, a server, the accounts used with that server and the last account used, each
 * raising change notification when set.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Mvvm;
using VSBase;
using WELTEVIA.Fenrolia;
namespace WELTEVIA.Infrastructure.LocalParam
{
    /// <summary>
    /// GUID对象
    /// </summary>
    public class GUIDObj : BindableBase
    {
        public GUIDObj()
        {
            // A new GUID is generated for every instance. When the XML reader loads a record, it
            // runs this constructor and then overwrites GUID with the stored value.
            GUID = Guid.NewGuid().ToString();
        }

        public string GUID { get; set; }

    }

    /// <summary>
    /// 登录记录
    /// </summary>
    public class LogInRecord : GUIDObj
    {
        private ObservableCollection<LogInAccount> _accounts = new ObservableCollection<LogInAccount> ();
        private LogInServer _server;
        private LogInAccount _lastLogInAccount;

        /// <summary>
        /// Because this is a public property, it is serialized as well as LogInMode, and both hold
        /// the same value.
        /// </summary>
        public LogInMode _logInMode { get; set; }
        public LogInMode LogInMode
        {
            get => _logInMode;
            set
            {
                _logInMode = value;
                OnPropertyChanged(nameof(LogInMode));
            }
        }

        public LogInServer Server
        {
            
            get => _server;
            set
            {
                _server = value;
                OnPropertyChanged(nameof(Server));
            }
        }

        public ObservableCollection<LogInAccount> Accounts
        {
            get { return _accounts; }
            set { _accounts = value; OnPropertyChanged(nameof(Accounts)); }
        }

        public LogInAccount LastLogInAccount
        {
            get => _lastLogInAccount;
            set { _lastLogInAccount = value; OnPropertyChanged(nameof(LastLogInAccount)); }
        }

    }
}
