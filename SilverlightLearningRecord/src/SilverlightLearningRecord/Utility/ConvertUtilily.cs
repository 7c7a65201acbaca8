/*
 * Converts between objects and JSON text. It serializes an object with DataContractJsonSerializer
 * and parses a JSON string into a System.Json object.
 */
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows.Browser;
using System.Windows.Controls;

namespace SilverlightLearningRecord.Utility
{
    public class ConvertUtilily
    {
        public static string SerializeToJsonString(object data)
        {
            using (MemoryStream stream1 = new MemoryStream())
            {
                // Uses the runtime type, so members of a derived record are written; null data
                // throws at GetType.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(data.GetType());

                ser.WriteObject(stream1, data);

                // Rewinds the stream; without this ReadToEnd would start at the end and return an
                // empty string.
                stream1.Position = 0;

                using (StreamReader sr = new StreamReader(stream1))
                {

                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// A null jsonString throws at GetBytes. The text is encoded as UTF-16 before the
        /// parser reads it.
        /// </summary>
        public static System.Json.JsonObject DeserializeToJsonObject(string jsonString)
        {
            using (MemoryStream mStream = new MemoryStream(Encoding.Unicode.GetBytes(jsonString)))
            {
                // The cast throws when the top-level JSON is an array or a plain value rather than
                // an object.
                return (System.Json.JsonObject)System.Json.JsonValue.Load(new StreamReader(mStream, Encoding.Unicode));
            }
        }
    }
}
