/*
 * Holds the model EF compares against when it adds the next migration; BuildModel here records the
 * product version annotation and MySQL's 64-character identifier limit.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using lansalio.Data;

#nullable disable

namespace lansalio.Migrations
{
    [DbContext(typeof(AppDbContext))]
    class AppDbContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {

            modelBuilder.HasAnnotation("ProductVersion", "8.0.20")
                .HasAnnotation("Relational:MaxIdentifierLength", 64);
        }
    }
}
