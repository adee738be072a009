using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using lansalio.Data;

#nullable disable

namespace lansalio.Migrations
{
    /// <summary>
    /// Brings Accounts to the account class: the old profile columns out, the account_* ones in.
    /// </summary>
    [DbContext(typeof(AppDbContext))]
    [Migration("20260327010000_accountFields")]
    public class accountFields : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up drops the old profile columns first. Their data is lost, and Down brings the
            // columns back empty.
            migrationBuilder.DropColumn(
                name: "username",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "displayName",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "profileImage",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "bannerImage",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "isJunior",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "platforms",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "createdAt",
                table: "Accounts");

            // developer is added by AvatarDB, whose migration id sorts earlier, so that migration
            // has always run before this drop.
            migrationBuilder.DropColumn(
                name: "developer",
                table: "Accounts");

            // Existing rows get 0. /v2/accounts/platform finds accounts by this value, and an
            // identity Id does not start at 0, so old rows are never matched there and a new
            // account is made instead.
            migrationBuilder.AddColumn<long>(
                name: "account_platform_id",
                table: "Accounts",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "account_nickname",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            // Integer fields default to 0 on existing rows. New accounts made in
            // /v2/accounts/platform also set them to 0.
            migrationBuilder.AddColumn<int>(
                name: "account_env",
                table: "Accounts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "account_agree_privacy",
                table: "Accounts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "account_id_card",
                table: "Accounts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "account_mobile",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            migrationBuilder.AddColumn<int>(
                name: "account_cpf",
                table: "Accounts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<string>(
                name: "account_email",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            migrationBuilder.AddColumn<string>(
                name: "account_pwd",
                table: "Accounts",
                type: "longtext",
                nullable: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the account_* columns first and then re-adds the old ones, so everything
            // stored in the new columns is lost.
            migrationBuilder.DropColumn(
                name: "account_platform_id",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_nickname",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_env",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_agree_privacy",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_id_card",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_mobile",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_cpf",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_email",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "account_pwd",
                table: "Accounts");

            // The old string columns come back with no default given.
            migrationBuilder.AddColumn<string>(
                name: "username",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            migrationBuilder.AddColumn<string>(
                name: "displayName",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            migrationBuilder.AddColumn<string>(
                name: "profileImage",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            migrationBuilder.AddColumn<string>(
                name: "bannerImage",
                table: "Accounts",
                type: "longtext",
                nullable: false);

            migrationBuilder.AddColumn<bool>(
                name: "isJunior",
                table: "Accounts",
                type: "tinyint(1)",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "platforms",
                table: "Accounts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<DateTime>(
                name: "createdAt",
                table: "Accounts",
                type: "datetime(6)",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // developer is restored here because Up dropped it. AvatarDB's Down drops it again
            // when rolling back further.
            migrationBuilder.AddColumn<bool>(
                name: "developer",
                table: "Accounts",
                type: "tinyint(1)",
                nullable: false,
                defaultValue: false);
        }
    }
}
