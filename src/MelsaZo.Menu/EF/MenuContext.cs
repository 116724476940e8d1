/*
 * Entity Framework 6 context over the "DefaultContext" connection for menu, permission, permission
 * type, menu view and multi-language tables.
 */
using System.Data.Entity;
using MelsaZo.License;

namespace MelsaZo.Menu.EF
{
    public class MenuContext : BaseContext
    {
        static MenuContext()
        {
            // A null initializer stops Entity Framework from creating or migrating the database,
            // so the tables must already exist.
            Database.SetInitializer<MenuContext>(null);
        }

        public MenuContext()
            : base("DefaultContext", "dbo", "SYSTEM_")
        {

        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // These run after the base configuration and give three types explicit table names.
            modelBuilder.Types<LicenseConfig>().Configure(c => c.ToTable("SYSTEM_LICENSE"));
            modelBuilder.Types<Models.SystemCatalog>().Configure(c => c.ToTable("SYSTEM_CATALOG"));
            modelBuilder.Types<Models.Parameter>().Configure(c => c.ToTable("SYSTEM_PARAMETER"));
        }
        public DbSet<LeftMenu> LeftMenus { get; set; }
        public DbSet<UserOpPermission> UserOpPermissions { get; set; }
        public DbSet<PermissionType> PermissionTypes { get; set; }
        public DbSet<LeftMenuView> LeftMenuViews { get; set; }
        public DbSet<Models.MultiLanguage> MultiLanguages { get; set; }
    }
}
