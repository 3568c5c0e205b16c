/*
 * Resolves display text from the WPF application's resource dictionary, falling back to the key
 * itself when the resource or the WPF assembly is missing. Event types are mapped to keys by
 * numeric value: values above 1000 use an EventType_ prefix, and negative values mean the end or
 * cancellation of the matching positive event. A range of values stands for IO inputs, whose
 * configured names on the device replace the generic text. Other enum members use the key
 * TypeName_Member.
 */
using System;
using System.Windows;
using WELTEVIA.Fenrolia;
using WELTEVIA.Model;
using VSBase;
using VSBase.Localization;
using VSBase.Log;

namespace WELTEVIA.Infrastructure
{
    public static class Localization
    {
        public static string GetLanguageText(string key)
        {
            // Without WPF (the tests under Mono) there are no resources: the key itself.
            try { return LanguageText(key); }
            catch (System.IO.FileNotFoundException) { return key; }
        }

        /// <summary>
        /// NoInlining keeps the reference to Application inside this separate method. A missing WPF
        /// assembly then fails when this method is compiled during the call, where
        /// GetLanguageText's catch can see the FileNotFoundException, rather than while
        /// GetLanguageText itself is compiled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string LanguageText(string key)
        {
            try
            {
                // Without a running Application the result is an empty string, not the key.
                if (Application.Current == null)
                {
                    return "";
                }
                var val = Application.Current.Resources[key];
                // A key with no resource returns the key itself, so untranslated texts stay
                // visible.
                return val == null ? key : val.ToString();
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return key;
            }
        }

        /// <summary>
        /// A value above 1000 named X gives the text for "EventType_X". A value whose absolute
        /// value is 19 to 30 is IO input number value minus 18 (19 is input 1, 30 is input 12); it
        /// uses the device's IO name when that is not blank, prefixed by the cancel text and a
        /// colon if negative. Any other negative value gives its positive counterpart's text, a
        /// space and the end text. Exceptions are logged and give the enum name.
        /// </summary>
        public static string GetEventTypeString(EventType et, Device device = null)
        {
            try
            {
                // The name of EventType_AccOn already carries the prefix, so it is used as the key
                // unchanged.
                if (et == EventType.EventType_AccOn)
                    return GetLanguageText(et.ToString());
                if ((int)et > 1000)
                {
                    return GetLanguageText("EventType_" + et.ToString());
                }
                int cet = Math.Abs((int)et);
                if ((cet >= 19 && cet <= 30))
                {
                    // IO values need a device here; when the IO name is blank, the generic enum
                    // text below is used instead.
                    string ioname = device.GetIOName((cet - 18).ToString());
                    if (!string.IsNullOrWhiteSpace(ioname))
                    {
                        return ((int)et < 0 ? GetLanguageText("strAlarmCancel") + ":" : "") + ioname;
                    }
                }
                return (int)et < 0 ? GetEnumText((EventType)(-(int)et)) + " " + GetLanguageText("strEnd") : GetEnumText(et);
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return et.ToString();
            }
        }

        /// <summary>
        /// For enums the key is the type name, an underscore and the member name, so
        /// EventType.OverSpeed gives "EventType_OverSpeed". A non-enum struct just returns its
        /// ToString.
        /// </summary>
        public static string GetEnumText<T>(T enumItem) where T : struct
        {
            try
            {
                if (typeof(T).IsEnum)
                {
                    Type type = enumItem.GetType();
                    string key = type.Name + "_" + enumItem.ToString();
                    return GetLanguageText(key);
                }
                return enumItem.ToString();
            }
            catch (Exception)
            {
                return enumItem.ToString();
            }
        }

        /// <summary>
        /// Uses the enum member's description from VSBase.Helper.GetEnumDesc as the resource key,
        /// and falls back to the member name on an exception.
        /// </summary>
        public static string GetModelTypeString(ModelTypes mt)
        {
            try
            {
                return GetLanguageText(VSBase.Helper.GetEnumDesc(mt));
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
                return mt.ToString();
            }
        }
    }
}
