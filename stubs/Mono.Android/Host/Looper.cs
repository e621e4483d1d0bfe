// Главный поток стенд-ина Android: очередь сообщений и SynchronizationContext,
// так что продолжения async, RunOnUiThread и Device.BeginInvokeOnMainThread выполняются в нём.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.Host
{
    sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        readonly AndroidHost host;
        volatile bool stopped;

        internal Looper(AndroidHost host)
        {
            this.host = host;
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        internal bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Ставит сообщение в очередь; после остановки потока сообщение отбрасывается.</summary>
        internal void Enqueue(Action action)
        {
            try
            {
                if (!stopped)
                    queue.Add(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>Выполняет действие в главном потоке и ждёт его конца (или остановки потока).</summary>
        internal void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            var done = new ManualResetEventSlim();
            Enqueue(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    done.Set();
                }
            });
            while (!done.Wait(50) && !stopped)
            {
            }
        }

        internal void Stop()
        {
            stopped = true;
            queue.CompleteAdding();
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                if (stopped)
                    break;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Исключение, дошедшее до главного цикла, роняет приложение, как на телефоне
                    host.CrashWith(e);
                }
            }
        }
    }
}
