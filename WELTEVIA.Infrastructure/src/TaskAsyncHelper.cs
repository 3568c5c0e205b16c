/*
 * Fire-and-forget helpers that run work on the thread pool and then call a callback, passing the
 * result in the generic form.
 */
using System;
using System.Threading.Tasks;

namespace WELTEVIA.Infrastructure
{
    public static class TaskAsyncHelper
    {
        /// <summary>
        /// As an async void method, it gives the caller no task to await. The callback runs after
        /// the work finishes, on the caller's synchronization context when there is one, such as
        /// the UI thread. If function throws, the exception is rethrown at the await, the callback
        /// is skipped, and the exception goes to the synchronization context rather than to the
        /// caller.
        /// </summary>
        public static async void RunAsync(Action function, Action callback)
        {
            await new Func<Task>(() =>
            {
                return Task.Run(() =>
                {
                    function.Invoke();
                });
            })();
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Same flow as the non-generic overload, with function's return value passed to callback.
        /// </summary>
        public static async void RunAsync<TResult>(Func<TResult> function, Action<TResult> callback)
        {
            TResult result = await new Func<Task<TResult>>(() =>
            {
                return Task.Run<TResult>(() =>
                {
                    return function.Invoke();
                });
            })();
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
