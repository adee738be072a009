/*
 * Maps a platform user id string to a stored row: Program finds rows by platformId, sets platform
 * to 0 for Steam, and accounts refer back to Id through account_platform_id.
 */
using System.Text.Json.Serialization;

namespace lansalio.Data
{
    public class PlatformData
    {
        [property: JsonPropertyName("Id")]            public long Id { get; set; }
        [property: JsonPropertyName("platform")]      public int platform { get; set; }
        [property: JsonPropertyName("platformId")]    public string platformId { get; set; }
        [property: JsonPropertyName("accountId")]     public long accountId { get; set; }
        [property: JsonPropertyName("lastLoginTime")] public DateTime lastLoginTime { get; set; }
    }
}
