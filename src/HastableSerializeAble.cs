/*
 * Callers read and write values through get and set or through data itself. getSerialized writes
 * every entry out in sorted key order, and setSerialized replaces the whole table with what such a
 * text holds, choosing each value's type by its middle letter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A Hashtable of float, int and bool values that turns into text and back. The text is
/// "key:type:value" entries joined by ';', in key order, with culture-invariant numbers.
/// </summary>
public class HastableSerializeAble
{
    public Hashtable data = new Hashtable();

    public object get(string key)
    {
        return data[key];
    }

    public void set(string key, object value)
    {
        data[key] = value;
    }

    public string getSerialized()
    {
        List<string> keys = new List<string>();
        foreach (string key in data.Keys)
            keys.Add(key);
        // Ordinal sorting makes the text independent of the Hashtable's enumeration order.
        keys.Sort(string.CompareOrdinal);

        List<string> entries = new List<string>();
        foreach (string key in keys)
        {
            object value = data[key];
            string type = value is float ? "f" : value is int ? "i" : "b";
            // For example, 2.5f under key "speed" becomes "speed:f:2.5", and true under "on"
            // becomes "on:b:True".
            entries.Add(key + ":" + type + ":" + System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        return string.Join(";", entries.ToArray());
    }

    public void setSerialized(string text)
    {
        // Keys missing from the text are dropped, not kept.
        data.Clear();
        foreach (string entry in text.Split(';'))
        {
            string[] parts = entry.Split(':');
            if (parts[1] == "f")
                data[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            else if (parts[1] == "i")
                data[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
            else
                data[parts[0]] = bool.Parse(parts[2]);
        }
    }
}
