/*
 * Adds the Avatars and PlayerSettings tables and a non-null developer flag on Accounts; Down drops
 * the same three in turn. EF orders migrations by their Migration id, and this id sorts after
 * accountsAdd's, so Accounts already exists when the column is added. Both new tables use an
 * auto-increment bigint Id as primary key, longtext for strings and the utf8mb4 character set, and
 * they carry accountId as a plain bigint with no foreign key.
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
    [Migration("20260326231457_AvatarDB")]
    public class AvatarDB : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column names follow the avatar properties, including the spelling SkinColour, and
            // all four text columns are non-null longtext.
            migrationBuilder.CreateTable(
                name: "Avatars",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    accountId = table.Column<long>(type: "bigint", nullable: false),
                    OutfitSelections = table.Column<string>(type: "longtext", nullable: false),
                    FaceFeatures = table.Column<string>(type: "longtext", nullable: false),
                    SkinColour = table.Column<string>(type: "longtext", nullable: false),
                    HairColor = table.Column<string>(type: "longtext", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Avatars", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");

            // Key and Value are non-null longtext, and no unique constraint covers the accountId
            // and Key pair.
            migrationBuilder.CreateTable(
                name: "PlayerSettings",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    accountId = table.Column<long>(type: "bigint", nullable: false),
                    Key = table.Column<string>(type: "longtext", nullable: false),
                    Value = table.Column<string>(type: "longtext", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PlayerSettings", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");

            // tinyint(1) is how MySQL stores a boolean; defaultValue false fills the new column
            // for rows already in Accounts, so the non-null constraint holds for them.
            migrationBuilder.AddColumn<bool>(
                name: "developer",
                table: "Accounts",
                type: "tinyint(1)",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses Up table by table, and dropping the developer column discards its
            // values.
            migrationBuilder.DropTable(
                name: "Avatars");

            migrationBuilder.DropTable(
                name: "PlayerSettings");

            migrationBuilder.DropColumn(
                name: "developer",
                table: "Accounts");
        }
    }
}
