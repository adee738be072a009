using System.Text.Json.Serialization;

namespace lansalio.Data
{
    /// <summary>
    /// Row of the Accounts table as reshaped by accountFields; the JSON names are the ones clients
    /// see.
    /// </summary>
    public class account
    {
        /// <summary>
        /// Serialized as accountId, but the database key column is still Id.
        /// </summary>
        [property: JsonPropertyName("accountId")] public long Id { get; set; }
        [property: JsonPropertyName("account_platform_id")] public long account_platform_id { get; set; }
        /// <summary>
        /// required forces object initializers to set these strings, which is why new accounts pass
        /// empty strings.
        /// </summary>
        [property: JsonPropertyName("account_nickname")] public required string account_nickname { get; set; }
        [property: JsonPropertyName("account_env")] public int account_env { get; set; }
        [property: JsonPropertyName("account_agree_privacy")] public int account_agree_privacy { get; set; }
        [property: JsonPropertyName("account_id_card")] public int account_id_card { get; set; }
        [property: JsonPropertyName("account_mobile")] public required string account_mobile { get; set; }
        [property: JsonPropertyName("account_cpf")] public int account_cpf { get; set; }
        [property: JsonPropertyName("account_email")] public required string account_email { get; set; }
        [property: JsonPropertyName("account_pwd")] public required string account_pwd { get; set; }
    }
}
