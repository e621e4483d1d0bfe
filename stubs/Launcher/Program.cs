// Запуск приложения (стенд-ин: то, что на телефоне делает Android): запускает MainActivity в хосте
// стенд-ина Android и читает команды пользователя со стандартного ввода, по одной в строке.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.Host;

namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/Launcher -- DATA_FOLDER");
                return 2;
            }
            var stdout = Console.Out;
            Action<string> print = line =>
            {
                lock (stdout)
                    stdout.WriteLine(line);
            };
            using (var host = AndroidHost.Launch(typeof(ObtaTia.MainActivity).Assembly, args[0], print))
            {
                string line;
                while (!host.Ended && (line = Console.In.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0)
                        continue;
                    if (words[0] == "quit")
                        break;
                    try
                    {
                        Execute(host, words, line, print);
                    }
                    catch (HostInputException e)
                    {
                        print(e.Message);
                    }
                }
                if (host.Ended)
                    print("the app has ended");
            }
            return 0;
        }

        static void Execute(AndroidHost host, string[] words, string line, Action<string> print)
        {
            string Arg(int i) => i < words.Length ? words[i] : throw new HostInputException(words[0] + ": missing argument");
            int Number(int i) => int.TryParse(Arg(i), out var n) ? n : throw new HostInputException(words[0] + ": not a number: " + words[i]);

            switch (words[0])
            {
                case "screen":
                    print(host.Screen().TrimEnd());
                    break;
                case "tap":
                    host.Tap(Arg(1));
                    break;
                case "type":
                    Arg(1);
                    var rest = line.TrimStart().Substring(4).TrimStart();
                    host.Type(words[1], rest.Length > words[1].Length ? rest.Substring(words[1].Length + 1) : "");
                    break;
                case "item":
                    host.Item(Arg(1), Number(2));
                    break;
                case "select":
                    host.Select(Arg(1), Number(2));
                    break;
                case "back":
                    host.Back();
                    break;
                case "pause":
                    host.Pause();
                    break;
                case "resume":
                    host.Resume();
                    break;
                case "net":
                    if (Arg(1) != "on" && words[1] != "off")
                        throw new HostInputException("net: on or off");
                    host.SetNetwork(words[1] == "on");
                    break;
                case "broadcast":
                    var extras = new Dictionary<string, string>();
                    foreach (var pair in words.Skip(2))
                    {
                        var eq = pair.IndexOf('=');
                        if (eq <= 0)
                            throw new HostInputException("broadcast: extra is not k=v: " + pair);
                        extras[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                    }
                    host.Broadcast(Arg(1), extras);
                    break;
                case "wait":
                    if (!double.TryParse(Arg(1), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                        throw new HostInputException("wait: not a number of seconds: " + words[1]);
                    for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && !host.Ended;)
                        Thread.Sleep(20);
                    break;
                default:
                    throw new HostInputException("unknown command: " + words[0]);
            }
        }
    }
}
