namespace MelsaZo
{
    /// <summary>
    /// Flat menu row: the hierarchy comes from ParentMenuId and MenuLevel instead of nested
    /// children.
    /// </summary>
    public class LeftMenuViewModelOrg
    {
        public string Id { get; set; }
        /// <summary>
        /// 系统编号
        /// </summary>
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

        public int PageIndex { get; set; }
        /// <summary>
        /// 菜单层级
        /// </summary>

        public int MenuLevel { get; set; }
        /// <summary>
        /// 上级菜单编号
        /// </summary>
        public string ParentMenuId { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Set for the menu of the current page.
        /// </summary>
        public bool IsActive { get; set; }
    }
}
