/*
 * Rows are written by JwtService.GenerateRefreshToken and are looked up or deleted by their
 * RefreshToken string.
 */
using System.Text.Json.Serialization;

namespace lansalio.Data
{
    public class refreshtable
    {
        public long Id { get; set; }
        public required string RefreshToken { get; set; }  
        public required DateTime ExpiryTime { get; set; }
        public required long AccountId { get; set; }
    }
}
