/*
 * Checks that UserLanguage returns the language claim's value when there is one and zh-CN when the
 * principal has no such claim.
 */
using System.Security.Claims;
using Xunit;

namespace MelsaZo.Menu.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void UserLanguageReadsTheLanguageClaimElseChinese()
        {
            var identity = new ClaimsIdentity(new[] { new Claim("http://schemas.MelsaZo.com/claims/language", "en-US") }, "test");
            Assert.Equal("en-US", new ClaimsPrincipal(identity).UserLanguage());
            Assert.Equal("zh-CN", new ClaimsPrincipal(new ClaimsIdentity("test")).UserLanguage());
        }
    }
}
