using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MelsaZo
{
    /// <summary>
    /// Names one operation bit of a page. Position is the 1-based bit index used by CanDo and
    /// Parse, so it must lie in 1..31. Unlike LeftMenu, no constructor fills ID or CreateTime, so
    /// callers must set both.
    /// </summary>
    public class PermissionType
    {
        /// <summary>
        ///  主键
        /// </summary>

        [Key]
        public string ID { get; set; }
        /// <summary>
        ///  系统编号
        /// </summary>

        [Required]
        public string SystemCatalogId { get; set; }
        /// <summary>
        /// 页面Code
        /// </summary>

        [Required]
        public string PageCode { get; set; }
        /// <summary>
        ///  操作代码
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        ///  操作值位置
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        ///  所关联的菜单
        /// </summary>

        [Required]
        public string LeftMenuId { get; set; }
        /// <summary>
        ///  所关联的菜单
        /// </summary>
        [JsonIgnore()]
        public virtual LeftMenu LeftMenu { get; set; }
        /// <summary>
        ///  创建时间
        /// </summary>

        [Required]
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>

        [Required]
        public string CreateUser { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdateUser { get; set; }
    }
}
