/*
 * Login account record built on GUIDObj: Account and RememberPassword raise property-changed on
 * every assignment, even an unchanged one, while Password is a plain auto-property that raises
 * nothing, so bindings will not see its changes.
 */
namespace WELTEVIA.Infrastructure.LocalParam
{
    public class LogInAccount : GUIDObj
    {
        public string Password { get; set; }

        private string _account;
        public string Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }

        private bool _rememberPassword;
        public bool RememberPassword
        {
            get
            {
                return _rememberPassword;
            }
            set
            {
                _rememberPassword = value;
                OnPropertyChanged("RememberPassword");
            }
        }
    }
}
