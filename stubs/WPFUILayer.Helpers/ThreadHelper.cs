// Stand-in for WPFUILayer.Helpers.ThreadHelper, part of a library of the product that the repository does not hold.
// Runs work on the UI thread (the dispatcher of the thread that first used it), later, or in the background for a
// search box (InputDelayedActionStart: the newest request of a key wins, its result comes back on the UI thread).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace WPFUILayer.Helpers
{
    public partial class ThreadHelper
    {
        /// <summary>
        /// Runs actions through one shared Dispatcher, taken from the thread that first touches
        /// this type; when it is null, actions run inline. Input-delayed actions keep one
        /// CancellationTokenSource per key: a new start cancels the pending one, waits 300 ms
        /// unless startNow, runs work on the thread pool, then posts its result or base exception
        /// to the dispatcher unless the key was cancelled meanwhile.
        /// </summary>
        private static readonly Dictionary<string, CancellationTokenSource> _inputDelayedActions = new Dictionary<string, CancellationTokenSource>();
        private static readonly TimeSpan _inputDelay = TimeSpan.FromMilliseconds(300);

        public static System.Windows.Threading.Dispatcher Dispatcher { get; set; } = System.Windows.Threading.Dispatcher.CurrentDispatcher;

        public static void ExecuteOnUIThread(Action action)
        {
            if (Dispatcher == null || Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        public static void ExecuteOnUIThreadNonBlocking(Action action)
        {
            if (Dispatcher == null)
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, action);
            }
        }

        public static void ScheduleOnUIThread(Action action)
        {
            ExecuteOnUIThreadNonBlocking(action);
        }

        public static void ScheduleOnUIThread(Delegate handler, bool arg1, Action onRescheduled)
        {
            ExecuteOnUIThreadNonBlocking(() => handler.DynamicInvoke());
        }

        public static void DelayExecute(Action action, TimeSpan delay)
        {
            Task.Delay(delay).ContinueWith(t => ExecuteOnUIThreadNonBlocking(action));
        }

        public static void TryEnsureDispatcherIsNotBlocked(string reason) { }

        public static void InputDelayedActionCancel(string key)
        {
            lock (_inputDelayedActions)
            {
                CancellationTokenSource pending;
                if (_inputDelayedActions.TryGetValue(key, out pending))
                {
                    pending.Cancel();
                    _inputDelayedActions.Remove(key);
                }
            }
        }

        public static void InputDelayedActionStart(string key, string searchTerm, Func<string, object> work, Action<object> onResult, Action<Exception> onError, bool startNow)
        {
            CancellationTokenSource cancellation = new CancellationTokenSource();
            lock (_inputDelayedActions)
            {
                InputDelayedActionCancel(key);
                _inputDelayedActions[key] = cancellation;
            }
            CancellationToken token = cancellation.Token;
            Task.Delay(startNow ? TimeSpan.Zero : _inputDelay, token)
                .ContinueWith(t => work(searchTerm), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (t.IsFaulted)
                    {
                        ExecuteOnUIThreadNonBlocking(() => onError(t.Exception.GetBaseException()));
                    }
                    else if (t.Status == TaskStatus.RanToCompletion)
                    {
                        ExecuteOnUIThreadNonBlocking(() => onResult(t.Result));
                    }
                }, TaskScheduler.Default);
        }
    }
}
