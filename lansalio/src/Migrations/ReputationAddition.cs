/*
 * Creates the Reputations table behind the reputation entity, and Down drops it. Every column is
 * non-null. Id is an auto-increment bigint key, and accountId is a bigint with no foreign key. The
 * Noteriety score, the cheer counters, the subscriber counts and SelectedCheer are all int. The
 * table uses the utf8mb4 character set, like every table these migrations create.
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
    [Migration("20260326234138_ReputationAddition")]
    public class ReputationAddition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // MySQL int is signed 32-bit, so each counter column has the same range as the C# int
            // property it maps to, up to 2147483647.
            migrationBuilder.CreateTable(
                name: "Reputations",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                    accountId = table.Column<long>(type: "bigint", nullable: false),
                    Noteriety = table.Column<int>(type: "int", nullable: false),
                    CheerGeneral = table.Column<int>(type: "int", nullable: false),
                    CheerHelpful = table.Column<int>(type: "int", nullable: false),
                    CheerGreatHost = table.Column<int>(type: "int", nullable: false),
                    CheerSportsman = table.Column<int>(type: "int", nullable: false),
                    CheerCreative = table.Column<int>(type: "int", nullable: false),
                    CheerCredit = table.Column<int>(type: "int", nullable: false),
                    SubscriberCount = table.Column<int>(type: "int", nullable: false),
                    SubscribedCount = table.Column<int>(type: "int", nullable: false),
                    SelectedCheer = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Reputations", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes the table and every reputation row with it.
            migrationBuilder.DropTable(
                name: "Reputations");
        }
    }
}
