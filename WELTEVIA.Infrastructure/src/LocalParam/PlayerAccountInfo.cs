/*
 * Bindable player account that holds the password as clear text in memory and exposes a
 * DES-encrypted form through VSBase's DESEncrypter. XmlSerializer skips Password and writes
 * PasswordEncrypted instead, and reading that property back decrypts it into Password.
 */
using Prism.Mvvm;
using VSBase;
using System.Xml.Serialization;

namespace WELTEVIA.Infrastructure.LocalParam
{
    public class PlayerAccountInfo : BindableBase
    {
        private int _index;
        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        private string _password;
        [XmlIgnore]
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        private string _passwordEncrypted;
        public string PasswordEncrypted
        {
            // Computed from _password on every read; a null or whitespace password yields null, so
            // nothing is written for it.
            get
            {
                if (!string.IsNullOrWhiteSpace(_password))
                {
                    return DESEncrypter.DesEncrypt(_password);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Goes through the Password setter so bindings see the change; an empty or
                // whitespace value clears Password to null.
                Password = string.IsNullOrWhiteSpace(value) ? null : DESEncrypter.DesDecrypt(value);
                _passwordEncrypted = value;
            }
        }

        private bool _isAdmin;
        public bool IsAdmin
        {
            get { return _isAdmin; }
            set { SetProperty(ref _isAdmin, value); }
        }
    }
}
