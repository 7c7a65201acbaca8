// Stand-in for Silverlight's System.Json (no registry serves it): the JSON value types as the
// program uses them.
namespace System.Json
{
    public abstract class JsonValue
    {
    }

    public class JsonObject : JsonValue
    {
    }
}
