/*
 * Contract for per-page permission checks: ten named CanXxx flags over a bit mask, CanDo for any
 * 1-based bit, conversion between positions and masks, the user's menu list, cache resets and
 * license status. The page whose mask is read comes from the controller and action given through
 * SetMainAction or the implementing constructor.
 */
using System;
using System.Collections.Generic;

namespace MelsaZo
{
    public interface IOperationPermission
    {
        bool CanRead { get; }
        bool CanAdd { get; }
        bool CanEdit { get; }
        bool CanDelete { get; }
        bool CanObsolete { get; }
        bool CanConfirm { get; }
        bool CanCancelConfirm { get; }
        bool CanSendApproval { get; }
        bool CanPrint { get; }
        bool CanExport { get; }
        int Permission { get; }
        bool CanDo(int bitPos);

        void SetMainAction(string actionName);
        void SetMainAction(string actionName, string controllerName);
      
        /// <summary>
        /// 将权限数值解析到整数
        /// </summary>
        /// <param name="positions">1开始</param>
        int Parse(int[] positions);
        /// <summary>
        /// 得到具有权限的值列表
        /// </summary>
        int[] GetPositions();
        IEnumerable<MenuView> GetUserMenus(string pageCode);
        string GetPageCode();
        void ResetCache();
        void ResetCache(IEnumerable<string> userIds);
        void ResetCache(string[] userIds);
        void ResetCache(string userId);
        bool LicenseIsValid();
        bool LicenseExpireSoon();
        DateTimeOffset GetLicenseExpireTime();
    }
}
