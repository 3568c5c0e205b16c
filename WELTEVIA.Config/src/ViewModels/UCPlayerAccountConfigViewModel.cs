/*
 * Manages the player login accounts kept in the local configuration. Only the current user "admin"
 * may add, edit or delete. Add or Edit puts the form into editing mode. Save then writes the name
 * and the DES-encrypted password into the account list and persists it with
 * LocalParamManager.Save. OnNavigatedTo resets the form and reloads the list each time the view is
 * shown.
 */
using System.Collections.ObjectModel;
using WELTEVIA.Controls;
using WELTEVIA.Infrastructure.LocalParam;
using VSBase;
using WELTEVIA.Infrastructure;
using WELTEVIA.Controls.TipBox;
using System.Windows;
using Prism.Commands;
using System.ComponentModel.Composition;
using Prism.Regions;
using System.Linq;

namespace WELTEVIA.Config.ViewModels
{
    /// <summary>
    /// Exported so the composition container can create this view model.
    /// </summary>
    [Export]
    class UCPlayerAccountConfigViewModel : ViewBindableBase
    {
        public DelegateCommand AddCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand EditCommand { get; set; }
        public DelegateCommand DeleteCommand { get; set; }

        /// <summary>
        /// Null while adding a new account, and set to the selected account while editing one.
        /// OnSave uses this to choose between the two paths.
        /// </summary>
        private PlayerAccountInfo _playerAccountInfoEditing;
        private bool _editing;
        private string _userName;
        private string _password;
        private string _passwordConfirm;
        private bool _userNameEditable = true;
        private Visibility _adminUIVisibility;
        private PlayerAccountInfo _accountSelected;
        private ObservableCollection<PlayerAccountInfo> _accountItems = new ObservableCollection<PlayerAccountInfo>();
        public bool IsEditing
        {
            get { return _editing; }
            set { SetProperty(ref _editing, value, "IsEditing"); }
        }
        public string UserName
        {
            get { return _userName; }
            // CanSave depends on the three text fields, but the command only observes IsEditing.
            // Each text setter therefore raises CanExecuteChanged itself.
            set { SetProperty(ref _userName, value, "UserName"); SaveCommand.RaiseCanExecuteChanged(); }
        }
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, "Password"); SaveCommand.RaiseCanExecuteChanged(); }
        }
        public string PasswordConfirm
        {
            get { return _passwordConfirm; }
            set
            {
                SetProperty(ref _passwordConfirm, value, "PasswordConfirm");
                SaveCommand.RaiseCanExecuteChanged();
            }
        }
        public bool UserNameEditable
        {
            get { return _userNameEditable; }
            set
            {
                SetProperty(ref _userNameEditable, value, "UserNameEditable");
            }
        }
        public Visibility AdminUIVisibility
        {
            get { return _adminUIVisibility; }
            set
            {
                SetProperty(ref _adminUIVisibility, value, "AdminUIVisibility");
            }
        }

        public ObservableCollection<PlayerAccountInfo> AccountItems
        {
            get { return _accountItems; }
            set { SetProperty(ref _accountItems, value, "AccountItems"); }
        }
        public PlayerAccountInfo AccountSelected
        {
            get { return _accountSelected; }
            set { SetProperty(ref _accountSelected, value, "AccountSelected"); }
        }

        public UCPlayerAccountConfigViewModel()
        {
            // CanExecute is evaluated again whenever IsEditing changes. Add is enabled only
            // outside editing mode, and Save only inside it.
            AddCommand = new DelegateCommand(OnAdd, CanAdd).ObservesProperty(() => IsEditing);
            SaveCommand = new DelegateCommand(OnSave, CanSave).ObservesProperty(() => IsEditing);
            EditCommand = new DelegateCommand(OnEdit);
            DeleteCommand = new DelegateCommand(OnDelete);
        }

        private bool CanAdd() => !IsEditing;
        /// <summary>
        /// Save needs editing mode, a non-blank name and password, and a confirmation that matches
        /// exactly. For example, "x" and "y" keep Save disabled.
        /// </summary>
        private bool CanSave() => IsEditing && !string.IsNullOrWhiteSpace(UserName) && !string.IsNullOrWhiteSpace(Password) && Password == PasswordConfirm;

        private void OnAdd()
        {
            if (!ShowPermissionTip())
            {
                return;
            }

            UserNameEditable = true;
            IsEditing = true;
            AddCommand.RaiseCanExecuteChanged();
        }
        private void OnEdit()
        {
            if (!ShowPermissionTip())
            {
                return;
            }

            if (AccountSelected == null)
            {
                return;
            }

            _playerAccountInfoEditing = AccountSelected;
            UserName = _playerAccountInfoEditing.UserName;
            Password = _playerAccountInfoEditing.Password;
            PasswordConfirm = _playerAccountInfoEditing.Password;
            // The name is locked while editing, so the edit path in OnSave needs no duplicate
            // check.
            UserNameEditable = false;
            IsEditing = true;
        }
        private void OnDelete()
        {
            if (!ShowPermissionTip())
            {
                return;
            }

            if (AccountSelected == null)
            {
                return;
            }

            // The account named "admin" can never be deleted, although its password can still be
            // edited.
            if (AccountSelected.UserName == "admin")
            {
                MessageTip.ShowTipCenter(this.GetLangText("msgCannotDeleteAdmin"), null);
                return;
            }

            if (MessageTip.YesNo(this.GetLangText("msgSureDelete")) == DialogResult.No)
            {
                return;
            }

            // The account is removed from the configured collection and saved right away.
            LocalParamManager.Config.Player.Accounts.Remove(AccountSelected);
            LocalParamManager.Save();
        }
        private void OnSave()
        {
            // Editing mode ends before the duplicate check. A rejected name therefore leaves the
            // form filled in but closes editing mode.
            IsEditing = false;

            if (_playerAccountInfoEditing == null)
            {
                //add new
                var exist = LocalParamManager.Config.Player.Accounts.Any(a => a.UserName == UserName);
                if (exist)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgUserNameUsed"), null);
                    return;
                }

                PlayerAccountInfo item = new PlayerAccountInfo
                {
                    UserName = UserName,
                    PasswordEncrypted = DESEncrypter.DesEncrypt(Password)
                };

                AccountItems.Add(item);
                // The index is 1-based and follows list order. With 3 accounts, the new one gets
                // Index 4.
                item.Index = AccountItems.Count;
            }
            else
            {
                //edit
                _playerAccountInfoEditing.UserName = UserName;
                _playerAccountInfoEditing.PasswordEncrypted = DESEncrypter.DesEncrypt(Password);
            }

            UserName = "";
            Password = "";
            PasswordConfirm = "";
            AddCommand.RaiseCanExecuteChanged();

            // AccountItems is written back as the stored account list before saving, so the newly
            // added item is persisted.
            LocalParamManager.Config.Player.Accounts = AccountItems;
            LocalParamManager.Save();
            _playerAccountInfoEditing = null;
        }

        /// <summary>
        /// Returns true only when the current user's account is "admin". Otherwise it shows the
        /// no-permission tip.
        /// </summary>
        private bool ShowPermissionTip()
        {
            if (Runtime.CurrentUser.Account != "admin")
            {
                MessageTip.ShowTipCenter(this.GetLangText("strNoPermission"), null);
                return false;
            }
            return true;
        }
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsEditing = false;
            UserName = "";
            Password = "";
            PasswordConfirm = "";
            _playerAccountInfoEditing = null;
            // The admin-only controls are shown only when the signed-in account is "admin".
            AdminUIVisibility = Runtime.CurrentUser.Account == "admin" ? Visibility.Visible : Visibility.Collapsed;

            // AccountItems is assigned the configured collection itself, so later Add and Remove
            // calls on it change the stored list.
            AccountItems = LocalParamManager.Config.Player.Accounts;
        }
    }
}
