/*
 * Checks the public home and about pages through fresh clients. The home page must list only
 * featured, published products with their order links, and the about page must render inside the
 * shared layout, recognised by its search input.
 */
using Xunit;
using static FenlaTro.Tests.Site;

namespace FenlaTro.Tests
{
    [Collection("Site")]
    public class HomeTests
    {
        [Fact]
        public void HomeListsFeaturedPublishedProductsOnly()
        {
            var html = Get(Client(), "/");
            Assert.Contains("Samsung Galaxy A10", html);
            Assert.Contains("/San_Pham/Dat_Hang/SS01", html);
            Assert.DoesNotContain("Sony Xperia 1", html);
            Assert.DoesNotContain("Samsung Galaxy A20", html);
        }

        [Fact]
        public void AboutPageRendersInsideTheLayout()
        {
            var html = Get(Client(), "/Home/Gioi_Thieu");
            Assert.Contains("cửa hàng điện thoại", html);
            Assert.Contains("Search-Input-In-Layout", html);
        }
    }
}
