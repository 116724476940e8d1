/*
 * Answers per-page operation checks for a user by reading a 31-bit permission mask. Subclasses
 * supply UserPermissions. Permission picks the entry whose Code equals "Controller.Action", or
 * just the controller when the action is blank, and every CanXxx property tests one bit of that
 * mask through CanDo. Parse and GetPositions convert between bit positions and masks. GetUserMenus
 * turns the same list into the menu for the licensed system, and the ResetCache overloads clear
 * entries in the process-wide MemoryCache.Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Runtime.Caching;

namespace MelsaZo
{
    public abstract class AbstractOPermission : IOperationPermission
    {
        /// <summary>
        /// Holds the mask computed by the last Permission read; Permission recomputes on every
        /// access rather than reading this back.
        /// </summary>
        private int? permission;
        protected string ActionName;
        protected string ControllerName;
        protected IPrincipal User;
        /// <summary>
        /// MemoryCache.Default is shared by the whole process, so entries added or removed here are
        /// visible to every instance.
        /// </summary>
        protected readonly ObjectCache Cache;
        /// <summary>
        /// The current user's menus with their masks; null makes Permission return 0.
        /// </summary>
        public abstract List<MenuPermission> UserPermissions { get; }
        protected License.ILicenseManage<Models.SystemLicense> LicenseManage { get; set; }
        /// <summary>
        /// Every instance builds its own DBLicenseManage, while the cache is the shared default
        /// one.
        /// </summary>
        public AbstractOPermission()
        {
            LicenseManage = new License.DBLicenseManage();
            Cache = MemoryCache.Default;
        }
        /// <summary>
        /// Each CanXxx property tests a fixed bit position: read 1, add 2, edit 3, delete 4,
        /// obsolete 5, confirm 6, cancel confirm 7, send approval 8, print 9, export 10.
        /// </summary>
        public bool CanAdd
        {
            get { return CanDo(2); }
        }

        public bool CanCancelConfirm
        {
            get { return CanDo(7); }
        }

        public bool CanConfirm
        {
            get { return CanDo(6); }
        }

        public bool CanDelete
        {
            get { return CanDo(4); }
        }

        public bool CanEdit
        {
            get { return CanDo(3); }
        }

        public bool CanObsolete
        {
            get { return CanDo(5); }
        }

        public bool CanRead
        {
            get { return CanDo(1); }
        } 

        public bool CanSendApproval
        {
            get
            {
                return CanDo(8);
            }
        }

        public bool CanPrint
        {
            get { return CanDo(9); }
        }

        public bool CanExport
        {
            get { return CanDo(10); }
        }

        /// <summary>
        /// Positions are 1-based. Position 3 gives b = 1 &lt;&lt; 2 = 4, so with Permission 13
        /// (binary 1101) the test 4 &amp; 13 == 4 is true. Positions above 31 return false without
        /// reading Permission.
        /// </summary>
        public bool CanDo(int bitPos)
        {
            if (bitPos > 31) return false;

            int b = 1 << (bitPos - 1);
            // Permission is recomputed here, so each CanDo call searches UserPermissions again.
            return (b & Permission) == b;
        }

        /// <summary>
        /// Builds the lookup code from ControllerName and ActionName: "Order" and "Edit" give
        /// "Order.Edit", and a blank action leaves just "Order". No match, a null list or a code of
        /// "." yields 0.
        /// </summary>
        public virtual int Permission
        {
            get
            {
                if (UserPermissions == null) return 0;

                var code = ControllerName;
                if (!string.IsNullOrWhiteSpace(ActionName))
                {
                    code = $"{code}.{ActionName}";
                }
                if (code == ".")
                {
                    permission = 0;
                    return 0;
                }

                // The comparison is an exact, case-sensitive string match. If several entries
                // share the code, the first in list order supplies the mask.
                var mPermission = UserPermissions.Where(f => f.Code == code).Select(s => new
                {
                    s.Permission
                }).FirstOrDefault();

                if (mPermission != null)
                {
                    permission = mPermission.Permission;
                }
                else
                {
                    permission = 0;
                }

                return permission.Value;
            }
        }
        /// <summary>
        /// Sets both parts of the page code read by Permission and GetPageCode.
        /// </summary>
        public virtual void SetMainAction(string actionName, string controllerName)
        {
            ActionName = actionName;
            ControllerName = controllerName;
        }

        /// <summary>
        /// Changes only the action and keeps the current controller.
        /// </summary>
        public virtual void SetMainAction(string actionName)
        {
            ActionName = actionName;
        }

        /// <summary>
        /// ORs one bit per position, so [1, 3] gives 1 | 4 = 5. Null or empty input returns 0. Any
        /// position outside 1 to 31 throws, and bits already set are discarded.
        /// </summary>
        public virtual int Parse(int[] positions)
        {
            if (positions == null || positions.Count() == 0) return 0;
            var r = 0;
            foreach (int bitPos in positions)
            {
                if (bitPos >= 1 && bitPos <= 31)
                {
                    var b = 1 << (bitPos - 1);
                    r |= b;
                }
                else
                {
                    throw new System.Exception("位置必须在1到31之间");
                }
            }

            return r;
        }

        /// <summary>
        /// Inverse of Parse over the current Permission: a mask of 5 returns [1, 3], in ascending
        /// order.
        /// </summary>
        public virtual int[] GetPositions()
        {
            List<int> arr = new List<int>();

            for (int i = 1; i <= 31; i++)
            {
                if (CanDo(i))
                {
                    arr.Add(i);
                }
            }

            return arr.ToArray();
        }

        /// <summary>
        /// Copies every permission entry into a MenuView and flags the one whose Code equals
        /// pageCode as active. It keeps only entries of the licensed system and orders them by
        /// PageIndex. The query is deferred, so filtering and the license lookup run when the
        /// result is enumerated.
        /// </summary>
        public IEnumerable<MenuView> GetUserMenus(string pageCode)
        {
            var menus = UserPermissions;
            return menus.Select(s =>
                new MenuView()
                {
                    Id = s.Id,
                    Icon = s.Icon,
                    Code = s.Code,
                    ParentMenuId = s.ParentMenuId,
                    SystemCatalogId = s.SystemCatalogId,
                    Name = s.Name,
                    PageIndex = s.PageIndex,
                    Path = s.Path,
                    Permission = s.Permission,
                    IsLeaf = s.IsLeaf,
                    IsActive = s.Code == pageCode
                }).Where(f => f.SystemCatalogId == LicenseManage.CurrentLicense.SystemId).OrderBy(o => o.PageIndex).AsEnumerable();
        }

        /// <summary>
        /// Always joins with a dot, so a blank action gives "Order." rather than the "Order" key
        /// that Permission builds.
        /// </summary>
        public string GetPageCode()
        {
            return $"{ControllerName}.{ActionName}";
        }

        /// <summary>
        /// Removes every cache entry whose key starts with "MenuPermission-" plus the user id. This
        /// covers that user's lists for all systems as GetMenus keys them. Blank ids are skipped.
        /// </summary>
        public virtual void ResetCache(string[] userIds)
        {
            foreach (var uId in userIds)
            {
                if (string.IsNullOrWhiteSpace(uId)) continue;

                var cacheItems = Cache.Where(f => f.Key.StartsWith("MenuPermission-" + uId));

                if (cacheItems.Count() > 0)
                {
                    foreach (var item in cacheItems)
                    {
                        Cache.Remove(item.Key);
                    }
                }
            }
        }

        public virtual void ResetCache(string userId)
        {
            ResetCache(new string[] { userId });
        }

        public bool LicenseIsValid()
        {
            return LicenseManage.LicenseValid() && LicenseManage.CurrentLicense?.SystemId == LicenseManage.CurrentLicense?.SystemId;
        }

        public DateTimeOffset GetLicenseExpireTime()
        {
            return LicenseManage.GetStopDate();
        }

        public bool LicenseExpireSoon()
        {
            return LicenseManage.LicenseExpireSoon();
        }

        /// <summary>
        /// Clears the license and menu entries by name, then every key starting with
        /// "MenuPermission" for all users.
        /// </summary>
        public virtual void ResetCache()
        {
            Cache.Remove("CurrentLicense");
            Cache.Remove("LCompared");
            Cache.Remove("Menus");
            var cacheItems = Cache.Where(f => f.Key.StartsWith("MenuPermission"));

            if (cacheItems.Count() > 0)
            {
                foreach (var item in cacheItems)
                {
                    Cache.Remove(item.Key);
                }
            }
        }

        /// <summary>
        /// Materialises the sequence and delegates to the array overload.
        /// </summary>
        public virtual void ResetCache(IEnumerable<string> userIds)
        {
            ResetCache(userIds.ToArray());
        }
    }

}
