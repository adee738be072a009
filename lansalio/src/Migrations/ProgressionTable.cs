/*
 * Entity Framework Core migration that creates a MySQL table of experience and level values keyed
 * by player id, and removes it on rollback; Down must keep undoing exactly what Up creates.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace lansalio.Migrations
{
    /// <inheritdoc />
    public partial class ProgressionTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is generated by MySQL as an identity column, and this migration adds no foreign
            // key or unique index on PlayerId, so the schema allows several rows per player.
            migrationBuilder.CreateTable(
                name: "Progressions",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("MySql:ValueGenerationStrategy", Microsoft.EntityFrameworkCore.Metadata.MySqlValueGenerationStrategy.IdentityColumn),
                    PlayerId = table.Column<long>(type: "bigint", nullable: false),
                    XP = table.Column<int>(type: "int", nullable: false),
                    Level = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key covers Id only.
                    table.PrimaryKey("PK_Progressions", x => x.Id);
                })
                .Annotation("MySql:CharSet", "utf8mb4");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes the table with every stored row.
            migrationBuilder.DropTable(
                name: "Progressions");
        }
    }
}
