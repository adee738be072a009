/*
 * Creates the PlatformDatas table, which links a platform user id to a row, and Down drops it
 * again. Id is an auto-increment bigint primary key. platformId is stored as longtext with no
 * index or uniqueness. lastLoginTime is datetime(6), which keeps microsecond precision.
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
    [Migration("20260325170745_InitialCreate")]
    public class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column names and nullability mirror the PlatformData properties one for one.
            migrationBuilder.CreateTable(
                name: "PlatformDatas",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    platform = table.Column<int>(type: "int", nullable: false),
                    platformId = table.Column<string>(type: "longtext", nullable: false),
                    accountId = table.Column<long>(type: "bigint", nullable: false),
                    lastLoginTime = table.Column<DateTime>(type: "datetime(6)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PlatformDatas", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every stored platform row along with it.
            migrationBuilder.DropTable(
                name: "PlatformDatas");
        }
    }
}
