using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MelsaZo
{
    /// <summary>
    /// Menu entity. The Code values are matched against the page codes used for permission lookups,
    /// so they must stay unique within a system.
    /// </summary>
    public class LeftMenu
    {
        /// <summary>
        /// The ID is generated here, and CreateTime is set from local server time, not UTC.
        /// </summary>
        public LeftMenu()
        {
            // A GUID without hyphens, upper-cased: 32 hex characters, which fits MaxLength(40).
            ID = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            CreateTime = DateTime.Now;
        }

        [Key]
        [MaxLength(40)]
        public string ID { get; set; }
        /// <summary>
        /// 系统编号
        /// </summary>

        [Required]
        [Index]
        [MaxLength(40)]
        public string SystemCatalogId { get; set; }

        /// <summary>
        /// 代码
        /// </summary>

        [Required]
        [Index]
        [MaxLength(40)]
        public string Code { get; set; }

        /// <summary>
        /// 访问路径
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 移动端访问路径
        /// </summary>
        public string MobilePath { get; set; }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>

        [Index]
        public int PageIndex { get; set; }
        /// <summary>
        /// 前端是否显示，为false时不同时要检查是否可写
        /// </summary>

        [Required]
        public bool IsDisplay { get; set; }
        /// <summary>
        /// 菜单层级
        /// </summary>

        public int MenuLevel { get; set; }
        /// <summary>
        /// 上级菜单编号
        /// </summary>

        [Index]
        [MaxLength(40)]
        public string ParentMenuId { get; set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }
        /// <summary>
        /// 是否叶节点
        /// </summary>
        public bool IsLeaf { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>

        [Required]
        [Index]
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
