/*
 * Issues and checks the server's credentials: a one-day HMAC-SHA256 JWT whose sub claim is the
 * account id, and a 30-day random refresh token stored in refreshtables. GenerateToken and
 * VerifyToken share one symmetric signing key written in this class, so a token verifies only
 * while both use the same key. The refresh-token methods each open a short-lived AppDbContext from
 * a connection string written here rather than the DefaultConnection setting, so their writes
 * commit independently of the caller's context and both must point at the same database.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Text;
using lansalio.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using Microsoft.AspNetCore.Mvc;

namespace lansalio.VerificationModels;

public class JwtService
{
    /// <summary>
    /// The sub claim holds the id in decimal, so 42 becomes "42", and the token expires one day
    /// after issue. No issuer or audience is set, which matches VerifyToken skipping those checks.
    /// </summary>
    public string GenerateToken(long userId)
    {
        var handler = new JwtSecurityTokenHandler();
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes("REPLACE_WITH_A_LONG_RANDOM_JWT_SIGNING_KEY"));
        return handler.WriteToken(new JwtSecurityToken(signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256), expires: DateTime.UtcNow.AddDays(1), claims:
        [
            new System.Security.Claims.Claim("sub", userId.ToString()),
            new System.Security.Claims.Claim("effect", "authenticate-user"),
        ]));
    }

    /// <summary>
    /// Returns the account id from sub, or 0 for any failure. An empty or malformed string makes
    /// ReadJwtToken throw, a wrong signature or an expired token makes ValidateToken throw, and a
    /// missing sub makes First throw; all of these are caught. ValidateLifetime applies the
    /// library's default five-minute clock skew.
    /// </summary>
    public long VerifyToken(string token)
    {
        var handler = new JwtSecurityTokenHandler();
        var serverKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes("REPLACE_WITH_A_LONG_RANDOM_JWT_SIGNING_KEY"));

        try
        {
            var readToken = handler.ReadJwtToken(token);
            handler.ValidateToken(token, new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = serverKey,
                ValidateIssuer = false,
                ValidateAudience = false,
                ValidateLifetime = true
            }, out _);

            // The claims come from the token parsed before validation, but this line runs only
            // after ValidateToken has returned without throwing; a non-numeric sub yields 0.
            if (readToken.Claims.First(c => c.Type == "sub").Value is string userIdStr && long.TryParse(userIdStr, out var userId))
            {
                return userId;
            }

            return 0L;
        }
        catch
        {
            return 0L;
        }
    }

    // Generates a crypto-random refresh token and persists it to the database.
    public async Task<string> GenerateRefreshToken(long accountId)
    {
        var options = new DbContextOptionsBuilder<AppDbContext>()
            .UseMySql("server=127.0.0.1;port=3306;database=sr23;user=root;password=;",
                new MySqlServerVersion(new Version(8, 0, 0)))
            .Options;

        await using var db = new AppDbContext(options);

        // 32 random bytes encode to 44 Base64 characters with one '=' pad. Swapping + and / for -
        // and _ and trimming the pad leaves a 43-character URL-safe string.
        var tokenBytes = RandomNumberGenerator.GetBytes(32);
        var token = Convert.ToBase64String(tokenBytes)
            .Replace('+', '-')
            .Replace('/', '_')
            .TrimEnd('=');

        var entry = new Data.refreshtable
        {
            RefreshToken = token,
            AccountId    = accountId,
            ExpiryTime   = DateTime.UtcNow.AddDays(30)
        };

        // The row expires 30 days after creation in UTC, and it is saved before the token is
        // returned.
        db.refreshtables.Add(entry);
        await db.SaveChangesAsync();

        return token;
    }

    // Returns the account ID if the refresh token is valid and unexpired.
    public async Task<long?> ValidateRefreshToken(string refreshToken)
    {
        var options = new DbContextOptionsBuilder<AppDbContext>()
            .UseMySql("server=127.0.0.1;port=3306;database=sr23;user=root;password=;",
                new MySqlServerVersion(new Version(8, 0, 0)))
            .Options;

        await using var db = new AppDbContext(options);

        var entry = await db.refreshtables
            .AsNoTracking()
            .FirstOrDefaultAsync(r => r.RefreshToken == refreshToken);

        // An expiry equal to the current time already counts as expired, and AsNoTracking keeps
        // this read-only lookup out of the change tracker.
        if (entry is null || entry.ExpiryTime <= DateTime.UtcNow)
            return null;

        return entry.AccountId;
    }

    // Deletes the given refresh token.
    public async Task RevokeRefreshToken(string refreshToken)
    {
        var options = new DbContextOptionsBuilder<AppDbContext>()
            .UseMySql("server=127.0.0.1;port=3306;database=sr23;user=root;password=;",
                new MySqlServerVersion(new Version(8, 0, 0)))
            .Options;

        await using var db = new AppDbContext(options);

        // ExecuteDeleteAsync sends one DELETE without loading rows. Every row holding this token
        // is removed, and no match is not an error.
        await db.refreshtables.Where(r => r.RefreshToken == refreshToken).ExecuteDeleteAsync();
    }
}
