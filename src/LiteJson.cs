/*
 * A flat key-value store that is written out as a single-level JSON object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

//轻量JSON
public class LiteJson
{
    Dictionary<string, object> dict;

    public LiteJson()
    {
        dict = new Dictionary<string, object>();
    }

    /// <summary>
    /// Reading a missing key gives null; setting a key adds it or overwrites it.
    /// </summary>
    public object this[string key]
    {
        get
        {
            object val = null;
            dict.TryGetValue(key, out val);
            return val;
        }
        set
        {
            if (dict.ContainsKey(key))
                dict[key] = value;
            else
                dict.Add(key, value);
        }
    }

    public override string ToString()
    {
        StringBuilder json = new StringBuilder("{");
        foreach(KeyValuePair<string, object> keyValue in dict)
        {
            json.AppendFormat("\"{0}\":", keyValue.Key);
            // Strings are quoted and other values use their ToString text: a under the string x
            // and n under 3 give {"a":"x","n":3}. An empty store gives {}.
            if (keyValue.Value is string)
            {
                json.AppendFormat("\"{0}\",", keyValue.Value);
            }
            else
            {
                json.AppendFormat("{0},", keyValue.Value);
            }
        }
        if (dict.Count > 0)
            json.Remove(json.Length - 1, 1);    // 去掉最后一个逗号
        json.Append("}");
        return json.ToString();
    }
}
