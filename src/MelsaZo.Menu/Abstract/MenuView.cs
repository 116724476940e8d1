/*
 * Adds to a permission entry a flag marking the menu of the current page.
 */
namespace MelsaZo
{
    public class MenuView : MenuPermission
    {
        /// <summary>
        /// 当前模块(菜单)
        /// </summary>

        public bool IsActive { get; set; }
    }
}
