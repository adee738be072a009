/*
 * Nothing in the schema keeps account and key unique, so there can be several rows for one pair;
 * the set and delete endpoints act on the first row matching both accountId and Key.
 */
using System.Text.Json.Serialization;

namespace lansalio.Data
{
    // Per-account key/value setting store — used by /setting/{key}/set and /delete endpoints.
    public class playersetting
    {
        [property: JsonPropertyName("Id")]        public long Id { get; set; }
        [property: JsonPropertyName("accountId")] public required long accountId { get; set; }
        [property: JsonPropertyName("Key")]       public required string Key { get; set; }
        [property: JsonPropertyName("Value")]     public required string Value { get; set; }
    }
}
