// Стенд-ин пакетов Java.Lang, Java.Util, Java.Interop и Javax.Security.Auth из Mono.Android.
// Java.Util.Timer выполняет свои задачи в фоновом потоке, один раз или с периодом, до Cancel().
using System;
using System.Threading;
using Android.Host;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            throw JNIEnv.NoJava();
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            throw JNIEnv.NoJava();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Java.Util
{
    public abstract class TimerTask : Java.Lang.Object
    {
        internal volatile bool cancelled;

        public abstract void Run();

        public virtual bool Cancel()
        {
            bool wasScheduled = !cancelled;
            cancelled = true;
            return wasScheduled;
        }
    }

    public class Timer : Java.Lang.Object
    {
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly object runLock = new object();

        public Timer()
        {
            AndroidHost.Current?.Track(this);
        }

        public void Schedule(TimerTask task, long delay)
        {
            Start(task, delay, 0);
        }

        public void Schedule(TimerTask task, long delay, long period)
        {
            Start(task, delay, period);
        }

        public void Cancel()
        {
            cancel.Cancel();
        }

        public int Purge()
        {
            // This stub always returns 0. java.util.Timer removes cancelled tasks from its queue
            // and returns how many it removed.
            return 0;
        }

        /// <summary>
        /// Each scheduled task gets its own thread here, and runLock serializes their runs.
        /// java.util.Timer runs all its tasks on a single thread. A task that is already scheduled
        /// or cancelled is not rejected here, where Java throws IllegalStateException.
        /// </summary>
        void Start(TimerTask task, long delay, long period)
        {
            if (cancel.IsCancellationRequested)
                throw new Java.Lang.IllegalStateException("Timer already cancelled.");
            var token = cancel.Token;
            var thread = new Thread(() =>
            {
                long wait = delay;
                while (!token.WaitHandle.WaitOne(TimeSpan.FromMilliseconds(wait)) && !task.cancelled)
                {
                    lock (runLock)
                    {
                        try
                        {
                            task.Run();
                        }
                        catch (System.Exception e)
                        {
                            // Необработанное исключение в задаче таймера роняет приложение, как на телефоне
                            AndroidHost.Current?.CrashWith(e);
                            return;
                        }
                    }
                    if (period <= 0)
                        return;
                    wait = period;
                }
            });
            thread.IsBackground = true;
            thread.Name = "Timer";
            thread.Start();
        }
    }
}

namespace Java.Interop
{
    /// <summary>Пространство имён, которое импортирует приложение; из него ничего не берётся.</summary>
    public static class JniEnvironment
    {
    }
}

namespace Javax.Security.Auth
{
    /// <summary>Пространство имён, которое импортирует приложение; из него ничего не берётся.</summary>
    public interface IDestroyable
    {
    }
}
