/*
 * Drives the login window: the constructor wires storyboards, load-time setup, key and closing
 * handlers, and the view model reports login progress through its LogIning event. Each such event
 * is queued onto the UI thread and turned into a tip, a close or a shutdown. Closing happens in
 * two phases: the first Close is cancelled, the end storyboard plays and local settings are saved,
 * and the storyboard's Completed handler calls Close again, which now goes through because _isExit
 * is set. _isSetting tracks whether the settings panel is showing, so Enter does not start a login
 * there.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using WELTEVIA.Controls.Base;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIAClient.Events;
using WELTEVIAClient.ViewModels;
using VSBase;
using VSBase.Localization;
using VSBase.Log;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.Forms.MessageBox;
using Localization = WELTEVIA.Infrastructure.Localization;
using Helper = VSBase.Helper;

namespace WELTEVIAClient.Views
{
    /// <summary>
    ///     WinLogIn.xaml 的交互逻辑
    /// </summary>
    public partial class WinLogIn : Window
    {
        private readonly IPPortFormatValidationRule _addrValidationRule = new IPPortFormatValidationRule();
        /// <summary>
        /// The four storyboards come from the window's XAML resources; each cast throws if its key
        /// is missing or holds another type.
        /// </summary>
        private readonly Storyboard _sbBegin;
        private readonly Storyboard _sbEnd;
        private readonly Storyboard _sbToLogIn;
        private readonly Storyboard _sbToSetting;
        /// <summary>
        /// While false, the next Closing is cancelled so the exit animation can play; it is set
        /// true just before that animation starts.
        /// </summary>
        private bool _isExit;
        private bool _isSetting;

        public WinLogIn()
        {
            InitializeComponent();
            // Assigning through the property sets DataContext and subscribes value_LogIning in one
            // step.
            ViewModel = new WinLogInViewModel();
            _sbBegin = (Storyboard) Resources["sbBegin"];
            _sbEnd = (Storyboard) Resources["sbEnd"];
            // Performs the second Close once the end animation finishes; by then _isExit is true,
            // so WinLogIn_Closing lets it through.
            _sbEnd.Completed += (s, e) => { Close(); };
            _sbToSetting = (Storyboard) Resources["StoryboardToSetting"];
            _sbToLogIn = (Storyboard) Resources["StoryboardToLogIn"];
            Closing += WinLogIn_Closing;
            Loaded += (s, e) =>
            {
                try
                {
                    _sbBegin.Begin();
                    ViewModel.Init();

                    // With no record text the caret starts on the record box; otherwise it skips
                    // to the user field.
                    if (string.IsNullOrWhiteSpace(cbLogInRecords.Text))
                    {
                        cbLogInRecords.Focus();
                    }
                    else
                    {
                        cbUser.Focus();
                    }

                    Activate();
                }
                catch (Exception exception)
                {
                    // A failure in the animation, Init or focusing is shown to the user instead of
                    // escaping the Loaded handler.
                    MessageBox.Show(exception.Message);
                }
            };

            PreviewKeyUp += WinLogIn_PreviewKeyUp;

            // Resolved from the application folder, so the working directory does not matter.
            logo.Source =
                new BitmapImage(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "img", "logo1.png"),
                    UriKind.Absolute));
        }

        private void WinLogIn_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Enter is ignored while the settings panel is showing, so editing settings never
            // starts a login.
            if (e.Key == Key.Return && !_isSetting)
            {
                ViewModel.LogInCommand.Execute(null);
            }
        }

        private WinLogInViewModel ViewModel
        {
            get => DataContext as WinLogInViewModel;
            set
            {
                DataContext = value;
                value.LogIning += value_LogIning;
            }
        }

        private void value_LogIning(object sender, LogInEventArgs e)
        {
            // Handling is queued on the application dispatcher, so the UI work runs there whatever
            // thread raised the event; e is passed in as the argument.
            AppDispatcher.BeginInvoke(arg =>
            {
                Logger.Verbose("登录过程-----------" + e.Step);
                switch (e.Step)
                {
                    case LogInStep.Connecting:
                        MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgConnecting"), this);
                        break;
                    case LogInStep.LoadData:
                        MessageTip.ShowWorkingTip(Localization.GetLanguageText("msgDataLoading"), this);
                        break;
                    case LogInStep.LogInFinished:
                        MessageTip.CloseWorkingTip();
                        // Resetting _isExit makes this Close go through the exit animation and
                        // settings save rather than closing at once.
                        _isExit = false;
                        Close();
                        break;
                    case LogInStep.LogInFaild:
                        MessageTip.CloseWorkingTip();
                        var msgKey = Helper.GetEnumDesc(e.ErrorCode);
                        // The message falls back in order: the event's own text, then the
                        // localized text keyed by the error code's enum description, then, if that
                        // is blank, the error code's name.
                        var msg = e.msg ?? this.GetLangText(msgKey);

                        if (string.IsNullOrWhiteSpace(msg))
                        {
                            msg = e.ErrorCode.ToString();
                        }

                        MessageTip.ShowTipCenter(msg, this);
                        break;
                    case LogInStep.Exit:
                        _isExit = false;
                        Close();
                        // Close only starts the exit animation and the settings save here;
                        // Shutdown is what ends the application.
                        Application.Current.Shutdown();
                        break;
                }
            }, e);
        }


        private void WinLogIn_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Logger.Verbose($"WinLogIn_Closing ----_isExit：{_isExit}-----------------------------------");
            if (!_isExit)
            {
                e.Cancel = true;
                // Sets TopEnd 10 units above the current Top before the end storyboard starts; for
                // example, Top 300 gives TopBegin 300 and TopEnd 290.
                if (_sbBegin != null)
                {
                    ViewModel.TopBegin = Top;
                    ViewModel.TopEnd = Top - 10;
                    // Set before Begin so the Close from the storyboard's Completed handler is not
                    // cancelled again.
                    _isExit = true;
                    _sbEnd.Begin();

                    #region 用户配置保存信息

                    // Persists local settings, including a culture picked in the language list.
                    LocalParamManager.Save();

                    #endregion
                }
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove needs the left button held down; any exception it or the following
                // lines raise is swallowed by the empty catch.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }

                // A click anywhere on the window unchecks the language toggle.
                if (btnLang.IsChecked)
                {
                    btnLang.IsChecked = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnSetting_Click(object sender, RoutedEventArgs e)
        {
            // Marks the settings panel as showing before its storyboard plays, which turns off the
            // Enter-to-login shortcut.
            _isSetting = true;
            _sbToSetting?.Begin();
        }

        private void btnBackToLogIn_Click(object sender, RoutedEventArgs e)
        {
            _isSetting = false;
            _sbToLogIn?.Begin();


            if (ViewModel?.LoginRecordSelected != null)
            {
                // Leaving settings resets the editable server address to the selected record's
                // server name, replacing anything typed there.
                ViewModel.ServerAddressEdit = ViewModel.LoginRecordSelected.Server.Name;
            }
        }


        private void listBoxLangs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Throws when nothing was added or the item is not a LanaguageInfo; the catch logs
                // the exception and shows it.
                var lanaguageInfo = e.AddedItems[0] as LanaguageInfo;
                // ReSharper disable once PossibleNullReferenceException
                (Application.Current as App).InitLanguage(lanaguageInfo.Culture);
                // Kept in the local config so that LocalParamManager.Save on close persists the
                // choice.
                LocalParamManager.Config.Normal.Culture = lanaguageInfo.Culture;

                if (ViewModel.LoginRecordSelected != null && ViewModel.LoginRecordSelected.LogInMode == LogInMode.Player)
                {
                    // Player-mode records show localized text instead of an address, so that text
                    // is read again in the new language.
                    ViewModel.ServerAddressEdit = this.GetLangText("strPlayer");
                }
            }
            catch (Exception exception)
            {
                Logger.Exp(exception);
                MessageTip.ShowTipExp(exception, "");
            }
        }

        private void cbLogInRecords_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ListBoxLangs_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the mouse over the language list unchecks the toggle once a pick is made.
            btnLang.IsChecked = false;
        }

        /// <summary>
        /// PasswordBox 的密码不能绑定，输入时交给视图模型
        /// </summary>
        private void pwdBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Password = pwdBox.Password;
        }
    }
}
