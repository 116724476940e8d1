using MelsaZo.Models;

using System.ComponentModel.DataAnnotations;
using Evrerel.Models;

namespace MelsaZo.Menu
{
    /// <summary>
    /// 系统层级菜单
    /// </summary>
    public class LeftMenu : BaseTable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LeftMenu() { }
            
        #region 属性

        /// <summary>
        /// 系统分类ID
        /// </summary>
        [Required]
        [MaxLength(40)]
        [Display(Name = "系统分类ID")]
        public string SystemCatalogId { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        [Required]
        [MaxLength(40)]
        [Display(Name = "代码")]
        public string Code { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        [Display(Name = "地址")]
        public string Path { get; set; }

        /// <summary>
        /// 手机地址
        /// </summary>
        [Display(Name = "手机地址")]
        public string MobilePath { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        [Display(Name = "显示名称")]
        public string Name { get; set; }

        /// <summary>
        /// 菜单排序
        /// </summary>
        [Display(Name = "菜单排序")]
        public int PageIndex { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        [Required]
        [Display(Name = "是否显示")]
        public bool IsDisplay { get; set; }

        /// <summary>
        /// 层级
        /// </summary>
        [Display(Name = "层级")]
        public int MenuLevel { get; set; }

        /// <summary>
        /// 菜单类型
        /// </summary>
        [Display(Name = "菜单类型")]
        public MenuType MenuType { get; set; }

        /// <summary>
        /// 限制使用电脑
        /// </summary>
        [Display(Name = "限制使用电脑")]
        public bool LimitComputer { get; set; }

        /// <summary>
        /// 父级菜单ID
        /// </summary>
        [MaxLength(40)]
        [Display(Name = "父级菜单ID")]
        public string ParentMenuId { get; set; }

        /// <summary>
        /// 菜单图标
        /// </summary>
        [Display(Name = "菜单图标")]
        public string Icon { get; set; }

        /// <summary>
        /// 是否叶子
        /// </summary>
        [Display(Name = "是否叶子")]
        public bool IsLeaf { get; set; }

        #endregion
    }

    /// <summary>
    /// 菜单类型
    /// </summary>
    public enum MenuType
    {
        /// <summary>
        /// 电脑端左侧菜单
        /// </summary>
        PCLeft = 0,

        /// <summary>
        /// 手机端隐藏菜单
        /// </summary>
        MobileHidden = 1,
    }
}
