// Stand-in for Silverlight's System.Json (no registry serves it): JSON values as the program uses
// them. A JsonObject holds its members in order and writes itself as JSON text; JsonValue.Load
// reads JSON text (through System.Text.Json).
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace System.Json
{
    /// <summary>
    /// A data contract with no members, so a data contract class deriving from JsonObject (such as
    /// the learning records' Attachment) serializes its own members.
    /// </summary>
    [DataContract]
    public abstract class JsonValue
    {
        internal abstract void Write(StringBuilder builder);

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Write(builder);
            return builder.ToString();
        }

        public static implicit operator JsonValue(string value)
        {
            return new JsonString(value);
        }

        /// <summary>Reads JSON text: an object as a JsonObject, a string as a JsonString, any
        /// other value kept as its JSON text.</summary>
        public static JsonValue Load(IO.TextReader textReader)
        {
            using (Text.Json.JsonDocument document = Text.Json.JsonDocument.Parse(textReader.ReadToEnd()))
                return From(document.RootElement);
        }

        static JsonValue From(Text.Json.JsonElement element)
        {
            if (element.ValueKind == Text.Json.JsonValueKind.String)
                return new JsonString(element.GetString());
            if (element.ValueKind != Text.Json.JsonValueKind.Object)
                return new JsonText(element.GetRawText());
            JsonObject result = new JsonObject();
            foreach (Text.Json.JsonProperty member in element.EnumerateObject())
                result.Add(member.Name, From(member.Value));
            return result;
        }
    }

    /// <summary>A number, true, false, null or array, kept as its JSON text.</summary>
    internal sealed class JsonText : JsonValue
    {
        readonly string _text;

        internal JsonText(string text)
        {
            _text = text;
        }

        internal override void Write(StringBuilder builder)
        {
            builder.Append(_text);
        }
    }

    /// <summary>A JSON string (Silverlight's JsonPrimitive holding a string).</summary>
    internal sealed class JsonString : JsonValue
    {
        readonly string _value;

        internal JsonString(string value)
        {
            _value = value;
        }

        internal override void Write(StringBuilder builder)
        {
            if (_value == null)
            {
                builder.Append("null");
                return;
            }
            builder.Append('"');
            foreach (char c in _value)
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

    [DataContract]
    public class JsonObject : JsonValue
    {
        readonly List<KeyValuePair<string, JsonValue>> _members = new List<KeyValuePair<string, JsonValue>>();

        public void Add(string key, JsonValue value)
        {
            if (_members.Exists(m => m.Key == key))
                throw new ArgumentException("An item with the same key has already been added: " + key);
            _members.Add(new KeyValuePair<string, JsonValue>(key, value));
        }

        internal override void Write(StringBuilder builder)
        {
            builder.Append('{');
            for (int i = 0; i < _members.Count; i++)
            {
                if (i > 0)
                    builder.Append(',');
                new JsonString(_members[i].Key).Write(builder);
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
