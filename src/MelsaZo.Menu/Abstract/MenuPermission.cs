using System.ComponentModel.DataAnnotations.Schema;

namespace MelsaZo
{
    /// <summary>
    /// 权限使用的菜单信息类型
    /// </summary>
    [NotMapped]
    public class MenuPermission
    {
        /// <summary>
        /// Copied unchanged into MenuView and MenuViewModel.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 用户组菜单代码(由于代码所在系统代码不同，这里使用PageCode，而实例上的菜单代码使用MenuCode)
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 用户组菜单名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 上级用户组菜单代码
        /// </summary>
        public string ParentMenuId { get; set; }
        /// <summary>
        /// 系统编号
        /// </summary>
        public string SystemCatalogId { get; set; }

        /// <summary>
        /// GetUserMenus sorts menus by this value in ascending order.
        /// </summary>
        public int PageIndex { get; set; }
        public string Icon { get; set; }
        /// <summary>
        /// 用户组菜单点击时打开的URL
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 用户组菜单的权限值
        /// </summary>
        public int Permission { get; set; }
        /// <summary>
        /// Copied unchanged into MenuView and MenuViewModel.
        /// </summary>
        public bool IsLeaf { get; set; }
    }
}
