/*
 * An Entity Framework 6 context base that puts every mapped entity type in one default schema and
 * names its table the prefix followed by the class name.
 */
using System.Data.Entity;
using MelsaZo.License;

namespace MelsaZo.Menu.EF
{
    /// <summary>
    /// 带默认架构和表名前缀的数据上下文
    /// </summary>
    public abstract class BaseContext : DbContext
    {
        private readonly string schema;
        private readonly string tablePrefix;

        public BaseContext(string nameOrConnectionString, string schema, string tablePrefix)
            : base(nameOrConnectionString)
        {
            this.schema = schema;
            this.tablePrefix = tablePrefix;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.HasDefaultSchema(schema);
            // Example: prefix "P_" and class LicenseConfig give table P_LicenseConfig.
            modelBuilder.Types().Configure(c => c.ToTable(tablePrefix + c.ClrType.Name));
        }

        public DbSet<LicenseConfig> LicenseConfigs { get; set; }
    }
}
