/*
 * Checks the login server address as a WPF binding validation rule.
 */
using System.Globalization;
using System.Windows.Controls;

namespace WELTEVIAClient.Views
{
    /// <summary>
    /// 登录服务器地址格式校验：“地址” 或 “地址:端口”，端口为 1-65535。
    /// 没有端口时登录使用默认端口（见 WinLogInViewModel）。
    /// </summary>
    public class IPPortFormatValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null or non-string input becomes an empty string, which then fails.
            var parts = (value as string ?? "").Trim().Split(':');
            // "host:8080" splits into two parts and passes; "a:b:c" has three parts and fails;
            // ":80" fails because the address is empty.
            bool valid = parts.Length <= 2 && parts[0].Length > 0;
            if (valid && parts.Length == 2)
            {
                // Port 0 or 65536 fails, and so does "host:", because an empty port does not
                // parse.
                valid = int.TryParse(parts[1], out int port) && port > 0 && port <= 65535;
            }
            return valid ? ValidationResult.ValidResult : new ValidationResult(false, "IP:Port");
        }
    }
}
