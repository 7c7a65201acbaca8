// Stand-in for Silverlight's System.Json (no registry serves it): JSON values as the program uses
// them. A JsonObject holds its members in order and writes itself as JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Json
{
    public enum JsonType
    {
        String,
        Number,
        Object,
        Array,
        Boolean
    }

    public abstract class JsonValue
    {
        public abstract JsonType JsonType { get; }

        internal abstract void Write(StringBuilder builder);

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Write(builder);
            return builder.ToString();
        }

        public static implicit operator JsonValue(string value)
        {
            return new JsonPrimitive(value);
        }

        public static implicit operator JsonValue(int value)
        {
            return new JsonPrimitive(value);
        }

        public static implicit operator JsonValue(long value)
        {
            return new JsonPrimitive(value);
        }

        public static implicit operator JsonValue(double value)
        {
            return new JsonPrimitive(value);
        }

        public static implicit operator JsonValue(bool value)
        {
            return new JsonPrimitive(value);
        }

        internal static void WriteString(StringBuilder builder, string value)
        {
            builder.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            builder.Append(c);
                        break;
                }
            }
            builder.Append('"');
        }
    }

    public class JsonPrimitive : JsonValue
    {
        readonly object _value;

        public JsonPrimitive(string value)
        {
            _value = value;
        }

        public JsonPrimitive(int value)
        {
            _value = value;
        }

        public JsonPrimitive(long value)
        {
            _value = value;
        }

        public JsonPrimitive(double value)
        {
            _value = value;
        }

        public JsonPrimitive(bool value)
        {
            _value = value;
        }

        public override JsonType JsonType
        {
            get
            {
                if (_value is string)
                    return JsonType.String;
                return _value is bool ? JsonType.Boolean : JsonType.Number;
            }
        }

        internal override void Write(StringBuilder builder)
        {
            if (_value == null)
                builder.Append("null");
            else if (_value is string)
                WriteString(builder, (string)_value);
            else if (_value is bool)
                builder.Append((bool)_value ? "true" : "false");
            else
                builder.Append(Convert.ToString(_value, CultureInfo.InvariantCulture));
        }
    }

    public class JsonObject : JsonValue
    {
        readonly List<KeyValuePair<string, JsonValue>> _members = new List<KeyValuePair<string, JsonValue>>();

        public override JsonType JsonType
        {
            get { return JsonType.Object; }
        }

        public int Count
        {
            get { return _members.Count; }
        }

        public JsonValue this[string key]
        {
            get
            {
                int index = IndexOf(key);
                if (index < 0)
                    throw new KeyNotFoundException(key);
                return _members[index].Value;
            }
            set
            {
                int index = IndexOf(key);
                if (index < 0)
                    _members.Add(new KeyValuePair<string, JsonValue>(key, value));
                else
                    _members[index] = new KeyValuePair<string, JsonValue>(key, value);
            }
        }

        public void Add(string key, JsonValue value)
        {
            if (IndexOf(key) >= 0)
                throw new ArgumentException("An item with the same key has already been added: " + key);
            _members.Add(new KeyValuePair<string, JsonValue>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return IndexOf(key) >= 0;
        }

        int IndexOf(string key)
        {
            return _members.FindIndex(m => m.Key == key);
        }

        internal override void Write(StringBuilder builder)
        {
            builder.Append('{');
            for (int i = 0; i < _members.Count; i++)
            {
                if (i > 0)
                    builder.Append(',');
                WriteString(builder, _members[i].Key);
                builder.Append(':');
                if (_members[i].Value == null)
                    builder.Append("null");
                else
                    _members[i].Value.Write(builder);
            }
            builder.Append('}');
        }
    }
}
