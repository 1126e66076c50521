// Stand-in for the MiniJSON that Unity IAP ships (UnityEngine.Purchasing.MiniJSON), written for this project:
// the string[].toJson() the game calls, and the serializer behind it (also used by the receipt stand-in).
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace UnityEngine.Purchasing.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            // An enum is written as its number in this stub, whereas MiniJSON, finding no matching
            // type, writes its ToString name as a quoted string.
            if (value == null) sb.Append("null");
            else if (value is string s) WriteString(sb, s);
            else if (value is bool b) sb.Append(b ? "true" : "false");
            else if (value is char c) WriteString(sb, c.ToString());
            else if (value is Enum) sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (value is float f) sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
            else if (value is double d) sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
            else if (value.GetType().IsPrimitive || value is decimal) sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (value is IDictionary dict)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, e.Key.ToString());
                    sb.Append(':');
                    Write(sb, e.Value);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable list)
            {
                sb.Append('[');
                bool first = true;
                foreach (var item in list)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, item);
                }
                sb.Append(']');
            }
            else WriteString(sb, value.ToString());
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public static class MiniJsonExtensions
    {
        public static string toJson(this string[] array)
        {
            return Json.Serialize(array);
        }
    }
}
