/*
 * Loads a user's menu permissions from the database and caches them per user and system. The
 * constructors split a page code or take action and controller, read the system id from the
 * current license and keep the principal. UserPermissions calls GetMenus only for an authenticated
 * user and otherwise returns null, so the inherited checks yield 0. GetMenus runs the Fun_GetMenus
 * table function once per key and serves later calls from MemoryCache.Default until a ResetCache
 * overload removes the entry.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MelsaZo.Extensions;

namespace MelsaZo.Menu.EF
{
    public partial class OperationPermission : AbstractOPermission
    {
        private string _systemCatalogId;
        public string SystemCatalogId
        {
            // Never null: a missing license system id is exposed as an empty string.
            get => _systemCatalogId ?? "";
        }
        public string CurrentLanguage
        {
            get
            {
                if (User != null && User.Identity.IsAuthenticated)
                {
                    return User.UserLanguage();
                }
                else
                {
                    return "zh-CN";
                }
            }
        }

        public override List<MenuPermission> UserPermissions
        {
            // Evaluated on each access. After the first load for a user, the list comes from the
            // cache.
            get => User != null && User.Identity.IsAuthenticated ? GetMenus(SystemCatalogId, User.Identity.GetUserId()) : null;
        }

        public List<MenuPermission> GetMenus(string systemId, string userId)
        {
            // For example, user "u1" and system "s1" give the key MenuPermission-u1-s1, which
            // matches the prefix the base ResetCache overloads use.
            string key = $"MenuPermission-{userId}-{systemId}";
            // The entry is stored without an expiry policy, so it stays until it is removed or the
            // cache evicts it.
            if (Cache[key] == null)
            {
                using (var context = new EF.MenuContext())
                {
                    // The values go in as SqlParameter objects, and ToList materialises the rows
                    // before the context is disposed.
                    Cache[key] = context.Database.SqlQuery<MenuPermission>("select * from Fun_GetMenus(@systemId, @userId)", new System.Data.SqlClient.SqlParameter("@systemId", systemId), new System.Data.SqlClient.SqlParameter("@userId", userId)).ToList();
                }
            }
            return (List<MenuPermission>)Cache[key];
        }

        public OperationPermission(string pageCode, System.Security.Principal.IPrincipal user)
        {
            var code = "";
            var controller = "";
            if (!string.IsNullOrWhiteSpace(pageCode))
            {
                // Only the first two dot-separated parts are used: "Order.Edit.X" gives controller
                // "Order" and action "Edit". With no dot, the whole code becomes the controller.
                string[] codes = pageCode.Split('.');
                if (codes.Count() < 2)
                {
                    controller = pageCode;
                }
                else
                {
                    controller = codes[0];
                    code = codes[1];
                }
            }
            // LicenseManage is already set here because the base constructor runs first.
            this._systemCatalogId = LicenseManage?.CurrentLicense?.SystemId;
            this.ActionName = code;
            this.ControllerName = controller;
            this.User = user;
        }

        public OperationPermission(string action, string controller, System.Security.Principal.IPrincipal user)
        {
            this._systemCatalogId = LicenseManage?.CurrentLicense?.SystemId;
            this.ActionName = action;
            this.ControllerName = controller;
            this.User = user;
        }

        /// <summary>
        /// Empty controller and action with no user, so UserPermissions is null and every check is
        /// false.
        /// </summary>
        public static OperationPermission NoPermission()
        {
            return new OperationPermission("", "", null);
        }
    }

}
