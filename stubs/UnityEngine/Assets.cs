// Stands in for Unity's assets (UnityEngine: Resources with the text .prefab format, TextAsset, Texture, Texture2D, Sprite, Material, Shader, AudioClip).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    // Loads from the folder Resources beside the program (names in any case, as in Unity): .prefab text trees, text files as TextAsset, other files as blank assets named after the file.
    public static class Resources
    {
        static readonly string[] TextExt = { ".xml", ".txt", ".json", ".bytes", ".csv" };
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        static ILookup<string, string> s_Files;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (s_Files == null)
            {
                string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                s_Files = (Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0])
                    .ToLookup(f => Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/').ToLowerInvariant());
            }
            string[] files = s_Files[path.ToLowerInvariant()].OrderBy(f => f).ToArray();
            string prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
            string text = files.FirstOrDefault(f => TextExt.Contains(Path.GetExtension(f)));
            string file = files.FirstOrDefault(f => f != prefab && f != text);
            // Untyped loads are of prefabs.
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                if (prefab == null) return null;
                GameObject go = (GameObject)Cached(prefab, typeof(GameObject), () => PrefabReader.Read(prefab));
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            if (type == typeof(TextAsset))
                return text == null ? null : Cached(text, typeof(TextAsset), () => new TextAsset(File.ReadAllText(text)));
            if (file == null) return null;
            Type t = type == typeof(Texture) ? typeof(Texture2D) : type;
            return Cached(file, t, () => (Object)Activator.CreateInstance(t, true));
        }

        static Object Cached(string file, Type type, Func<Object> make)
        {
            if (s_Cache.TryGetValue((file, type), out Object o) && o) return o;
            o = make();
            o.name = Path.GetFileNameWithoutExtension(file);
            return s_Cache[(file, type)] = o;
        }

        public static void UnloadAsset(Object asset)
        {
            // This only drops the cache entry, so a later Load builds a new object. Nothing stops
            // it for prefabs here, while Unity rejects UnloadAsset on GameObjects and components
            // with an error.
            foreach (var key in s_Cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToList()) s_Cache.Remove(key);
        }

        /// <summary>
        /// An empty body that returns nothing, whereas Unity frees assets no longer referenced and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    internal static class PrefabReader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static GameObject Read(string file)
        {
            bool was = Engine.s_LoadingAsset;
            Engine.s_LoadingAsset = true;
            try
            {
                var stack = new List<GameObject>();
                var values = new List<(object target, string key, string value, int line)>();
                string[] lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].TrimEnd();
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    string[] parts = line.Trim().Split(" | ");
                    GameObject go = new GameObject(parts[0]);
                    if (depth > stack.Count || (depth == 0 && stack.Count > 0)) throw new FormatException(file + ":" + (i + 1) + ": bad indent");
                    if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    foreach (string spec in parts.Skip(1))
                    {
                        List<string> tokens = Tokenize(spec);
                        object target;
                        if (tokens[0] == "GameObject") target = go;
                        else if (tokens[0] == "Transform") target = go.transform;
                        else if (tokens[0] == "RectTransform") target = go.AddComponent<RectTransform>();
                        else target = go.AddComponent(FindType(tokens[0]) ?? throw new FormatException(file + ":" + (i + 1) + ": no component type " + tokens[0]));
                        foreach (string kv in tokens.Skip(1))
                        {
                            int eq = kv.IndexOf('=');
                            if (eq < 0) throw new FormatException(file + ":" + (i + 1) + ": expected key=value, got " + kv);
                            values.Add((target, kv.Substring(0, eq), kv.Substring(eq + 1), i + 1));
                        }
                    }
                }
                GameObject root = stack.Count > 0 ? stack[0] : throw new FormatException(file + ": empty");
                foreach (var v in values)
                {
                    try { Assign(v.target, v.key, v.value, root); }
                    catch (Exception ex) when (!(ex is FormatException)) { throw new FormatException(file + ":" + v.line + ": " + v.key + "=" + v.value + ": " + ex.Message, ex); }
                }
                return root;
            }
            finally { Engine.s_LoadingAsset = was; }
        }

        static List<string> Tokenize(string spec)
        {
            var tokens = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in spec)
            {
                if (ch == '"') quoted = !quoted;
                else if (ch == ' ' && !quoted) { if (sb.Length > 0) tokens.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            if (sb.Length > 0) tokens.Add(sb.ToString());
            return tokens;
        }

        internal static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type found)) return found;
            foreach (AssemblyName an in Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new AssemblyName[0])
                try { Assembly.Load(an); } catch (Exception) { }
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); }
            }).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            return s_Types[name] = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
        }

        static void Assign(object target, string key, string value, GameObject root)
        {
            if (target is GameObject go)
            {
                if (key == "active") go.m_ActiveSelf = bool.Parse(value);
                else throw new FormatException("GameObject has no " + key);
                return;
            }
            if (target is Transform) key = key switch { "pos" => "localPosition", "scale" => "localScale", "size" => "sizeDelta", "anchoredPos" => "anchoredPosition", _ => key };
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(key, flags);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(key, flags);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new MissingMemberException(target.GetType().Name + " has no field or property " + key);
        }

        static float[] Floats(string s) => s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();

        internal static object Convert(string s, Type t, GameObject root)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { float[] f = Floats(s); return new Vector2(f[0], f[1]); }
            if (t == typeof(Vector3)) { float[] f = Floats(s); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
            if (t == typeof(Color)) { float[] f = Floats(s); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
            string[] items = s.Length == 0 ? new string[0] : s.Split(';');
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], t.GetElementType(), root), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (string item in items) list.Add(Convert(item, t.GetGenericArguments()[0], root));
                return list;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
            {
                var e = (Events.UnityEventBase)Activator.CreateInstance(t);
                foreach (string item in items)
                {
                    int colon = item.IndexOf(':'), dot = item.LastIndexOf('.');
                    GameObject target = colon < 0 ? root : Ref(item.Substring(0, colon), root);
                    e.m_Persistent.Add((target, item.Substring(colon + 1, dot - colon - 1), item.Substring(dot + 1)));
                }
                return e;
            }
            if (s.StartsWith("@"))
            {
                GameObject go = Ref(s, root);
                if (t == typeof(GameObject)) return go;
                return go.GetComponent(t) ?? throw new MissingMemberException(s + " has no " + t.Name);
            }
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(s, t);
            throw new NotSupportedException("no text form for " + t.Name);
        }

        static GameObject Ref(string s, GameObject root)
        {
            string path = s.TrimStart('@');
            if (path == "." || path == "") return root;
            return root.transform.Find(path)?.gameObject ?? throw new MissingMemberException("no object " + s);
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        readonly int m_Width, m_Height;
        readonly TextureFormat m_Format;
        readonly Color[] m_Pixels;

        internal Texture2D() : this(16, 16, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width; m_Height = height; m_Format = format;
            m_Pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        // Nothing is drawn here: the screen reads as the dark grey of an empty frame.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(m_Height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(m_Width, destX + (int)source.width); x++)
                    m_Pixels[y * m_Width + x] = new Color(0.2f, 0.2f, 0.2f, 1);
        }

        /// <summary>
        /// An empty body: EncodeToPNG reads the pixel array directly, while Unity's Apply uploads
        /// pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            int channels = m_Format == TextureFormat.RGB24 ? 3 : 4;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < m_Width; x++)
                    {
                        Color c = m_Pixels[y * m_Width + x];
                        foreach (float v in new[] { c.r, c.g, c.b, c.a }.Take(channels)) z.WriteByte((byte)Math.Round(Mathf.Clamp01(v) * 255));
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)m_Width);
            BigEndian(ihdr, 4, (uint)m_Height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(channels == 3 ? 2 : 6);
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            uint crc = 0xffffffff;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail);
        }
    }

    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader, so this never returns null; Unity's Shader.Find returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader = Shader.Find("Sprites/Default");
    }

    public class AudioClip : Object
    {
        internal bool m_Microphone;
        internal int m_Samples, m_Frequency = 44100;
        public int samples => m_Samples;
        public int frequency => m_Frequency;

        // A blank clip is silent; the microphone's clip holds a square wave of the level the start set (RMS = level).
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
                data[i] = m_Microphone ? ((offsetSamples + i) % 2 == 0 ? Engine.MicLevel : -Engine.MicLevel) : 0;
            return true;
        }
    }
}
