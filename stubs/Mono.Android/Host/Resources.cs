// Ресурсы приложения в стенд-ине Android: класс Resource приложения (по ResourceDesignerAttribute),
// разметка и файлы drawable/raw, вложенные в сборку, как их держит APK; инфлейтер разметки.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    static class AppResources
    {
        static Assembly app;

        internal static Assembly App => app;
        static readonly Dictionary<string, Dictionary<string, int>> byName = new Dictionary<string, Dictionary<string, int>>();

        internal static void Load(Assembly assembly)
        {
            if (app == assembly)
                return;
            app = assembly;
            byName.Clear();
            var designer = assembly.GetCustomAttribute<ResourceDesignerAttribute>();
            var resource = assembly.GetType(designer.FullName, true);
            foreach (var kind in resource.GetNestedTypes())
                byName[kind.Name.ToLowerInvariant()] = Constants(kind);
            // Ресурсы самого Android: button1, button2, text1
            foreach (var pair in Constants(typeof(Android.Resource.Id)))
                byName["id"][char.ToLowerInvariant(pair.Key[0]) + pair.Key.Substring(1)] = pair.Value;
        }

        static Dictionary<string, int> Constants(Type kind)
        {
            return kind.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.FieldType == typeof(int))
                .ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
        }

        internal static int? IdOf(string name)
        {
            return byName["id"].TryGetValue(name, out var id) ? id : (int?)null;
        }

        internal static string IdName(int id)
        {
            return id == 0 ? null : byName["id"].FirstOrDefault(p => p.Value == id).Key ?? id.ToString();
        }

        /// <summary>Имя ресурса вида kind (drawable, raw, layout); нет ресурса или его файла: NotFoundException, как на Android.</summary>
        internal static string NameOf(string kind, int resid)
        {
            var name = byName.TryGetValue(kind, out var names) ? names.FirstOrDefault(p => p.Value == resid).Key : null;
            if (name == null || File(kind, name) == null)
                throw new Resources.NotFoundException("Resource ID #0x" + resid.ToString("x"));
            return name;
        }

        internal static Stream Open(string kind, int resid)
        {
            return app.GetManifestResourceStream(File(kind, NameOf(kind, resid)));
        }

        static string File(string kind, string name)
        {
            return app.GetManifestResourceNames().FirstOrDefault(r => r.StartsWith(kind + "/" + name + "."));
        }
    }

    static class Inflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        static readonly Type[] widgets =
        {
            typeof(LinearLayout), typeof(FrameLayout), typeof(ScrollView), typeof(TextView), typeof(Button),
            typeof(EditText), typeof(CheckBox), typeof(ImageView), typeof(ProgressBar), typeof(ListView), typeof(Spinner)
        };

        internal static View Inflate(Context context, int layout)
        {
            // These two framework layouts become a bare TextView with the text1 id, without the
            // padding and text style the real Android layouts give.
            if (layout == Android.Resource.Layout.SimpleSpinnerItem || layout == Android.Resource.Layout.SimpleSpinnerDropDownItem)
                return new TextView(context) { Id = Android.Resource.Id.Text1 };
            using (var stream = AppResources.Open("layout", layout))
                return Build(context, XDocument.Load(stream).Root);
        }

        static View Build(Context context, XElement element)
        {
            var view = (View)Activator.CreateInstance(ClassOf(element.Name.LocalName), context);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = id.StartsWith("@android:id/") ? AppResources.IdOf(id.Substring(12)).Value : AppResources.IdOf(id.Substring(id.IndexOf('/') + 1)).Value;
            if (view is TextView text)
            {
                text.Text = (string)element.Attribute(android + "text") ?? "";
                text.Hint = (string)element.Attribute(android + "hint");
            }
            // Only id, text, hint and visibility are read from the layout. Other attributes, such
            // as sizes, margins, colours or onClick, are ignored here, while Android applies them.
            switch ((string)element.Attribute(android + "visibility"))
            {
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
            }
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(context, child));
            return view;
        }

        /// <summary>Класс по тегу: виджет Android или класс с этим Java-именем в [Register].</summary>
        static Type ClassOf(string tag)
        {
            // Unqualified tags other than the listed widgets throw here. Android inflates any
            // framework widget by its bare tag, such as RelativeLayout or GridLayout.
            if (!tag.Contains('.'))
                return widgets.FirstOrDefault(t => t.Name == tag) ?? throw new InvalidOperationException("Binary XML: Error inflating class " + tag);
            var javaName = tag.Replace('.', '/');
            var assemblies = AppResources.App.GetReferencedAssemblies().Select(Assembly.Load).Append(AppResources.App);
            return assemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == javaName)
                ?? throw new InvalidOperationException("Binary XML: Error inflating class " + tag);
        }
    }
}
