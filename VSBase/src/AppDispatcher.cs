using System;
using System.Windows;
using System.Windows.Threading;

namespace VSBase
{
    /// <summary>
    /// 在界面线程上执行：有 WPF 程序时交给 Application.Current.Dispatcher，
    /// 已在界面线程或没有程序（如后台测试）时直接执行。
    /// </summary>
    public static class AppDispatcher
    {
        private static Dispatcher UIDispatcher
        {
            get
            {
                // Without WPF (the tests under Mono) there is no program either: run directly.
                try { return ApplicationDispatcher(); }
                catch (System.IO.FileNotFoundException) { return null; }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Dispatcher ApplicationDispatcher()
        {
            return Application.Current?.Dispatcher;
        }

        private static bool Direct(Dispatcher d)
        {
            return d == null || d.CheckAccess();
        }

        /// <summary>
        /// 同步执行
        /// </summary>
        public static void Invoke(Action action)
        {
            var d = UIDispatcher;
            if (Direct(d)) action();
            else d.Invoke((Delegate)action);
        }

        /// <summary>
        /// 同步执行，arg 传给 action
        /// </summary>
        public static void Invoke<T>(Action<T> action, T arg)
        {
            Invoke(() => action(arg));
        }

        /// <summary>
        /// 同步执行并返回结果，arg 传给 func
        /// </summary>
        public static TResult Invoke<T, TResult>(Func<T, TResult> func, T arg)
        {
            var d = UIDispatcher;
            if (Direct(d)) return func(arg);
            return (TResult)d.Invoke(func, arg);
        }

        /// <summary>
        /// 异步执行（没有界面线程时直接执行）
        /// </summary>
        public static void BeginInvoke(Action action)
        {
            var d = UIDispatcher;
            if (d == null) action();
            else d.BeginInvoke(action);
        }

        /// <summary>
        /// 异步执行，arg 传给 action
        /// </summary>
        public static void BeginInvoke<T>(Action<T> action, T arg)
        {
            BeginInvoke(() => action(arg));
        }

        /// <summary>
        /// 异步执行，各参数作为一个数组（object[]）传给 method
        /// </summary>
        public static void BeginInvoke(Delegate method, params object[] args)
        {
            BeginInvoke(() => { method.DynamicInvoke(new object[] { args }); });
        }
    }
}
