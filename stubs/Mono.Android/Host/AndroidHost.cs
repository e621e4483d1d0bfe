// Хост стенд-ина Android: главный поток с очередью сообщений, запуск активити MainLauncher,
// ввод пользователя (нажатия, текст, строки списков, Back, пауза, сеть, broadcast), экран как текст
// и журнал всплывающих сообщений, вибрации и звука. Им пользуются и запуск (stubs/Launcher), и тесты.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Plugin.Connectivity;

namespace Android.Host
{
    /// <summary>Ввод, который нельзя выполнить: нет такого вида, вид не показан или недоступен.</summary>
    public class HostInputException : Exception
    {
        public HostInputException(string message) : base(message)
        {
        }
    }

    public sealed class AndroidHost : IDisposable
    {
        readonly Looper looper;
        readonly List<string> log = new List<string>();
        readonly List<Java.Util.Timer> timers = new List<Java.Util.Timer>();
        readonly List<Android.OS.PowerManager.WakeLock> wakeLocks = new List<Android.OS.PowerManager.WakeLock>();
        readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter, string permission)> receivers =
            new List<(Context, BroadcastReceiver, IntentFilter, string)>();
        TextWriter consoleOut;
        AlertDialog dialog;

        AndroidHost()
        {
            looper = new Looper(this);
        }

        public static AndroidHost Current { get; private set; }

        public Activity Activity { get; private set; }
        public bool Ended { get; private set; }
        public Exception Crash { get; private set; }
        public bool IsConnected => Connectivity.IsConnected;

        /// <summary>Держит ли приложение хоть одну блокировку сна (экран не гаснет).</summary>
        public bool WakeLockHeld
        {
            get { lock (wakeLocks) return wakeLocks.Any(w => w.IsHeld); }
        }

        /// <summary>Каждая строка журнала, в момент появления: вывод приложения в консоль, toast, вибрация, звук.</summary>
        public event Action<string> Output;

        public IReadOnlyList<string> Log
        {
            get { lock (log) return log.ToArray(); }
        }

        internal Application Application { get; } = new Application();
        internal DeviceConnectivity Connectivity { get; } = new DeviceConnectivity();

        /// <summary>
        /// Запускает активити MainLauncher из сборки приложения; dataFolder становится папкой данных приложения,
        /// output (если задан) получает каждую строку журнала с самого запуска.
        /// </summary>
        public static AndroidHost Launch(Assembly app, string dataFolder, Action<string> output = null)
        {
            var home = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            AppResources.Load(app);
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

            var host = new AndroidHost();
            host.Output += output;
            Current = host;
            host.consoleOut = Console.Out;
            Console.SetOut(new HostWriter(host));
            host.looper.Invoke(() =>
            {
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Host = host;
                activity.Window = new Window(activity);
                host.Activity = activity;
                activity.PerformCreate();
                activity.PerformResume();
                activity.Window.DecorView.DispatchAttached(true);
            });
            return host;
        }

        public void Tap(string id) => Input(() => Reach<View>(id).PerformClick());

        public void Type(string id, string text) => Input(() => Reach<EditText>(id).Text = text);

        public void Item(string id, int row) => Input(() =>
        {
            var list = Reach<ListView>(id);
            if (row < 0 || row >= (list.Adapter?.Count ?? 0))
                throw new HostInputException(id + " has no row " + row);
            // The row view given to the click listener is built anew by the adapter, not the one
            // on the screen. State set on the displayed row is therefore not seen here, unlike a
            // real tap on Android, which passes the displayed row.
            list.PerformItemClick(list.Adapter.GetView(row, null, list), row);
        });

        public void Select(string id, int entry) => Input(() =>
        {
            var spinner = Reach<Spinner>(id);
            if (entry < 0 || entry >= (spinner.Adapter?.Count ?? 0))
                throw new HostInputException(id + " has no entry " + entry);
            spinner.Choose(entry);
        });

        public void Back() => Input(() =>
        {
            if (dialog != null)
                DismissDialog(dialog);
            else
                Activity.OnBackPressed();
        });

        public void Pause() => Input(() =>
        {
            if (Activity.IsResumed)
                Activity.PerformPause();
        });

        public void Resume() => Input(() =>
        {
            if (!Activity.IsResumed)
                Activity.PerformResume();
        });

        public void SetNetwork(bool connected) => Input(() =>
        {
            Connectivity.IsConnected = connected;
            Connectivity.Raise();
        });

        /// <param name="fromOtherApp">
        /// false: отправитель подписан тем же ключом, что и приложение, и держит его разрешения;
        /// true: любое другое приложение, без них. Приёмник с разрешением получает только первое.
        /// </param>
        public void Broadcast(string action, IDictionary<string, string> extras, bool fromOtherApp = false) => Input(() =>
        {
            var intent = new Intent(action);
            foreach (var extra in extras)
                intent.PutExtra(extra.Key, extra.Value);
            foreach (var registered in receivers.ToArray())
                if (registered.filter.Action == action && (registered.permission == null || !fromOtherApp))
                    registered.receiver.OnReceive(registered.context, intent);
        });

        /// <summary>Выполняет функцию в главном потоке и возвращает её результат.</summary>
        public T Run<T>(Func<T> function)
        {
            T result = default;
            looper.Invoke(() => result = function());
            return result;
        }

        /// <summary>Показанный вид с этим id, или null.</summary>
        public View Find(string id)
        {
            return Run(() => AppResources.IdOf(id) is int value ? Views(value).FirstOrDefault(IsShown) : null);
        }

        /// <summary>Что показывает экран: строка на каждый показанный вид, с отступом по вложенности.</summary>
        public string Screen()
        {
            return Run(() =>
            {
                var text = new StringBuilder();
                if (Activity != null)
                    foreach (var child in Activity.Window.DecorView.Children)
                        Render(text, child, 0, "");
                if (dialog != null)
                {
                    text.AppendLine("AlertDialog");
                    foreach (var child in dialog.Root.Children)
                        Render(text, child, 1, "");
                }
                return text.ToString();
            });
        }

        /// <summary>Приложение уходит с экрана, затем процесс кончается: главный поток и таймеры останавливаются.</summary>
        public void Dispose()
        {
            if (!Ended)
                Pause();
            looper.Stop();
            lock (timers)
                timers.ForEach(t => t.Cancel());
            if (Current == this)
            {
                Console.SetOut(consoleOut);
                Current = null;
            }
        }

        internal void Post(Action action) => looper.Enqueue(action);

        internal void RunOnMainThread(Action action)
        {
            if (looper.IsCurrent)
                action();
            else
                looper.Enqueue(action);
        }

        internal bool OnMainThread => looper.IsCurrent;

        internal void Track(Java.Util.Timer timer)
        {
            lock (timers)
                timers.Add(timer);
        }

        internal void Track(Android.OS.PowerManager.WakeLock wakeLock)
        {
            lock (wakeLocks)
                wakeLocks.Add(wakeLock);
        }

        internal void Report(string line)
        {
            lock (log)
                log.Add(line);
            Output?.Invoke(line);
        }

        internal void CrashWith(Exception e)
        {
            if (Ended)
                return;
            Crash = e;
            Report("crash: " + e);
            End();
        }

        internal void EndActivity()
        {
            if (Activity.IsResumed)
                Activity.PerformPause();
            Activity.PerformDestroy();
            End();
        }

        void End()
        {
            Ended = true;
            looper.Stop();
        }

        internal void Register(Context context, BroadcastReceiver receiver, IntentFilter filter, string permission)
        {
            receivers.Add((context, receiver, filter, permission));
        }

        internal void Unregister(BroadcastReceiver receiver)
        {
            // An unknown receiver throws a plain Java.Lang.Exception here. Android's
            // unregisterReceiver throws IllegalArgumentException with the same message.
            if (receivers.RemoveAll(r => r.receiver == receiver) == 0)
                throw new Java.Lang.Exception("Receiver not registered: " + receiver);
        }

        internal void ShowDialog(AlertDialog shown)
        {
            // Only one dialog is tracked. Showing another replaces it, and input and Back can no
            // longer reach the replaced one, even after the new one is dismissed. On Android,
            // dialogs stack, and the earlier one shows again.
            dialog = shown;
            shown.Root.DispatchAttached(true);
        }

        internal void DismissDialog(AlertDialog dismissed)
        {
            if (dialog != dismissed)
                return;
            dialog = null;
            dismissed.Root.DispatchAttached(false);
        }

        void Input(Action action)
        {
            if (Ended)
                throw new HostInputException("the app has ended");
            HostInputException error = null;
            looper.Invoke(() =>
            {
                try
                {
                    action();
                }
                catch (HostInputException e)
                {
                    error = e;
                }
            });
            if (error != null)
                throw error;
        }

        T Reach<T>(string idName) where T : View
        {
            var id = AppResources.IdOf(idName) ?? throw new HostInputException("no id " + idName);
            var views = Views(id).ToList();
            if (views.Count == 0)
                throw new HostInputException("no view " + idName + " on the screen");
            var shown = views.FirstOrDefault(IsShown) ?? throw new HostInputException(idName + " is not shown");
            if (!(shown is T view))
                throw new HostInputException(idName + " is a " + shown.GetType().Name + ", not a " + typeof(T).Name);
            if (!view.Enabled)
                throw new HostInputException(idName + " is not enabled");
            return view;
        }

        IEnumerable<View> Views(int id)
        {
            var roots = new List<View>();
            if (Activity != null)
                roots.Add(Activity.Window.DecorView);
            if (dialog != null)
                roots.Add(dialog.Root);
            return roots.SelectMany(Descendants).Where(v => v.Id == id);
        }

        static IEnumerable<View> Descendants(View view)
        {
            return new[] { view }.Concat(view.Children.SelectMany(Descendants));
        }

        /// <summary>Вид показан, если он и все его родители видимы, внутри открытого меню или показанного диалога.</summary>
        bool IsShown(View view)
        {
            for (var current = view; ; current = current.ParentGroup)
            {
                if (current.Visibility != ViewStates.Visible)
                    return false;
                var parent = current.ParentGroup;
                if (parent == null)
                    return dialog != null ? current == dialog.Root : current == Activity.Window.DecorView;
                if (!parent.IsChildShown(current))
                    return false;
            }
        }

        static void Render(StringBuilder text, View view, int depth, string prefix)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            text.Append(' ', depth * 2).Append(prefix).Append(view.GetType().Name);
            var name = AppResources.IdName(view.Id);
            if (name != null)
                text.Append(' ').Append(name);
            var state = view.Describe();
            if (state.Length > 0)
                text.Append(' ').Append(state);
            if (!view.Enabled)
                text.Append(" (disabled)");
            text.AppendLine();
            if (view is ListView list)
            {
                var rows = list.Rows();
                for (int i = 0; i < rows.Length; i++)
                    Render(text, rows[i], depth + 1, "[" + i + "] ");
            }
            if (view is ViewGroup group)
                foreach (var child in group.Children)
                    if (group.IsChildShown(child))
                        Render(text, child, depth + 1, "");
        }
    }
}
