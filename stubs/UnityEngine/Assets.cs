// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (kept in a file), Resources, TextAsset, Texture2D, Sprite, Material.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's PlayerPrefs, Resources and a few asset classes with nothing rendered. Prefs
    /// are kept as type-tagged string pairs in a JSON file. Resources.Load serves host-registered
    /// objects first; otherwise it reads files from a Resources folder beside the program and
    /// caches them by path, with a separate cache entry for sprites.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> s_values;
        static string s_filePath;

        // Host side: the prefs file; every Set/Delete writes it at once. Setting it reloads.
        public static string FilePath
        {
            get
            {
                if (s_filePath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                    s_filePath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "playerprefs.prefs" : env);
                }
                return s_filePath;
            }
            set
            {
                s_filePath = value == null ? null : Path.GetFullPath(value);
                s_values = null;
            }
        }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string[]>();
                    if (File.Exists(FilePath))
                    {
                        try
                        {
                            s_values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? s_values;
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                        }
                    }
                }
                return s_values;
            }
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = new[] { type, value };
            // Unlike Unity, which keeps changes in memory until Save or quit, every Set here
            // rewrites the whole file at once.
            Save();
        }

        static string Get(string key, string type)
        {
            string[] v;
            return Values.TryGetValue(key, out v) && v.Length == 2 && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key, "string");
            return v ?? defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        static readonly string[] s_extensions = { ".txt", ".bytes", ".json", ".csv", ".xml", ".png", ".jpg", ".jpeg", "" };

        // Host side: registers an asset under a path. A GameObject becomes a prefab: it leaves the scene,
        // gets no life cycle and survives level loads; Instantiate gives a live clone.
        public static void Register(string path, Object asset)
        {
            s_registered[Normalize(path)] = asset;
            if (asset is GameObject go)
            {
                MarkAsset(go);
                EngineHost.SyncTree(go);
            }
        }

        internal static void MarkAsset(GameObject go)
        {
            go.m_isAsset = true;
            foreach (Transform child in go.transform.m_children)
            {
                MarkAsset(child.gameObject);
            }
        }

        internal static void Reset()
        {
            s_registered.Clear();
            s_loaded.Clear();
        }

        static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            Object asset;
            if (s_registered.TryGetValue(path, out asset) && asset)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return go.GetComponent(systemTypeInstance);
                }
                return null;
            }
            bool wantSprite = systemTypeInstance == typeof(Sprite);
            string key = (wantSprite ? "sprite:" : "") + path;
            if (s_loaded.TryGetValue(key, out asset))
            {
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            }
            asset = LoadFile(path, wantSprite);
            if (asset != null)
            {
                s_loaded[key] = asset;
            }
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        // The file is the path with one of the known extensions (or none): images give a Texture2D
        // (or a Sprite when one is asked for), anything else a TextAsset.
        static Object LoadFile(string path, bool wantSprite)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in s_extensions)
            {
                string file = basePath + ext;
                if (!File.Exists(file))
                {
                    continue;
                }
                string assetName = Path.GetFileNameWithoutExtension(path);
                string kind = Path.GetExtension(file).ToLowerInvariant();
                if (kind == ".png" || kind == ".jpg" || kind == ".jpeg")
                {
                    Texture2D tex = Texture2D.FromFile(file);
                    tex.name = assetName;
                    return wantSprite ? (Object)Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                }
                TextAsset ta = new TextAsset(File.ReadAllBytes(file));
                ta.name = assetName;
                return ta;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public string text
        {
            get
            {
                // A UTF-8 byte order mark is not part of the text.
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public byte[] bytes { get { return m_bytes; } }

        public override string ToString() { return text; }
    }

    public enum TextureFormat
    {
        RGB24 = 3, RGBA32 = 4
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_encoded;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipmap flag is ignored here.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        // Reads the size from a PNG header; any other image counts as 1x1.
        internal static Texture2D FromFile(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            Texture2D tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            tex.LoadImage(data);
            return tex;
        }

        /// <summary>
        /// No pixels are decoded here, so a JPEG keeps the 1x1 size and any non-empty data reports
        /// success, whereas Unity decodes PNG and JPEG and returns false for data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            m_encoded = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                format = data[25] == 2 ? TextureFormat.RGB24 : TextureFormat.RGBA32;
                return true;
            }
            width = 1;
            height = 1;
            return data != null && data.Length > 0;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The sprite here keeps only the texture's name and drops the texture, rect and pivot,
        /// which a Unity sprite holds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.name = texture != null ? texture.name : "";
            return s;
        }

    }

    public class Material : Object
    {
        public Color color = Color.white;

        internal Material() { }

        /// <summary>
        /// Only the name and color are copied here, while Unity's copy constructor also takes over
        /// the shader and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        // Nothing is drawn, so a texture offset has nothing to move.
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
    }
}
