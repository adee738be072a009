/*
 * Creates the refreshtables table that JwtService's refresh-token methods read and write, and Down
 * drops it. RefreshToken is non-null longtext and AccountId a bigint. ExpiryTime is a datetime(6)
 * that validation compares against the current UTC time. Id is the auto-increment primary key.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using lansalio.Data;

#nullable disable

namespace lansalio.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20260326190847_refreshTableConfig")]
    public class refreshTableConfig : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No index covers RefreshToken or AccountId, which are the two columns the lookups and
            // deletions filter on.
            migrationBuilder.CreateTable(
                name: "refreshtables",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    RefreshToken = table.Column<string>(type: "longtext", nullable: false),
                    ExpiryTime = table.Column<DateTime>(type: "datetime(6)", nullable: false),
                    AccountId = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_refreshtables", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table invalidates every issued refresh token, since validation looks
            // tokens up here.
            migrationBuilder.DropTable(
                name: "refreshtables");
        }
    }
}
