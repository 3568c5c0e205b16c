/*
 * Extension method that lets any object look up localized text by resource key.
 */
using System;
using System.Windows;
using VSBase.Log;

namespace WELTEVIA.Infrastructure
{
    public static class ExtendMethods
    {
        /// <summary>
        /// The receiver is ignored, so any object, even an empty string literal, can reach
        /// Localization.GetLanguageText. On an exception it logs and returns the key itself.
        /// </summary>
        public static string GetLangText(this object obj, string key)
        {
            try
            {
                return Localization.GetLanguageText(key);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return key;
            }
        }
    }
}
