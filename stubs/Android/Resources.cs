// Stand-in for Android.Content.Res.Resources as Xamarin binds it: answers the string resources of the
// libraries from their values/strings.xml, embedded in each library as "strings.xml", through the ids of
// their Resource.String class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public class Resources
    {
        private static Dictionary<int, string> Texts;

        public string GetString(int id)
        {
            Texts ??= Load();
            // Unknown ids throw KeyNotFoundException here, where Android throws
            // Resources.NotFoundException.
            return Texts.TryGetValue(id, out var text) ? text : throw new KeyNotFoundException("No string resource 0x" + id.ToString("x8"));
        }

        public string GetText(int id) => GetString(id);

        private static Dictionary<int, string> Load()
        {
            var texts = new Dictionary<int, string>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                using var stream = assembly.GetManifestResourceStream("strings.xml");
                var ids = assembly.GetTypes().FirstOrDefault(t => t.FullName != null && t.FullName.EndsWith(".Resource+String"));
                if (stream == null || ids == null)
                    continue;

                // Only \' is unescaped here, whereas Android also decodes \n and \" and collapses
                // whitespace.
                var byName = XDocument.Load(stream).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value.Replace("\\'", "'"));
                foreach (var field in ids.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && byName.ContainsKey(f.Name)))
                    texts[(int)field.GetRawConstantValue()] = byName[field.Name];
            }
            return texts;
        }
    }
}
