// Stand-in for the JSONObject plugin (Defective Studios' JSONObject for Unity, global namespace):
// a JSON value tree with type, keys, list, str, n/i/b. Parsing is handed to System.Text.Json
// (JsonDocument); a missing field reads as null, as in the plugin. Strings are kept unescaped and
// escaped again by ToString.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL,
        BAKED
    }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public long i;
    public bool useInt;
    public bool b;

    static readonly JsonDocumentOptions parseOptions = new JsonDocumentOptions
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
        MaxDepth = 1000
    };

    public JSONObject()
    {
    }

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.ARRAY)
        {
            list = new List<JSONObject>();
        }
        else if (t == Type.OBJECT)
        {
            list = new List<JSONObject>();
            keys = new List<string>();
        }
    }

    public JSONObject(bool value)
    {
        type = Type.BOOL;
        b = value;
    }

    public JSONObject(float value)
    {
        type = Type.NUMBER;
        n = value;
        i = (long)value;
    }

    public JSONObject(long value)
    {
        type = Type.NUMBER;
        useInt = true;
        i = value;
        n = value;
    }

    public JSONObject(JSONObject[] objs)
    {
        type = Type.ARRAY;
        list = new List<JSONObject>(objs);
    }

    public JSONObject(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json, parseOptions))
            {
                Load(doc.RootElement);
            }
        }
        catch (JsonException e)
        {
            Debug.LogWarning("improper JSON formatting: " + e.Message);
            type = Type.NULL;
        }
    }

    public static JSONObject Create()
    {
        return new JSONObject();
    }

    public static JSONObject Create(Type t)
    {
        return new JSONObject(t);
    }

    public static JSONObject Create(string json)
    {
        return new JSONObject(json);
    }

    public static JSONObject StringObject(string value)
    {
        return new JSONObject { type = Type.STRING, str = value };
    }

    void Load(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    JSONObject child = new JSONObject();
                    child.Load(p.Value);
                    keys.Add(p.Name);
                    list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    JSONObject child = new JSONObject();
                    child.Load(item);
                    list.Add(child);
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                string raw = e.GetRawText();
                n = double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long whole))
                {
                    useInt = true;
                    i = whole;
                }
                else
                {
                    i = (long)n;
                }
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsNull { get { return type == Type.NULL; } }
    public bool IsString { get { return type == Type.STRING; } }
    public bool IsBool { get { return type == Type.BOOL; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public bool IsObject { get { return type == Type.OBJECT; } }

    public float f { get { return (float)n; } }

    public int Count
    {
        get { return list == null ? -1 : list.Count; }
    }

    public JSONObject this[int index]
    {
        get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
        set
        {
            if (list != null && index >= 0 && index < list.Count)
            {
                list[index] = value;
            }
        }
    }

    public JSONObject this[string name]
    {
        get { return GetField(name); }
        set { SetField(name, value); }
    }

    public bool HasField(string name)
    {
        return IsObject && keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        if (!IsObject)
        {
            return null;
        }
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    void MakeObject()
    {
        if (type == Type.OBJECT)
        {
            return;
        }
        keys = new List<string>();
        if (type == Type.ARRAY)
        {
            for (int k = 0; k < list.Count; k++)
            {
                keys.Add(k.ToString(CultureInfo.InvariantCulture));
            }
        }
        else
        {
            list = new List<JSONObject>();
        }
        type = Type.OBJECT;
    }

    public void AddField(string name, JSONObject obj)
    {
        MakeObject();
        keys.Add(name);
        list.Add(obj ?? new JSONObject());
    }

    public void AddField(string name, string value)
    {
        AddField(name, StringObject(value));
    }

    public void AddField(string name, bool value)
    {
        AddField(name, new JSONObject(value));
    }

    public void AddField(string name, int value)
    {
        AddField(name, new JSONObject((long)value));
    }

    public void AddField(string name, long value)
    {
        AddField(name, new JSONObject(value));
    }

    public void AddField(string name, float value)
    {
        AddField(name, new JSONObject(value));
    }

    public void SetField(string name, JSONObject obj)
    {
        if (HasField(name))
        {
            list[keys.IndexOf(name)] = obj ?? new JSONObject();
        }
        else
        {
            AddField(name, obj);
        }
    }

    public void Add(JSONObject obj)
    {
        if (type != Type.ARRAY)
        {
            type = Type.ARRAY;
            if (list == null)
            {
                list = new List<JSONObject>();
            }
        }
        list.Add(obj ?? new JSONObject());
    }

    public override string ToString()
    {
        return print(false);
    }

    public string ToString(bool pretty)
    {
        return print(pretty);
    }

    public string print(bool pretty = false)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, pretty, 0);
        return sb.ToString();
    }

    static void Indent(StringBuilder sb, int depth)
    {
        sb.Append('\n');
        sb.Append('\t', depth);
    }

    void Write(StringBuilder sb, bool pretty, int depth)
    {
        switch (type)
        {
            case Type.BAKED:
                sb.Append(str);
                break;
            case Type.STRING:
                if (str == null)
                {
                    sb.Append("null");
                }
                else
                {
                    sb.Append('"').Append(JsonEncodedText.Encode(str, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString()).Append('"');
                }
                break;
            case Type.NUMBER:
                if (useInt)
                {
                    sb.Append(i.ToString(CultureInfo.InvariantCulture));
                }
                else if (double.IsNaN(n) || double.IsInfinity(n))
                {
                    // NaN and infinities print as null in this stub, unlike the plugin, which
                    // writes them as quoted marker strings.
                    sb.Append("null");
                }
                else
                {
                    sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
                }
                break;
            case Type.BOOL:
                sb.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
            case Type.ARRAY:
                bool isObject = type == Type.OBJECT;
                sb.Append(isObject ? '{' : '[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0)
                    {
                        sb.Append(',');
                    }
                    if (pretty)
                    {
                        Indent(sb, depth + 1);
                    }
                    if (isObject)
                    {
                        sb.Append('"').Append(JsonEncodedText.Encode(keys[k], JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString()).Append("\":");
                    }
                    (list[k] ?? new JSONObject()).Write(sb, pretty, depth + 1);
                }
                if (pretty && list.Count > 0)
                {
                    Indent(sb, depth);
                }
                sb.Append(isObject ? '}' : ']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }
}
