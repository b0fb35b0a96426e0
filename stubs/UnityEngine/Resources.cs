// Stand-in for Unity's Resources folder: files under Resources/ beside the built game. A .prefab file is
// read in the plain prefab format (one object a line, two spaces a level: "name [#Tag] [-] : Component(field=value, ...) ...").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            // Every call reads the file again and builds a new asset, so two loads of one path
            // give different objects. Unity returns the same loaded asset for the same path.
            if (File.Exists(file + ".prefab")) asset = loadPrefab(file + ".prefab");
            else if (File.Exists(file + ".json")) asset = new TextAsset { text = File.ReadAllText(file + ".json") };
            else if (File.Exists(file + ".txt")) asset = new TextAsset { text = File.ReadAllText(file + ".txt") };
            else if (File.Exists(file + ".png")) asset = type == typeof(Sprite) ? new Sprite() : (Object)new Texture();
            else if (File.Exists(file + ".wav")) asset = new AudioClip();
            if (asset != null) asset.name = Path.GetFileName(path);
            return asset;
        }

        private static GameObject loadPrefab(string file)
        {
            List<GameObject> stack = new List<GameObject>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0) continue;
                int depth = (raw.Length - raw.TrimStart().Length) / 2;
                int colon = line.IndexOf(':');
                string[] head = (colon < 0 ? line : line.Substring(0, colon)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                GameObject go = new GameObject(head[0], false);
                for (int i = 1; i < head.Length; i++)
                {
                    if (head[i] == "-") go.activeSelf = false;
                    else if (head[i].StartsWith("#")) go.tag = head[i].Substring(1);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                stack.Add(go);
                if (colon >= 0) addComponents(go, line.Substring(colon + 1));
            }
            return stack[0];
        }

        private static void addComponents(GameObject go, string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == ' ') { i++; continue; }
                int start = i;
                while (i < text.Length && text[i] != ' ' && text[i] != '(') i++;
                Component c = componentOf(go, text.Substring(start, i - start));
                if (i < text.Length && text[i] == '(')
                {
                    int end = text.IndexOf(')', i);
                    foreach (string arg in text.Substring(i + 1, end - i - 1).Split(','))
                    {
                        string[] kv = arg.Split(new[] { '=' }, 2);
                        setMember(c, kv[0].Trim(), kv[1].Trim());
                    }
                    i = end + 1;
                }
            }
        }

        private static Component componentOf(GameObject go, string typeName)
        {
            if (typeName == "Transform") return go.transform;
            Type type;
            if (!_types.TryGetValue(typeName, out type))
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in a.GetTypes())
                        if (t.Name == typeName && typeof(Component).IsAssignableFrom(t)) type = t;
                if (type == null) throw new InvalidOperationException("No component type " + typeName);
                _types[typeName] = type;
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        private static void setMember(Component c, string name, string value)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(c, parse(value, f.FieldType)); return; }
                PropertyInfo p = t.GetProperty(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                if (p != null) { p.SetValue(c, parse(value, p.PropertyType)); return; }
            }
            throw new InvalidOperationException(c.GetType().Name + " has no member " + name);
        }

        private static object parse(string value, Type type)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(int)) return int.Parse(value, inv);
            if (type == typeof(float)) return float.Parse(value, inv);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector3))
            {
                string[] v = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                return new Vector3(float.Parse(v[0], inv), float.Parse(v[1], inv), float.Parse(v[2], inv));
            }
            if (typeof(Object).IsAssignableFrom(type)) return Load(value, type);
            IList list = (IList)Activator.CreateInstance(type);
            foreach (string path in value.Split('|')) list.Add(Load(path.Trim(), type.GetGenericArguments()[0]));
            return list;
        }
    }
}
