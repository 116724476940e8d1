using System;

namespace MelsaZo.License
{
    /// <summary>
    /// 许可管理
    /// </summary>
    public interface ILicenseManage<T>
    {
        /// <summary>
        /// 当前许可，没有许可时为null
        /// </summary>
        T CurrentLicense { get; }
        /// <summary>
        /// Whether the license may be used; DBLicenseManage always answers false.
        /// </summary>
        bool LicenseValid();
        /// <summary>
        /// 停用日期：到期时间加缓冲天数
        /// </summary>
        DateTimeOffset GetStopDate();
        /// <summary>
        /// 已到期但仍在缓冲期内
        /// </summary>
        bool LicenseExpireSoon();
    }
}
