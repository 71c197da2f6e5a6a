/*
 * Exercises the public product pages and their Ajax endpoints against the shared running site. It
 * covers listings, detail pages, the price list, adding to the cart, phone comparison, quick
 * search, comments, the colour cookie and the recently viewed list. Most assertions rest on seeded
 * rows, such as NK02 being unpublished and catalog 4 being hidden.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static FenlaTro.Tests.Site;

namespace FenlaTro.Tests
{
    [Collection("Site")]
    public class SanPhamTests
    {
        [Fact]
        public void CatalogPagesListPublishedProductsOnly()
        {
            var c = Client();
            var phones = Get(c, "/San_Pham/Dien_Thoai");
            Assert.Contains("Nokia 3310", phones);
            // Nokia 8.1 must be absent from public lists, although admin paging shows it.
            Assert.DoesNotContain("Nokia 8.1", phones);
            Assert.DoesNotContain("Sony Xperia", phones);
            Assert.Contains("Tai nghe Galaxy Buds", Get(c, "/San_Pham/Phu_Kien"));
            var catalog = Get(c, "/San_Pham/DM_SanPham/2");
            Assert.Contains("Nokia 3310", catalog);
            Assert.DoesNotContain("Nokia 8.1", catalog);
        }

        [Fact]
        public void UnpublishedCatalogAndUnknownProductGoHome()
        {
            // An unpublished catalog, an unknown id and an unpublished product all redirect to
            // "/".
            Assert.Equal("/", Final(Client(), "/San_Pham/DM_SanPham/4"));
            Assert.Equal("/", Final(Client(), "/San_Pham/CT_SanPham/KHONGCO"));
            Assert.Equal("/", Final(Client(), "/San_Pham/CT_SanPham/NK02"));
        }

        [Fact]
        public void PhoneDetailShowsSpecsAndCompareBox()
        {
            var html = Get(Client(), "/San_Pham/CT_SanPham/SS01");
            Assert.Contains("Samsung Galaxy A10", html);
            Assert.Contains("LCD", html);
            Assert.Contains("Cảm ứng điện dung đa điểm", html);
            Assert.Contains("Android 9", html);
            // Phones get the ListCatalog compare box; the accessory test below expects none.
            Assert.Contains("id=\"ListCatalog\"", html);
            Assert.Contains("/San_Pham/Dat_Hang/SS01", html);
        }

        [Fact]
        public void AccessoryDetailShowsItsFields()
        {
            var html = Get(Client(), "/San_Pham/CT_SanPham/TN01");
            Assert.Contains("Tai nghe Bluetooth Sony", html);
            Assert.Contains("Cáp sạc", html);
            Assert.DoesNotContain("ListCatalog", html);
        }

        [Fact]
        public void PriceListHasPhonesOnly()
        {
            var html = Get(Client(), "/San_Pham/Bao_Gia_DT");
            Assert.Contains("Samsung Galaxy S10", html);
            Assert.Contains("15,000,000", html);
            // Accessories are left out, so no "Tai nghe" entry appears.
            Assert.DoesNotContain("Tai nghe", html);
        }

        [Fact]
        public void AddToCartPutsProductInCart()
        {
            var c = Client();
            // Dat_Hang adds the product to the session cart and shows a confirmation.
            Assert.Contains("Thêm sản phẩm vào giỏ hàng thành công", Get(c, "/San_Pham/Dat_Hang/SS03"));
            Assert.Contains("Samsung Galaxy S10", Get(c, "/Tai_Khoan/Gio_Hang"));
        }

        [Fact]
        public void CompareListsOtherPhonesAndReturnsChosenPhone()
        {
            var c = Client();
            // Other phones of catalog 1 are listed, never the phone being viewed (SS01).
            var list = Get(c, "/Ajax/GetListPhoneByCatalogID?ID_DM=1&ID_SP=SS01");
            Assert.Contains("\"SS02\"", list);
            Assert.DoesNotContain("\"SS01\"", list);
            var phone = Get(c, "/Ajax/GetPhoneByID?ID_SP=SS03");
            // The price arrives already formatted as text, for example "15,000,000 VNĐ".
            Assert.Contains("\"Gia\":\"15,000,000 VNĐ\"", phone);
            Assert.Contains("\"RAM\":\"8 GB\"", phone);
            Assert.Contains("\"KieuManHinh\":\"AMOLED\"", phone);
        }

        [Fact]
        public void QuickSearchListsMatchingPublishedProducts()
        {
            var html = Get(Client(), "/Ajax/GetQuickResult?Name=Nokia");
            Assert.Contains("/San_Pham/CT_SanPham/NK01", html);
            // NK02 matches "Nokia" but is unpublished, so it must be absent.
            Assert.DoesNotContain("NK02", html);
        }

        [Fact]
        public void CustomerPostsAndDeletesComment()
        {
            var c = Client();
            Login(c, "khach", "123456");
            Assert.Contains("Gửi bình luận", Get(c, "/San_Pham/CT_SanPham/SS02"));
            // Posting a comment needs a login and returns the updated comment list.
            var list = Get(c, "/Ajax/Gui_Binh_Luan?ID_SP=SS02&txt=" + WebUtility.UrlEncode("Máy đẹp quá"));
            Assert.Contains("Máy đẹp quá", list);
            // The new comment's id is read from a link such as "ID_Cmt=42".
            var id = Regex.Match(list, @"ID_Cmt=(\d+)").Groups[1].Value;
            Assert.Contains("Máy đẹp quá", Get(c, "/San_Pham/CT_SanPham/SS02"));
            // A client that isn't logged in can't delete, so the comment remains.
            Assert.Contains("Máy đẹp quá", Get(Client(), "/Ajax/Xoa_Binh_Luan?ID_SP=SS02&ID_Cmt=" + id));
            // The author's own delete removes it.
            Assert.DoesNotContain("Máy đẹp quá", Get(c, "/Ajax/Xoa_Binh_Luan?ID_SP=SS02&ID_Cmt=" + id));
        }

        [Fact]
        public void ChosenColourIsApplied()
        {
            var c = Client();
            // %23 decodes to '#', so the colour is #123456 for selector body.
            Get(c, "/Ajax/SetCookieColor?Selector=body&Color=%23123456");
            Assert.Contains("body { background-color: #123456; }", Get(c, "/"));
        }

        [Fact]
        public void RecentlyViewedListAndClear()
        {
            var c = Client();
            // No recently viewed block shows before any product is opened.
            Assert.DoesNotContain("gan-day", Get(c, "/"));
            Get(c, "/San_Pham/CT_SanPham/NK01");
            var home = Get(c, "/");
            Assert.Contains("Sản phẩm vừa xem", home);
            Assert.Contains("/San_Pham/CT_SanPham/NK01\">Nokia 3310", home);
            // ClearRecently returns a page without the block.
            Assert.DoesNotContain("Sản phẩm vừa xem", Get(c, "/Home/ClearRecently"));
        }
    }
}
