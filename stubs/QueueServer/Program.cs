// Замена сервера электронной очереди SiMed EQ: заглушка для проверки приложения, а не настоящий сервер.
using System;
using System.IO;

namespace QueueServer
{
    public static class Program
    {
        /// <summary>
        /// Запуск: QueueServer ПРЕФИКС ФАЙЛ_ДАННЫХ, например http://127.0.0.1:5080/ stubs/QueueServer/queue.json
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2 || !Server.IsLoopbackPrefix(args[0]))
            {
                Console.Error.WriteLine("Использование: dotnet run --project stubs/QueueServer -- http://127.0.0.1:ПОРТ/ ФАЙЛ_ДАННЫХ.json");
                Console.Error.WriteLine("Адрес допускается только 127.0.0.1 или localhost.");
                return 2;
            }
            string json;
            try
            {
                json = File.ReadAllText(args[1]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Не удалось прочитать файл данных: " + e.Message);
                return 1;
            }

            using (var server = new Server(json, Console.Out))
            {
                try
                {
                    server.Start(args[0]);
                }
                catch (IOException e)
                {
                    Console.Error.WriteLine("Не удалось занять адрес " + args[0] + ": " + e.Message);
                    return 1;
                }
                Console.WriteLine("Сервер очереди (замена SiMed EQ) слушает " + args[0] + "; остановка — Ctrl+C.");
                server.WaitForShutdown();
            }
            Console.WriteLine("Сервер очереди остановлен.");
            return 0;
        }
    }
}
