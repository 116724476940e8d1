using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MelsaZo
{
    //  用户责任组操作权限
    public class UserOpPermission
    {
        /// <summary>
        ///  主键
        /// </summary>

        [Key]
        [MaxLength(40)]
        public string ID { get; set; }
        /// <summary>
        ///  系统编号
        /// </summary>
        [Required]
        [MaxLength(40)]
        public string SystemCatalogId { get; set; }
        /// <summary>
        ///  菜单链接路径
        /// </summary>

        [Required]
        [Index]
        [MaxLength(400)]
        public string PageCode { get; set; }
        /// <summary>
        ///  用户编号/责任组编号
        /// </summary>

        [Required]
        [Index]
        [MaxLength(40)]
        public string UserId { get; set; }
        /// <summary>
        ///  查看 新增 编辑 删除 变为过时 确认 取消确认 上报审批
        /// </summary>
        public int Permission { get; set; }
        /// <summary>
        ///  菜单编号
        /// </summary>

        [Required]
        [Index]
        [MaxLength(40)]
        public string LeftMenuId { get; set; }
        /// <summary>
        ///  左边菜单
        /// </summary>
        [JsonIgnore]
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
