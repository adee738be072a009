/*
 * Stores a level and XP pair per player, keyed by PlayerId rather than the accountId name the
 * other entities use.
 */
using System.Text.Json.Serialization;

namespace lansalio.Data
{
    public class progression
    {
        [property: JsonPropertyName("Id")] public long Id { get; set; }
        [property: JsonPropertyName("PlayerId")] public long PlayerId { get; set; }
        [property: JsonPropertyName("Level")] public int Level { get; set; }
        [property: JsonPropertyName("XP")] public int XP { get; set; }
    }
}
