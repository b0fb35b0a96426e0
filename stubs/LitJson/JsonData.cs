// Replacement for LitJson (not served by NuGet here): the members that the game calls, with the
// parsing and writing handed to System.Text.Json.
using System;
using System.Collections;
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public class JsonData : IDictionary
    {
        private readonly JsonElement _element;

        internal JsonData(JsonElement element) { _element = element; }

        /// <summary>An item of an array, or the value of an object's index-th key.</summary>
        public JsonData this[int index]
        {
            get
            {
                if (_element.ValueKind == JsonValueKind.Array) return new JsonData(_element[index]);
                return new JsonData(_element.EnumerateObject().ElementAt(index).Value);
            }
        }

        public JsonData this[string key] { get { return new JsonData(_element.GetProperty(key)); } }

        /// <summary>The items of an array, or the keys of an object.</summary>
        public int Count
        {
            get { return _element.ValueKind == JsonValueKind.Array ? _element.GetArrayLength() : _element.EnumerateObject().Count(); }
        }

        public string ToJson() { return _element.GetRawText(); }

        public override string ToString()
        {
            return _element.ValueKind == JsonValueKind.String ? _element.GetString() : _element.GetRawText();
        }

        public static explicit operator int(JsonData data) { return data._element.GetInt32(); }
        public static explicit operator bool(JsonData data) { return data._element.GetBoolean(); }
        public static explicit operator string(JsonData data) { return data._element.GetString(); }

        bool IDictionary.Contains(object key)
        {
            JsonElement value;
            return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty((string)key, out value);
        }

        // The rest of IDictionary is not called by the game.
        object IDictionary.this[object key] { get { return this[(string)key]; } set { throw new NotSupportedException(); } }
        /// <summary>
        /// Keys, Values, enumeration and every write throw in this stub. LitJson's JsonData
        /// supports all of these and can be modified.
        /// </summary>
        ICollection IDictionary.Keys { get { throw new NotSupportedException(); } }
        ICollection IDictionary.Values { get { throw new NotSupportedException(); } }
        bool IDictionary.IsReadOnly { get { return true; } }
        bool IDictionary.IsFixedSize { get { return true; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void IDictionary.Add(object key, object value) { throw new NotSupportedException(); }
        void IDictionary.Clear() { throw new NotSupportedException(); }
        void IDictionary.Remove(object key) { throw new NotSupportedException(); }
        void ICollection.CopyTo(Array array, int index) { throw new NotSupportedException(); }
        IDictionaryEnumerator IDictionary.GetEnumerator() { throw new NotSupportedException(); }
        IEnumerator IEnumerable.GetEnumerator() { throw new NotSupportedException(); }
    }

    public class JsonMapper
    {
        public static JsonData ToObject(string json) { return new JsonData(JsonDocument.Parse(json).RootElement); }

        public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json); }

        /// <summary>
        /// System.Text.Json with default options writes public properties only, while LitJson's
        /// JsonMapper also writes public fields.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType()); }
    }
}
