/*
 * Gives the tests their database. On first use it starts the SQL Server stub on a free port with
 * the schema script and makes Entity Framework connect there by default. Seed then rewrites the
 * fixture rows and clears the permission caches, and User builds a principal carrying only a user
 * id. Parallel test runs are disabled because every test shares this one database.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Security.Claims;
using MelsaZo.License;
using MelsaZo.Menu.EF;
using MelsaZo.Stubs;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelsaZo.Menu.Tests
{
    /// <summary>
    /// Starts SQL Server's stand-in with the schema script, points DefaultContext at it and lays the data.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Runs once, before the first use of User or Seed. Any context is created only after that,
        /// so the configuration below is set before Entity Framework connects.
        /// </summary>
        static TestDatabase()
        {
            // Port 0 lets the stub pick a free port. The schema script is read from the test
            // output folder.
            var port = SqlServerStub.Start(0, Path.Combine(AppContext.BaseDirectory, "MelsaZo.Menu.sql"));
            DbConfiguration.SetConfiguration(new Configuration($"Data Source=127.0.0.1,{port};User ID=sa;Password=sa;Encrypt=False"));
        }

        private class Configuration : DbConfiguration
        {
            public Configuration(string connectionString)
            {
                // Contexts created by name get their connections from this base connection string.
                SetDefaultConnectionFactory(new SqlConnectionFactory(connectionString));
            }
        }

        public static ClaimsPrincipal User(string userId)
        {
            return new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, userId) }, "test"));
        }

        /// <summary>
        /// Menus M1 (Order) and M2 (Report) of the licensed SYS1, M3 (Stock) of SYS2; alice's and bob's rows;
        /// carol has bit i alone on page P.i and bit 11 on page P. Empties the caches.
        /// </summary>
        public static void Seed(DateTime expireTime)
        {
            using (var context = new MenuContext())
            {
                // Clears all three tables, so each seed starts from the same rows whatever earlier
                // tests wrote.
                context.Database.ExecuteSqlCommand("DELETE FROM [dbo].[SYSTEM_UserOpPermission]; DELETE FROM [dbo].[SYSTEM_LeftMenu]; DELETE FROM [dbo].[SYSTEM_LICENSE];");
                context.LeftMenus.Add(Menu("M1", "SYS1", "Order", 2));
                context.LeftMenus.Add(Menu("M2", "SYS1", "Report", 1));
                context.LeftMenus.Add(Menu("M3", "SYS2", "Stock", 1));
                Permit(context, "alice", "Order.Index", 15, "M1");
                Permit(context, "alice", "Report.Index", 1, "M2");
                Permit(context, "alice", "Stock.Index", 1, "M3");
                Permit(context, "bob", "Order.Index", 1, "M1");
                // P.1 gets 1, and so on up to P.10, which gets 512. P gets 1024.
                for (int i = 1; i <= 10; i++) Permit(context, "carol", "P." + i, 1 << (i - 1), "M1");
                Permit(context, "carol", "P", 1 << 10, "M1");
                // With 30 buffer days the stop date is expireTime plus 30 days.
                var authorization = new Authorization { CpuId = "CPU", HardDiskId = "DISK", ExpireTime = expireTime, BufferDays = 30 };
                context.LicenseConfigs.Add(new LicenseConfig { ID = "L1", SystemId = "SYS1", Authorization = JsonConvert.SerializeObject(authorization) });
                context.SaveChanges();
            }
            // Clears the caches so the next reads see the rows just written.
            OperationPermission.NoPermission().ResetCache();
        }

        private static LeftMenu Menu(string id, string system, string code, int pageIndex)
        {
            // Every fixture menu is displayed and is a leaf, and its name and path come from its
            // code.
            return new LeftMenu { ID = id, SystemCatalogId = system, Code = code, Name = code, Path = "/" + code, PageIndex = pageIndex, IsDisplay = true, IsLeaf = true, CreateUser = "admin" };
        }

        private static void Permit(MenuContext context, string userId, string pageCode, int permission, string menuId)
        {
            context.UserOpPermissions.Add(new UserOpPermission
            {
                ID = userId + pageCode, SystemCatalogId = "SYS1", PageCode = pageCode, UserId = userId,
                Permission = permission, LeftMenuId = menuId, CreateTime = DateTime.Now, CreateUser = "admin"
            });
        }
    }
}
