/*
 * Saves named values in PlayerPrefs as invariant-culture text, together with the full name of the
 * value's type. Values are read back by converting that text to the saved type. If either key is
 * missing, the caller's default comes back.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.LocalStorage
{
    /// <summary>
    /// Settings kept in PlayerPrefs: each value under PropKey(name) and its type under
    /// TypeKey(name), so that it comes back as the type it was saved with.
    /// </summary>
    public class OptionsProviderBase
    {
        private const string NullType = "null";

        public string PropKey(string name)
        {
            return "Options." + name;
        }

        public string TypeKey(string name)
        {
            return "Options." + name + ".Type";
        }

        public void Save(string name, object value)
        {
            // A null value is saved under a type marker. Reading it back gives null, not the
            // default.
            string type = value == null ? NullType : value.GetType().FullName;
            string text = value is DateTime ? ((DateTime) value).ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(TypeKey(name), type);
            PlayerPrefs.SetString(PropKey(name), text ?? "");
        }

        public object GetValueOrDefault(string name, object defaultValue)
        {
            if (!PlayerPrefs.HasKey(PropKey(name)) || !PlayerPrefs.HasKey(TypeKey(name))) return defaultValue;
            string type = PlayerPrefs.GetString(TypeKey(name), NullType);
            string text = PlayerPrefs.GetString(PropKey(name), "");
            if (type == NullType) return null;
            if (type == typeof(DateTime).FullName) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            // For example, true is stored as the text "True" with type "System.Boolean" and comes
            // back as a boxed bool, which is what EnableBackgroundMusic casts it to.
            return Convert.ChangeType(text, Type.GetType(type), CultureInfo.InvariantCulture);
        }
    }
}
