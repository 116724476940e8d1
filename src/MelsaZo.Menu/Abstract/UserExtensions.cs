/*
 * Reads the user's language from the language claim on a ClaimsIdentity. It falls back to "zh-CN"
 * when the principal is null, is not claims-based or lacks the claim, or when reading the claims
 * throws.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace MelsaZo
{
    public static class UserExtensions
    {
        public static string UserLanguage(this IPrincipal principal)
        {
            if (principal == null)
            {
                return "zh-CN";
            }
            try
            {
                var claimsIdentity = principal.Identity as ClaimsIdentity;
                if (claimsIdentity == null)
                {
                    return "zh-CN";
                }

                // When several language claims are present the first one wins, and its value is
                // returned as stored.
                var claim = claimsIdentity.Claims.FirstOrDefault(f => f.Type == "http://schemas.MelsaZo.com/claims/language");

                if (claim != null)
                {
                    return claim.Value;
                }
                else
                {
                    return "zh-CN";
                }
            }
            catch
            {
                return "zh-CN";
            }
        }
    }
}
