/*
 * Removes the accountId column from the Accounts table and records the model as it stands after
 * that change. Up drops the column, Down adds it back as a non-nullable bigint, and
 * BuildTargetModel describes the entity shapes the tooling compares against when the next
 * migration is generated. Up and Down are invoked by the migrations runner rather than called
 * directly.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using lansalio.Data;

#nullable disable

namespace lansalio.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to AppDbContext, and the Migration id places it
    /// in the sequence, since migrations are applied in ascending id order.
    /// </summary>
    [DbContext(typeof(AppDbContext))]
    [Migration("20260326165257_accountsIdFix")]
    public class accountsIdFix : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes the values stored in it, and nothing here copies them
            // elsewhere first, so Down cannot bring them back.
            migrationBuilder.DropColumn(
                name: "accountId",
                table: "Accounts");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The recreated column is non-nullable, so existing rows need a value; every row gets
            // 0, not the value it held before Up ran.
            migrationBuilder.AddColumn<long>(
                name: "accountId",
                table: "Accounts",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);
        }

        /// <summary>
        /// This target model only describes the schema and has no effect on the database when the
        /// migration runs.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.0")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            modelBuilder.Entity("lansalio.Data.PlatformData", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bigint")
                    .HasAnnotation("Relational:JsonPropertyName", "Id");

                // PlatformData keeps its own accountId column, but the model declares no foreign
                // key or relationship to Accounts, so the database does not check that it matches
                // an account's Id.
                b.Property<long>("accountId")
                    .HasColumnType("bigint")
                    .HasAnnotation("Relational:JsonPropertyName", "accountId");

                b.Property<DateTime>("lastLoginTime")
                    .HasColumnType("datetime(6)")
                    .HasAnnotation("Relational:JsonPropertyName", "lastLoginTime");

                b.Property<int>("platform")
                    .HasColumnType("int")
                    .HasAnnotation("Relational:JsonPropertyName", "platform");

                b.Property<string>("platformId")
                    .IsRequired()
                    .HasColumnType("longtext")
                    .HasAnnotation("Relational:JsonPropertyName", "platformId");

                b.HasKey("Id");
                b.ToTable("PlatformDatas");
            });

            modelBuilder.Entity("lansalio.Data.account", b =>
            {
                // The key column is still named Id, but its JSON property name annotation is
                // accountId, the same name the dropped column carried.
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("bigint")
                    .HasAnnotation("Relational:JsonPropertyName", "accountId");

                b.Property<string>("bannerImage")
                    .IsRequired()
                    .HasColumnType("longtext")
                    .HasAnnotation("Relational:JsonPropertyName", "bannerImage");

                b.Property<DateTime>("createdAt")
                    .HasColumnType("datetime(6)")
                    .HasAnnotation("Relational:JsonPropertyName", "createdAt");

                b.Property<string>("displayName")
                    .IsRequired()
                    .HasColumnType("longtext")
                    .HasAnnotation("Relational:JsonPropertyName", "displayName");

                b.Property<bool>("isJunior")
                    .HasColumnType("tinyint(1)")
                    .HasAnnotation("Relational:JsonPropertyName", "isJunior");

                b.Property<int>("platforms")
                    .HasColumnType("int")
                    .HasAnnotation("Relational:JsonPropertyName", "platforms");

                b.Property<string>("profileImage")
                    .IsRequired()
                    .HasColumnType("longtext")
                    .HasAnnotation("Relational:JsonPropertyName", "profileImage");

                b.Property<string>("username")
                    .IsRequired()
                    .HasColumnType("longtext")
                    .HasAnnotation("Relational:JsonPropertyName", "username");

                b.HasKey("Id");
                b.ToTable("Accounts");
            });
        }
    }
}
