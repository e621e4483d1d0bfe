// Вывод приложения в консоль в стенд-ине Android: каждая строка попадает в журнал хоста.
using System.IO;
using System.Text;

namespace Android.Host
{
    sealed class HostWriter : TextWriter
    {
        readonly AndroidHost host;
        readonly StringBuilder line = new StringBuilder();

        internal HostWriter(AndroidHost host)
        {
            this.host = host;
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            if (value == '\n')
            {
                host.Report(line.ToString().TrimEnd('\r'));
                line.Clear();
            }
            else
            {
                line.Append(value);
            }
        }
    }
}
