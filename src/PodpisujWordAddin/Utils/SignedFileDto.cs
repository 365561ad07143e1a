/*
 * One signed file as the /sign answer returns it. BinaryData is read from Base64 in the JSON.
 */
using System.Text.Json.Serialization;

namespace PodpisujWordAddin
{
    public class SignedFileDto
    {
        [JsonPropertyName("name")]
        public string Name { get; set; } = "";

        [JsonPropertyName("binaryData")]
        public byte[] BinaryData { get; set; } = new byte[0];
    }
}
