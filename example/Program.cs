/*
 * Runs the permission lookup from the command line: it builds a signed-in user from the first
 * argument, splits the second into controller and action, asks OperationPermission for that page's
 * rights, menus, language and license state, and prints them.
 */
using System;
using System.Linq;
using System.Security.Claims;
using MelsaZo.Menu.EF;

namespace MelsaZo.Example
{
    /// <summary>
    /// What a site's controller does: asks what the signed-in user may do on a page and which menus to show.
    /// Usage: dotnet run --project example -- USER_ID Controller.Action
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The non-empty authentication type makes the identity count as authenticated; a fixed
            // en-US language claim goes with the user id.
            var user = new ClaimsPrincipal(new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.NameIdentifier, args[0]),
                new Claim("http://schemas.MelsaZo.com/claims/language", "en-US")
            }, "example"));
            // The appended dot makes sure page[1] exists: "Order.Index" gives Order, Index and an
            // empty part, and "Order" gives Order and an empty action.
            var page = (args[1] + ".").Split('.');
            // The action comes first and the controller second.
            var permission = new OperationPermission(page[1], page[0], user);

            Console.WriteLine($"Page {permission.GetPageCode()} for {args[0]}: permission {permission.Permission}");
            Console.WriteLine($"CanRead {permission.CanRead}, CanAdd {permission.CanAdd}, CanEdit {permission.CanEdit}, CanDelete {permission.CanDelete}, CanObsolete {permission.CanObsolete}");
            Console.WriteLine($"CanConfirm {permission.CanConfirm}, CanCancelConfirm {permission.CanCancelConfirm}, CanSendApproval {permission.CanSendApproval}, CanPrint {permission.CanPrint}, CanExport {permission.CanExport}");
            Console.WriteLine($"Positions: {string.Join(",", permission.GetPositions())}");
            Console.WriteLine("Menus:");
            foreach (var menu in permission.GetUserMenus(args[1]))
                Console.WriteLine($"  {menu.Name} ({menu.Code}) permission {menu.Permission}{(menu.IsActive ? " active" : "")}");
            Console.WriteLine($"Language: {permission.CurrentLanguage}");
            Console.WriteLine($"License valid: {permission.LicenseIsValid()}, expires soon: {permission.LicenseExpireSoon()}, stops: {permission.GetLicenseExpireTime():yyyy-MM-dd}");
        }
    }
}
