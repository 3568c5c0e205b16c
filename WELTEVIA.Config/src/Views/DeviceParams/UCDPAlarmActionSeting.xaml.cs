/*
 * Alarm action settings view whose DataContext is the object passed to its constructor. It takes
 * part in Prism navigation and in a window-close contract, and carries a reflection-based deep
 * copy helper for arbitrary objects.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Prism.Regions;
using VSBase;
using System.Reflection;
using WELTEVIA.Infrastructure.Services;

namespace WELTEVIA.Config.Views.DeviceParams
{
    /// <summary>
    /// UCDPAlarmActionSeting.xaml 的交互逻辑
    /// </summary>
    [Export("UCDPAlarmActionSeting")]
    public partial class UCDPAlarmActionSeting : UserControl, INavigationAware, IPrismWindowClose
    {
        public UCDPAlarmActionSeting(object obj)
        {
            InitializeComponent();

            this.DataContext = obj;
        }
        public event Action CloseRequest;
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }
        /// <summary>
        /// Creates a new instance of the runtime type with its parameterless constructor, then
        /// recursively copies every field that GetFields returns for the public, non-public, static
        /// and instance flags. Strings and value types are returned as they are, and a field whose
        /// copy throws keeps its default value.
        /// </summary>
        public static T DeepCopyByReflection<T>(T obj)
        {
            //如果是字符串或值类型则直接返回
            if (obj is string || obj.GetType().IsValueType) return obj;

            object retval = Activator.CreateInstance(obj.GetType());
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            foreach (var field in fields)
            {
                try { field.SetValue(retval, DeepCopyByReflection(field.GetValue(obj))); }
                catch { }
            }

            return (T)retval;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public bool OnClosing()
        {
            return false;
        }

        public void OnClosed()
        {
        }

    }
}
