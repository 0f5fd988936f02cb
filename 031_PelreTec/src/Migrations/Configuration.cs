/*
 * Configures Entity Framework migrations for OfflineModeDbContext so that schema changes run only
 * through explicit migration classes, with no seed data.
 */
namespace PelreTec.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    
    internal sealed class Configuration : DbMigrationsConfiguration<OfflineModeDbContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(OfflineModeDbContext context)
        {
        }
    }
}
