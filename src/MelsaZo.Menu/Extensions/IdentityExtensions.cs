/*
 * Gives the first NameIdentifier claim's value, or null for a null or non-claims identity or when
 * that claim is missing.
 */
using System.Security.Claims;
using System.Security.Principal;

namespace MelsaZo.Extensions
{
    public static class IdentityExtensions
    {
        /// <summary>
        /// 用户编号(NameIdentifier声明)
        /// </summary>
        public static string GetUserId(this IIdentity identity)
        {
            return (identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        }
    }
}
