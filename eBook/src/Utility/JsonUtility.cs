using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace eBook.Utility
{
    /// <summary>
    /// Reads the JSON answers of the teaching web services (WebService.ResultString) into their
    /// data contracts. The learning-record part's JsonUtility only writes JSON.
    /// </summary>
    public class JsonUtility
    {
        /// <summary>
        /// The JSON text as a T; text that is not T's JSON throws.
        /// </summary>
        public static T DeSerialize<T>(string json)
        {
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(memoryStream);
            }
        }
    }
}
