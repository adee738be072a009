/*
 * Creates the Accounts table, and Down drops it. Besides the auto-increment Id primary key, the
 * table holds a separate bigint accountId and text columns for username, displayName, profileImage
 * and bannerImage. It also has an isJunior boolean stored as tinyint(1), an int platforms value
 * and a createdAt datetime(6). EF reverts AvatarDB, which adds a developer column here, before
 * this migration, because AvatarDB's id sorts later.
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
    [Migration("20260325170853_accountsAdd")]
    public class accountsAdd : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is non-null, so an insert must supply each text value, even if only as
            // an empty string.
            migrationBuilder.CreateTable(
                name: "Accounts",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    accountId = table.Column<long>(type: "bigint", nullable: false),
                    username = table.Column<string>(type: "longtext", nullable: false),
                    displayName = table.Column<string>(type: "longtext", nullable: false),
                    profileImage = table.Column<string>(type: "longtext", nullable: false),
                    bannerImage = table.Column<string>(type: "longtext", nullable: false),
                    isJunior = table.Column<bool>(type: "tinyint(1)", nullable: false),
                    platforms = table.Column<int>(type: "int", nullable: false),
                    createdAt = table.Column<DateTime>(type: "datetime(6)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Accounts", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down deletes the table together with every account row.
            migrationBuilder.DropTable(
                name: "Accounts");
        }
    }
}
