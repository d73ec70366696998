using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class HelpUtil
{
    // Prefabs loaded with cache = true, by resource path; SceneMgr.LoadScene clears it.
    static Dictionary<string, GameObject> m_dicGameObject = new Dictionary<string, GameObject>();

    /// <summary>
    /// Null when no GameObject is at the path.
    /// </summary>
    public static GameObject LoadResourceGameObject(string _path, bool _cache)
    {
        GameObject go;
        if (_cache && m_dicGameObject.TryGetValue(_path, out go) && go != null)
            return go;

        go = Resources.Load<GameObject>(_path);
        if (_cache && go != null)
            m_dicGameObject[_path] = go;
        return go;
    }

    public static void ClearGameObjectCache()
    {
        m_dicGameObject.Clear();
    }

    /// <summary>
    /// The clone keeps the prefab's name (no "(Clone)") and its local transform under _parent.
    /// </summary>
    public static GameObject CloneGameObject(GameObject _prefab, GameObject _parent)
    {
        if (_prefab == null)
            return null;

        GameObject go = UnityEngine.Object.Instantiate(_prefab);
        go.name = _prefab.name;
        if (_parent != null)
            go.transform.SetParent(_parent.transform, false);
        return go;
    }

    public static string GetDateTimeToString(DateTime _dt)
    {
        return _dt.ToBinary().ToString(CultureInfo.InvariantCulture);
    }

    public static DateTime GetStringToDateTime(string _str)
    {
        long bin;
        if (long.TryParse(_str, NumberStyles.Integer, CultureInfo.InvariantCulture, out bin))
            return DateTime.FromBinary(bin);
        return DateTime.MinValue;
    }

    /// <summary>
    /// Null when no TextAsset is at the path.
    /// </summary>
    public static StreamReader OpenTextAssetStreamReader(string _path)
    {
        TextAsset ta = Resources.Load<TextAsset>(_path);
        if (ta == null)
            return null;
        return new StreamReader(new MemoryStream(ta.bytes), Encoding.UTF8);
    }

    /// <summary>
    /// Fills _obj's public instance fields in declaration order, one word each, converted to the
    /// field's type (enums by name). Extra words, or fields beyond the words, are left alone.
    /// </summary>
    public static void ReadObjectLine(string[] _words, object _obj)
    {
        FieldInfo[] fields = _obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
        int count = Math.Min(_words.Length, fields.Length);
        for (int i = 0; i < count; i++)
        {
            FieldInfo fi = fields[i];
            fi.SetValue(_obj, ConvertWord(_words[i], fi.FieldType));
        }
    }

    static object ConvertWord(string _word, Type _type)
    {
        if (_type.IsEnum)
            return Enum.Parse(_type, _word, true);
        if (_type == typeof(bool))
            return _word == "1" || string.Equals(_word, "true", StringComparison.OrdinalIgnoreCase);
        return Convert.ChangeType(_word, _type, CultureInfo.InvariantCulture);
    }
}
