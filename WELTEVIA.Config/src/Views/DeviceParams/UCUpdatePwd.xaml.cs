/*
 * Code-behind for a password change control that is exported to the composition container under
 * "UCUpdatePwd". Its button handler checks the old, new and repeated passwords, tests the new
 * password with VSBase.Helper.passwordTest, and then calls DataService.UpdatePwd. The outcome is
 * shown as a localized tip, or as the exception message.
 */
using System.Windows;
using System.Windows.Controls;
using WELTEVIA.Infrastructure;
using Localization = WELTEVIA.Infrastructure.Localization;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using System;
using System.ComponentModel.Composition;

namespace WELTEVIA.Config.Views.DeviceParams
{
    [Export("UCUpdatePwd")]
    public partial class UCUpdatePwd : UserControl
    {
        public UCUpdatePwd()
        {
            InitializeComponent();
        }
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            MessageTip.CloseWorkingTip();
            // The blank and match checks use trimmed text, but the untrimmed passwords are what
            // get sent.
            if (old_pwd.Password.Trim() == "")
            {
                MessageTip.ShowTipCenter(Localization.GetLanguageText("strInputOldPwd"), null);
                return;
            }
            if (new_pwd1.Password.Trim() == "" || new_pwd2.Password.Trim() == "")
            {
                MessageTip.ShowTipCenter(Localization.GetLanguageText("strInputNewPwd"), null);
                return;
            }
            if (new_pwd1.Password.Trim() != new_pwd2.Password.Trim())
            {
                MessageTip.ShowTipCenter(Localization.GetLanguageText("strInputNewPwd2"), null);
                return;
            }
            try {
                // A true result from passwordTest blocks the change and shows the security
                // message.
                if (VSBase.Helper.passwordTest(new_pwd1.Password)){
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("strPASSWORD_SECURITY"), null);
                    return;
                }
                // A tip appears only on success. A false result shows nothing, and an exception
                // shows its message.
                if (DataEntry.Instance.DataService.UpdatePwd(old_pwd.Password, new_pwd1.Password, new_pwd2.Password))
                {
                    MessageTip.ShowTipCenter(Localization.GetLanguageText("strSuccess"), null);
                }
            } catch (Exception ex) {
                MessageTip.ShowTipCenter(ex.Message, null);
            }
        }
    }
}
