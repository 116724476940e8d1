using System.Collections.Generic;

namespace MelsaZo
{
    /// <summary>
    /// Tree node: SubMenus nests children of the same type, so depth follows from the nesting as
    /// well as from DLevel.
    /// </summary>
    public class LeftMenuView
    {
        public string ID { get; set; }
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
        /// 是否选中
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// A leaf opens Path directly instead of expanding SubMenus.
        /// </summary>
        public bool IsLeaf { get; set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }
        /// <summary>
        /// 菜单ID
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 菜单层级
        /// </summary>
        public int DLevel { get; set; }

        /// <summary>
        /// 子菜单
        /// </summary>
        public List<LeftMenuView> SubMenus { get; set; }
      
    }
}
