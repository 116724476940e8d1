/*
 * Extends MenuView with child menus and a visibility flag for building a menu tree.
 */
using System.Collections.Generic;

namespace MelsaZo
{
    public class MenuViewModel : MenuView
    {
        public MenuViewModel() { }
        /// <summary>
        /// 是否有可访问权限的下级菜单、是否可见
        /// </summary>

        public bool IsVisable { get; set; }

        /// <summary>
        /// Copies every inherited field from mView and starts IsVisable as false.
        /// </summary>
        public MenuViewModel(MenuView mView)
        {
            this.Id = mView.Id;
            this.Code = mView.Code;
            this.Icon = mView.Icon;
            this.IsActive = mView.IsActive;
            this.IsLeaf = mView.IsLeaf;
            this.Name = mView.Name;
            this.PageIndex = mView.PageIndex;
            this.ParentMenuId = mView.ParentMenuId;
            this.Path = mView.Path;
            this.Permission = mView.Permission;
            this.SystemCatalogId = mView.SystemCatalogId;
            IsVisable = false;
        }

        /// <summary>
        /// Null until assigned, because the copy constructor does not fill it.
        /// </summary>
        public IEnumerable<MenuViewModel> SubMenus { get; set; }
    }
}
