// Stand-in for Android.Content as Xamarin binds it: a context with shared preferences kept in memory and
// the libraries' string resources.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public class Context : Java.Lang.Object
    {
        private static readonly ConcurrentDictionary<string, SharedPreferences> Files = new ConcurrentDictionary<string, SharedPreferences>();

        public Res.Resources Resources { get; } = new Res.Resources();

        public string GetText(int resId) => Resources.GetText(resId);

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// The mode is ignored, and preferences live only in memory, shared by name across every
        /// Context in the process and lost when it ends, whereas Android keeps each named set in a
        /// file.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return Files.GetOrAdd(name, _ => new SharedPreferences());
        }

        private class SharedPreferences : ISharedPreferences
        {
            private readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

            public string GetString(string key, string defValue)
            {
                return Values.TryGetValue(key, out var value) ? value : defValue;
            }

            public ISharedPreferencesEditor Edit()
            {
                return new Editor(this);
            }

            private class Editor : ISharedPreferencesEditor
            {
                private readonly SharedPreferences Owner;
                private readonly Dictionary<string, string> Changes = new Dictionary<string, string>();

                public Editor(SharedPreferences owner)
                {
                    Owner = owner;
                }

                public ISharedPreferencesEditor PutString(string key, string value)
                {
                    Changes[key] = value;
                    return this;
                }

                public void Apply()
                {
                    foreach (var change in Changes)
                        Owner.Values[change.Key] = change.Value;
                }
            }
        }
    }
}
