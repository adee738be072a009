using lansalio.data;
using lansalio.VerificationModels;
using Microsoft.EntityFrameworkCore;

namespace lansalio
{
    // A login session: an account and the JwtService token that stands for it.
    public class LoginSession
    {
        public long Account_ID { get; set; }
        public required string Token { get; set; }

        /// <summary>
        /// Nothing is stored. A session lasts as long as JwtService keeps accepting its token.
        /// </summary>
        public static LoginSession createsession(user account) =>
            new LoginSession { Account_ID = account.account_id, Token = new JwtService().GenerateToken(account.account_id) };

        public static async Task<LoginSession?> checkifintokensessions(string token)
        {
            var accountId = new JwtService().VerifyToken(token);
            // 0 marks a failed verification. A valid token for an account that no longer exists is
            // also turned away.
            if (accountId == 0L || await checkifusernamevalid(accountId) is null)
                return null;

            return new LoginSession { Account_ID = accountId, Token = token };
        }

        public static async Task<user?> checkifusernamevalid(long account_id)
        {
            using var db = new DatabaseContext();
            // The context is disposed on return, so changes made to the returned user are not
            // saved.
            return await db.users.FirstOrDefaultAsync(u => u.account_id == account_id);
        }
    }
}
