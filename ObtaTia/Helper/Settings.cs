/*
 * Application settings persisted as XML in the app's documents folder through XmlSerializer. The
 * constructor supplies the defaults, WriteSetting overwrites the file with the given instance, and
 * ReadSetting returns the stored copy or, on any failure such as a missing or malformed file, a
 * fresh default instance. XmlSerializer needs the public parameterless constructor and handles
 * only public instance members, so the static Pos is never saved.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Android.Content;
using Android.Content.Res;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;



namespace ObtaTia.Helper
{
    [Serializable]
    public class Settings
    {
        /// <summary>
        /// Assigned only by ReadSetting's fallback, which stores the defaults it returns. As a
        /// public field, it is also written by XmlSerializer whenever it is not null.
        /// </summary>
        public Settings Setter;
        public string ip { get; set; }

        public Guid guid { get; set; }

        public string NumberWindow { get; set; }

        public int Seconds { get; set; }

        public string Operator { get; set; }

        public bool Check { get; set; }

        public bool Check2 { get; set; }

        public bool Check3 { get; set; }

        public bool Check4 { get; set; }

        public bool Check5 { get; set; }

        public string Name { get; set; }

        public static String Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        private static String pos = "";

        /// <summary>
        /// Defaults for a fresh install or an unreadable file: empty address, window and name
        /// fields, a five-second interval, a fixed GUID, and every Check flag set to true.
        /// </summary>
        public Settings()
        {
            this.ip = "";
            this.guid = Guid.Parse("009bac39-d16d-4473-a0dc-7f8e73c9370d");
            this.NumberWindow = "";
            this.Seconds = 5;
            this.Operator = "";
            this.Check = true;
            this.Check2 = true;
            this.Check3 = true;
            this.Check4 = true;
            this.Check5 = true;
            this.Name = "";
        }

        public void WriteSetting(Settings settings)
        {
            String folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            String file = System.IO.Path.Combine(folder, "SettingsApp31.xml");
            var serializer = new XmlSerializer(typeof(Settings));
            // FileMode.Create truncates any existing file, so each write replaces the whole
            // settings document.
            Stream writer = new FileStream(file, FileMode.Create);
            serializer.Serialize(writer, settings);
            writer.Close();

        }

        public Settings ReadSetting()
        {

            try
            {
                String folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                String file = System.IO.Path.Combine(folder, "SettingsApp31.xml");
                var serializer = new XmlSerializer(typeof(Settings));
                using (Stream reader = new FileStream(file, FileMode.Open))
                {
                    // The using block closes the file even though the method returns from inside
                    // it.
                    return (Settings)serializer.Deserialize(reader);
                }
            }
            catch (System.Exception)
            {
                // Any exception, including a missing file on first launch, yields defaults without
                // writing them to disk.
                Setter = new Settings();
                return Setter;
            }

        }
    }
}
