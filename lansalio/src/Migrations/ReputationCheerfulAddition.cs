/*
 * Adds a non-nullable boolean column IsCheerful to the Reputations table, and the Down method
 * removes it again. The two attributes tie the migration to AppDbContext and give it the
 * identifier Entity Framework Core uses to order it among the other migrations and to record that
 * it has been applied. BuildTargetModel describes the whole model as it stands once Up has run:
 * six entities with their columns, key and table names. The tooling compares this snapshot with
 * the current entity classes to work out what the next migration must change, so it should keep
 * matching what Up produces.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using lansalio.Data;

#nullable disable

namespace lansalio.Migrations
{
    /// <summary>
    /// The DbContext attribute decides which context's migration set this class joins. Migrations
    /// run in ascending order of the Migration identifier, so this migration always runs after any
    /// migration whose identifier sorts lower.
    /// </summary>
    [DbContext(typeof(AppDbContext))]
    [Migration("20260326234817_ReputationCheerfulAddition")]
    public class ReputationCheerfulAddition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so the database needs a value for rows that already exist.
            // defaultValue false fills every existing reputation row with false. Without it,
            // adding the column to a non-empty table would fail. tinyint(1) is the MySQL column
            // type the provider maps a bool to.
            migrationBuilder.AddColumn<bool>(
                name: "IsCheerful",
                table: "Reputations",
                type: "tinyint(1)",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored IsCheerful value. Running Up again
            // afterwards does not bring those values back: every row gets false.
            migrationBuilder.DropColumn(
                name: "IsCheerful",
                table: "Reputations");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // MaxIdentifierLength 64 matches MySQL's limit on identifier length. The provider
            // shortens any longer generated key or index names to fit it.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.0")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);

            // accountId is a plain bigint. The snapshot declares no relationship or foreign key
            // for it, so the database does not check that it points at an existing account.
            modelBuilder.Entity("lansalio.Data.PlatformData", b =>
                {
                    // ValueGeneratedOnAdd lets the database assign Id on insert. A new entity
                    // should leave Id at 0 so it is not sent as an explicit value.
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "Id");

                    b.Property<long>("accountId")
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "accountId");

                    b.Property<DateTime>("lastLoginTime")
                        .HasColumnType("datetime(6)")
                        .HasAnnotation("Relational:JsonPropertyName", "lastLoginTime");

                    b.Property<int>("platform")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "platform");

                    // IsRequired makes the column NOT NULL, so saving a PlatformData whose
                    // platformId is null fails in the database.
                    b.Property<string>("platformId")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "platformId");

                    b.HasKey("Id");

                    b.ToTable("PlatformDatas");
                });

            // The account's own key is serialized under the JSON name accountId. This is the same
            // name the other entities use for their account reference column.
            modelBuilder.Entity("lansalio.Data.account", b =>
                {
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

                    b.Property<bool>("developer")
                        .HasColumnType("tinyint(1)")
                        .HasAnnotation("Relational:JsonPropertyName", "developer");

                    b.Property<string>("displayName")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "displayName");

                    b.Property<bool>("isJunior")
                        .HasColumnType("tinyint(1)")
                        .HasAnnotation("Relational:JsonPropertyName", "isJunior");

                    // platforms is stored as a single int, unlike PlatformData, which keeps one
                    // row per platform entry.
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

            // The snapshot declares no foreign key here, so an account can have zero, one or
            // several avatar rows.
            modelBuilder.Entity("lansalio.Data.avatar", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "Id");

                    b.Property<string>("FaceFeatures")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "FaceFeatures");

                    b.Property<string>("HairColor")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "HairColor");

                    b.Property<string>("OutfitSelections")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "OutfitSelections");

                    // The CLR property is SkinColour, but its JSON name is SkinColor. The column
                    // name follows the property, so the table column is SkinColour.
                    b.Property<string>("SkinColour")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "SkinColor");

                    b.Property<long>("accountId")
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "accountId");

                    b.HasKey("Id");

                    b.ToTable("Avatars");
                });

            // Settings are stored as free-form Key and Value strings per accountId. No unique
            // index is declared, so the database does not stop the same Key from appearing twice
            // for one account.
            modelBuilder.Entity("lansalio.Data.playersetting", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "Id");

                    b.Property<string>("Key")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "Key");

                    b.Property<string>("Value")
                        .IsRequired()
                        .HasColumnType("longtext")
                        .HasAnnotation("Relational:JsonPropertyName", "Value");

                    b.Property<long>("accountId")
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "accountId");

                    b.HasKey("Id");

                    b.ToTable("PlayerSettings");
                });

            // This entity has no JsonPropertyName annotations, unlike the others. Its table name
            // is the lowercase refreshtables.
            modelBuilder.Entity("lansalio.Data.refreshtable", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    b.Property<long>("AccountId")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("ExpiryTime")
                        .HasColumnType("datetime(6)");

                    // The token is stored as longtext. No index is declared on it, so a lookup by
                    // token value scans the table.
                    b.Property<string>("RefreshToken")
                        .IsRequired()
                        .HasColumnType("longtext");

                    b.HasKey("Id");

                    b.ToTable("refreshtables");
                });

            // This entity must list IsCheerful, matching Up. If it were left out, the next
            // migration the tooling builds would try to add the column a second time.
            modelBuilder.Entity("lansalio.Data.reputation", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "Id");

                    // The Cheer counters and Noteriety are plain int columns. No default or range
                    // is declared, so new rows get whatever the entity holds, which is 0 for an
                    // unset int.
                    b.Property<int>("CheerCreative")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "CheerCreative");

                    b.Property<int>("CheerCredit")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "CheerCredit");

                    b.Property<int>("CheerGeneral")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "CheerGeneral");

                    b.Property<int>("CheerGreatHost")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "CheerGreatHost");

                    b.Property<int>("CheerHelpful")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "CheerHelpful");

                    b.Property<int>("CheerSportsman")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "CheerSportsman");

                    // No default value is recorded here. The false that existing rows receive
                    // comes only from the AddColumn call in Up. Rows inserted through EF Core take
                    // the entity's bool value, which is false unless it is set.
                    b.Property<bool>("IsCheerful")
                        .HasColumnType("tinyint(1)")
                        .HasAnnotation("Relational:JsonPropertyName", "IsCheerful");

                    b.Property<int>("Noteriety")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "Noteriety");

                    b.Property<int>("SelectedCheer")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "SelectedCheer");

                    b.Property<int>("SubscribedCount")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "SubscribedCount");

                    b.Property<int>("SubscriberCount")
                        .HasColumnType("int")
                        .HasAnnotation("Relational:JsonPropertyName", "SubscriberCount");

                    // accountId links a reputation to an account only by value. No uniqueness is
                    // declared, so one account could end up with several reputation rows.
                    b.Property<long>("accountId")
                        .HasColumnType("bigint")
                        .HasAnnotation("Relational:JsonPropertyName", "accountId");

                    // Id is the only key. accountId is not part of it, so a lookup by account
                    // cannot use the primary key.
                    b.HasKey("Id");

                    b.ToTable("Reputations");
                });
#pragma warning restore 612, 618
        }
    }
}
