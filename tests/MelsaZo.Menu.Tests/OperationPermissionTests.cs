/*
 * Exercises OperationPermission against the seeded database. The checks cover: each permission
 * bit, the equivalent page-code forms, bit positions, menus limited by license and user, cache
 * resets, and the license dates. A fresh seed runs before every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using MelsaZo.Menu.EF;
using Xunit;
using static MelsaZo.Menu.Tests.TestDatabase;

namespace MelsaZo.Menu.Tests
{
    public class OperationPermissionTests
    {
        public OperationPermissionTests()
        {
            // xUnit makes a new instance for each test, so every test starts from the seeded rows.
            // The license expired yesterday, so it is in its buffer period, and the caches are
            // empty.
            Seed(DateTime.Today.AddDays(-1));
        }

        [Fact]
        public void EachCanXReadsItsOwnBitOfThePage()
        {
            var permission = new OperationPermission("P.1", User("carol"));
            // Carol holds only bit i-1 on page P.i. For i = 3 the value is 4, so only CanEdit is
            // true and the positions are {3}.
            for (int i = 1; i <= 10; i++)
            {
                permission.SetMainAction(i.ToString());
                var can = new[] { permission.CanRead, permission.CanAdd, permission.CanEdit, permission.CanDelete, permission.CanObsolete,
                    permission.CanConfirm, permission.CanCancelConfirm, permission.CanSendApproval, permission.CanPrint, permission.CanExport };
                Assert.Equal(Enumerable.Range(1, 10).Select(j => j == i), can);
                Assert.Equal(new[] { i }, permission.GetPositions());
            }
            Assert.Equal(0, OperationPermission.NoPermission().Permission);
            // An identity without a NameIdentifier claim has no user, and the test expects no read
            // right.
            Assert.False(new OperationPermission("Order.Index", new ClaimsPrincipal(new ClaimsIdentity())).CanRead);
        }

        [Fact]
        public void PageCodeFormsGiveTheSameLookup()
        {
            // "P.3" and action "3" with controller "P" name the same page. An empty action leaves
            // the controller alone, so page P gives bit 11.
            Assert.Equal(1 << 2, new OperationPermission("P.3", User("carol")).Permission);
            Assert.Equal(1 << 2, new OperationPermission("3", "P", User("carol")).Permission);
            Assert.Equal(1 << 10, new OperationPermission("P", User("carol")).Permission);
            Assert.Equal(1 << 10, new OperationPermission("", "P", User("carol")).Permission);
            var permission = new OperationPermission("Order.Index", User("alice"));
            // Switching to controller Report changes the page to Report.Index, where alice holds
            // 1.
            permission.SetMainAction("Index", "Report");
            Assert.Equal("Report.Index", permission.GetPageCode());
            Assert.Equal(1, permission.Permission);
        }

        [Fact]
        public void ParseSetsPositionsOneToThirtyOne()
        {
            var permission = OperationPermission.NoPermission();
            // Positions 1, 3 and 31 set bits 0, 2 and 30. Positions 0 and 32 must throw exactly
            // System.Exception, because Assert.Throws matches the exact type.
            Assert.Equal(1 | 4 | 1 << 30, permission.Parse(new[] { 1, 3, 31 }));
            Assert.Throws<Exception>(() => permission.Parse(new[] { 0 }));
            Assert.Throws<Exception>(() => permission.Parse(new[] { 32 }));
        }

        [Fact]
        public void UserMenusAreTheLicensedSystemsByPageIndex()
        {
            // Alice has rows on all three menus, but only SYS1 is licensed, so Stock is left out.
            // Report (PageIndex 1) comes before Order (PageIndex 2).
            var menus = new OperationPermission("Order.Index", User("alice")).GetUserMenus("Order.Index").ToList();
            Assert.Equal(new[] { "Report.Index", "Order.Index" }, menus.Select(m => m.Code));
            Assert.Equal(new[] { false, true }, menus.Select(m => m.IsActive));
            var model = new MenuViewModel(menus[1]);
            Assert.Equal(("M1", "Order", 15, true), (model.Id, model.Name, model.Permission, model.IsActive));
        }

        [Fact]
        public void FunGetMenusKeepsToTheSystemAndTheUser()
        {
            var permission = OperationPermission.NoPermission();
            // Alice on SYS2 gets Stock. Bob on SYS1 gets only Order, the one page he has a row
            // for.
            Assert.Equal(new[] { "Stock.Index" }, permission.GetMenus("SYS2", "alice").Select(m => m.Code));
            Assert.Equal(new[] { "Order.Index" }, permission.GetMenus("SYS1", "bob").Select(m => m.Code));
        }

        [Fact]
        public void ResetCacheMakesTheNextReadComeFromTheDatabase()
        {
            // These first reads fill the caches. The database changes below must stay unseen until
            // ResetCache.
            Assert.Equal(15, new OperationPermission("Order.Index", User("alice")).Permission);
            Assert.Equal(1, new OperationPermission("Order.Index", User("bob")).Permission);
            using (var context = new MenuContext())
            {
                context.UserOpPermissions.Find("aliceOrder.Index").Permission = 3;
                context.UserOpPermissions.Find("bobOrder.Index").Permission = 3;
                context.LicenseConfigs.Find("L1").SystemId = "SYS2";
                context.SaveChanges();
            }
            var permission = new OperationPermission("Order.Index", User("alice"));
            Assert.Equal(15, permission.Permission);
            // Resetting only alice leaves bob's cached 1 and the cached license system SYS1 in
            // place. The full reset then picks up SYS2.
            permission.ResetCache(new List<string> { "alice" });
            Assert.Equal(3, permission.Permission);
            Assert.Equal(1, new OperationPermission("Order.Index", User("bob")).Permission);
            Assert.Equal("SYS1", new OperationPermission("Order.Index", User("bob")).SystemCatalogId);
            permission.ResetCache();
            Assert.Equal("SYS2", new OperationPermission("Order.Index", User("bob")).SystemCatalogId);
        }

        [Fact]
        public void LicenseIsRefusedAndStopsAfterItsBufferDays()
        {
            var permission = OperationPermission.NoPermission();
            Assert.False(permission.LicenseIsValid());
            // The seed expired yesterday, and 30 buffer days give a stop date 29 days from today,
            // so the license is in its grace period.
            Assert.Equal(new DateTimeOffset(DateTime.Today.AddDays(29)), permission.GetLicenseExpireTime());
            Assert.True(permission.LicenseExpireSoon());
            // Expiring tomorrow is not expired yet. Expiring 31 days ago stopped yesterday. In
            // both cases the license is not in its grace period.
            Seed(DateTime.Today.AddDays(1));
            Assert.False(OperationPermission.NoPermission().LicenseExpireSoon());
            Seed(DateTime.Today.AddDays(-31));
            Assert.False(OperationPermission.NoPermission().LicenseExpireSoon());
            using (var context = new MenuContext())
            {
                context.Database.ExecuteSqlCommand("DELETE FROM [dbo].[SYSTEM_LICENSE]");
            }
            // With the license row gone and the caches cleared, the tests expect an empty system
            // id and DateTimeOffset.MinValue.
            permission.ResetCache();
            permission = OperationPermission.NoPermission();
            Assert.Equal("", permission.SystemCatalogId);
            Assert.False(permission.LicenseIsValid());
            Assert.Equal(DateTimeOffset.MinValue, permission.GetLicenseExpireTime());
        }

        [Fact]
        public void MenuContextReadsEverySetFromTheSchemaScriptsTables()
        {
            using (var context = new MenuContext())
            {
                Assert.Equal(3, context.LeftMenus.Count());
                // 15 rows are alice's 3, bob's 1 and carol's 11.
                Assert.Equal(15, context.UserOpPermissions.Count());
                Assert.Equal("SYS1", context.LicenseConfigs.Single().SystemId);
                Assert.Empty(context.PermissionTypes.ToList());
                Assert.Empty(context.LeftMenuViews.ToList());
                Assert.Empty(context.MultiLanguages.ToList());
            }
        }
    }
}
