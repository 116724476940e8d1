/*
 * Loads the installed license from the first license record through Entity Framework and keeps it
 * in the process-wide default memory cache. The stop date and the grace-period flag are derived
 * from its deserialized authorization, and validity is always refused.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using MelsaZo.Models;
using Newtonsoft.Json;

namespace MelsaZo.License
{
    /// <summary>
    /// 从数据库SYSTEM_LICENSE表读取许可
    /// </summary>
    public class DBLicenseManage : ILicenseManage<SystemLicense>
    {
        public SystemLicense CurrentLicense
        {
            get
            {
                var cache = MemoryCache.Default;
                if (cache["CurrentLicense"] == null)
                {
                    using (var context = new Menu.EF.MenuContext())
                    {
                        var config = context.LicenseConfigs.FirstOrDefault();
                        // With no record nothing is cached, so each read queries the database
                        // again and returns null.
                        if (config == null) return null;
                        cache["CurrentLicense"] = new SystemLicense
                        {
                            SystemId = config.SystemId,
                            Authorization = JsonConvert.DeserializeObject<Authorization>(config.Authorization)
                        };
                    }
                }
                return (SystemLicense)cache["CurrentLicense"];
            }
        }

        /// <summary>
        /// 许可只有在其授权由厂家为本机CPU和硬盘颁发时才有效。
        /// 厂家的校验不属于本项目，也不可另写，因此总是拒绝(返回false)。
        /// </summary>
        public bool LicenseValid()
        {
            return false;
        }

        public DateTimeOffset GetStopDate()
        {
            var auth = CurrentLicense?.Authorization;
            if (auth == null) return DateTimeOffset.MinValue;
            // Example: ExpireTime yesterday with 30 buffer days gives a stop date 29 days from
            // today.
            return new DateTimeOffset(auth.ExpireTime.AddDays(auth.BufferDays));
        }

        public bool LicenseExpireSoon()
        {
            var auth = CurrentLicense?.Authorization;
            // True only after ExpireTime has passed and before the stop date. With no license it
            // is false.
            return auth != null && DateTime.Now > auth.ExpireTime && DateTimeOffset.Now < GetStopDate();
        }
    }
}
