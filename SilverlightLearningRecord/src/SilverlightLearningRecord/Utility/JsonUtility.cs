/*
 * Serializes any data contract object to a JSON string; LearningRecoder.SendRecord uses it for
 * every record.
 */
using System.IO;
using System.Runtime.Serialization.Json;


namespace SilverlightLearningRecord.Utility
{
    public class JsonUtility
    {

        public static string SerializeToJsonString(object objectToSerialize)
        {
            using (var memoryStream = new MemoryStream())
            {
                // Serializes by the runtime type, so a record's derived members are included; a
                // null argument throws here.
                var serializer = new DataContractJsonSerializer(objectToSerialize.GetType());
                serializer.WriteObject(memoryStream, objectToSerialize);
                // Rewinds so the reader starts at the first written byte.
                memoryStream.Position = 0;
                using (var streamReader = new StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }
    }
}
