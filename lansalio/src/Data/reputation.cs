/*
 * Holds an account's reputation: a cheerful flag, a Noteriety score, six cheer counters,
 * subscriber and subscribed counts, and the selected cheer. Every member except Id is required, so
 * code that creates a row must set all of them in the object initializer. The account query
 * endpoint sends similar fields, such as cheerGreatHost, as constant defaults and does not read
 * this entity.
 */
using System.Text.Json.Serialization;

namespace lansalio.Data
{
    public class reputation
    {
        [property: JsonPropertyName("Id")] public long Id { get; set; }
        [property: JsonPropertyName("accountId")] public required long accountId { get; set; }
        [property: JsonPropertyName("IsCheerful")] public required bool IsCheerful { get; set; }
        [property: JsonPropertyName("Noteriety")] public required int Noteriety { get; set; }
        [property: JsonPropertyName("CheerGeneral")] public required int CheerGeneral { get; set; }
        [property: JsonPropertyName("CheerHelpful")] public required int CheerHelpful { get; set; }
        [property: JsonPropertyName("CheerGreatHost")] public required int CheerGreatHost { get; set; }
        [property: JsonPropertyName("CheerSportsman")] public required int CheerSportsman { get; set; }
        [property: JsonPropertyName("CheerCreative")] public required int CheerCreative { get; set; }
        [property: JsonPropertyName("CheerCredit")] public required int CheerCredit { get; set; }
        [property: JsonPropertyName("SubscriberCount")] public required int SubscriberCount { get; set; }
        [property: JsonPropertyName("SubscribedCount")] public required int SubscribedCount { get; set; }
        [property: JsonPropertyName("SelectedCheer")] public required int SelectedCheer { get; set; }
    }
}
