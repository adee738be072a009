/*
 * Holds an account's appearance as four required strings; the C# property SkinColour is serialized
 * as SkinColor in JSON but keeps SkinColour as its column name in the Avatars table.
 */
using System.Text.Json.Serialization;

namespace lansalio.Data
{
    public class avatar
    {
        [property: JsonPropertyName("Id")] public long Id { get; set; }
        [property: JsonPropertyName("accountId")] public long accountId { get; set; }
        [property: JsonPropertyName("OutfitSelections")] public required string OutfitSelections { get; set; }
        [property: JsonPropertyName("FaceFeatures")] public required string FaceFeatures { get; set; }
        [property: JsonPropertyName("SkinColor")] public required string SkinColour { get; set; }
        [property: JsonPropertyName("HairColor")] public required string HairColor { get; set; }
    }
}
