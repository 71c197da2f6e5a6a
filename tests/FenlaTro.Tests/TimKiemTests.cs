/*
 * Checks product search through the running site and checks the sort, paging and multi-select
 * rules on the model classes directly. TimKiemTests posts form fields or sends GETs through the
 * Site helpers, then asserts on the returned HTML or JSON. Its expected counts depend on the
 * product data the site serves. SortAndPagingRules builds small in-memory lists, so every expected
 * order and page window can be traced by hand.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaTro.Models;
using Xunit;
using static FenlaTro.Tests.Site;

namespace FenlaTro.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so requests from these tests do
    /// not interleave with other tests in the "Site" collection.
    /// </summary>
    [Collection("Site")]
    public class TimKiemTests
    {
        /// <summary>
        /// The keyword is always "Galaxy". An empty string leaves the price, catalog-type or
        /// catalog filter unset, as the calls below with blanks rely on.
        /// </summary>
        static string Search(System.Net.Http.HttpClient c, string start, string end, string type, string catalog)
        {
            return Post(c, "/Tim_Kiem/Search", "Search-Input-In-Page", "Galaxy", "Start-Price-Value", start, "End-Price-Value", end, "CatalogType", type, "CatalogList", catalog);
        }

        [Fact]
        public void LayoutBoxSearchesByKeyword()
        {
            var html = Post(Client(), "/Tim_Kiem", "Search-Input-In-Layout", "Galaxy");
            Assert.Contains("Tìm thấy 5 sản phẩm", html);
            Assert.Contains("value=\"Galaxy\"", html);
        }

        [Fact]
        public void SearchIgnoresLetterCaseButNotAccents()
        {
            var c = Client();
            // Lowercase "galaxy" finds the same five products as "Galaxy", but an accented "á"
            // finds none. The quick-result endpoint must also match lowercase "nokia" to the NK01
            // detail link.
            Assert.Contains("Tìm thấy 5 sản phẩm", Post(c, "/Tim_Kiem", "Search-Input-In-Layout", "galaxy"));
            Assert.Contains("Tìm thấy 0 sản phẩm", Post(c, "/Tim_Kiem", "Search-Input-In-Layout", "gálaxy"));
            Assert.Contains("/San_Pham/CT_SanPham/NK01", Get(c, "/Ajax/GetQuickResult?Name=nokia"));
        }

        [Fact]
        public void SearchByPriceRange()
        {
            // The range 4,000,000 to 16,000,000 keeps three products, including S10 but not A10.
            // An upper bound of 4,500,000 alone leaves two.
            var html = Search(Client(), "4000000", "16000000", "", "");
            Assert.Contains("Tìm thấy 3 sản phẩm", html);
            Assert.Contains("Samsung Galaxy S10", html);
            Assert.DoesNotContain("Samsung Galaxy A10", html);
            Assert.Contains("Tìm thấy 2 sản phẩm", Search(Client(), "", "4500000", "", ""));
        }

        [Fact]
        public void SearchByCatalogTypeAndCatalog()
        {
            var html = Search(Client(), "", "", "2", "");
            Assert.Contains("Tìm thấy 1 sản phẩm", html);
            Assert.Contains("Tai nghe Galaxy Buds", html);
            Assert.Contains("Tìm thấy 4 sản phẩm", Search(Client(), "", "", "", "1"));
        }

        [Fact]
        public void PagingThenSortingThenPaging()
        {
            // One client is reused across all requests, so GotoPage and Sort work on the result
            // set of the first search. Sort shows page one again: A10 was on page one before
            // sorting, yet it now appears only on page two.
            var c = Client();
            Assert.Contains("Samsung Galaxy A10", Search(c, "", "", "", ""));
            var page2 = Get(c, "/Tim_Kiem/GotoPage?page=2");
            Assert.Contains("Tai nghe Galaxy Buds", page2);
            Assert.DoesNotContain("Samsung Galaxy A10", page2);
            var sorted = Get(c, "/Tim_Kiem/Sort?OrderBy=1&OrderType=False");
            Assert.True(sorted.IndexOf("Galaxy Note 10") < sorted.IndexOf("Galaxy S10"));
            Assert.DoesNotContain("Samsung Galaxy A10", sorted);
            Assert.Contains("Samsung Galaxy A10", Get(c, "/Tim_Kiem/GotoPage?page=2"));
            Assert.Contains("Galaxy Note 10", Get(c, "/Tim_Kiem/GotoPage?page=1"));
        }

        [Fact]
        public void CatalogsOfTypeForTheDropdown()
        {
            var c = Client();
            // Type 2 must serialize to exactly one catalog. With no id, the list includes Samsung
            // and "Tai nghe" but not Sony.
            Assert.Equal("[{\"MaDanhMuc\":3,\"TenDanhMuc\":\"Tai nghe\"}]", Get(c, "/Ajax/GetListCatalogByTypeID?id=2"));
            var all = Get(c, "/Ajax/GetListCatalogByTypeID");
            Assert.Contains("Samsung", all);
            Assert.Contains("Tai nghe", all);
            Assert.DoesNotContain("Sony", all);
        }
    }

    public class SortAndPagingRules
    {
        /// <summary>
        /// Names, prices and release dates each put these three products in a different order, so
        /// each sort key gives a distinct expected string.
        /// </summary>
        static List<SanPham> Products()
        {
            return new List<SanPham> {
                new SanPham { TenSanPham = "B", DonGia = 3, NgayPhatHanh = new System.DateTime(2021, 1, 1), DanhMucSanPham = new DanhMucSanPham { TenDanhMuc = "X" } },
                new SanPham { TenSanPham = "C", DonGia = 1, NgayPhatHanh = new System.DateTime(2020, 1, 1), DanhMucSanPham = new DanhMucSanPham { TenDanhMuc = "Z" } },
                new SanPham { TenSanPham = "A", DonGia = 2, NgayPhatHanh = new System.DateTime(2019, 1, 1), DanhMucSanPham = new DanhMucSanPham { TenDanhMuc = "Y" } } };
        }

        /// <summary>
        /// Prices are B=3, C=1, A=2, so type 1 ascending gives CAB and type 2 gives the reverse.
        /// Type 3 orders by date (A 2019, C 2020, B 2021). Type 4 orders by name. Type 9 keeps the
        /// input order BCA.
        /// </summary>
        [Theory]
        [InlineData(1, true, "CAB")]
        [InlineData(1, false, "BAC")]
        [InlineData(2, true, "BAC")]
        [InlineData(2, false, "CAB")]
        [InlineData(3, true, "ACB")]
        [InlineData(3, false, "BCA")]
        [InlineData(4, true, "ABC")]
        [InlineData(4, false, "CBA")]
        [InlineData(9, true, "BCA")]
        public void SortsByTypeAndDirection(int type, bool ascending, string order)
        {
            var sorted = new SortModel { SanPhams = Products(), Type = type, Ascending = ascending }.GetSortedProduct();
            Assert.Equal(order, string.Concat(sorted.Select(p => p.TenSanPham)));
        }

        [Fact]
        public void UnknownTypeReturnsTheSameList()
        {
            // Type 0 must return the very same list instance, not a copy.
            var model = new SortModel { SanPhams = Products(), Type = 0 };
            Assert.Same(model.SanPhams, model.GetSortedProduct());
        }

        [Theory]
        [InlineData(1, 1, 9)]
        [InlineData(10, 6, 14)]
        [InlineData(20, 12, 20)]
        public void PageWindowOfTwentyPages(int page, int start, int end)
        {
            // With page size 1, the item on page p has DonGia p. The window is nine pages around
            // the current page, pinned at the ends: page 10 gives 6–14, and page 20 gives 12–20.
            var all = Enumerable.Range(1, 20).Select(i => new SanPham { DonGia = i }).ToList();
            int count, startPage, endPage;
            var items = new StoredProcedure().PagingListProduct(all, page, 1, out count, out startPage, out endPage);
            Assert.Equal(new[] { 20, start, end }, new[] { count, startPage, endPage });
            Assert.Equal(page, items.Single().DonGia);
        }

        [Fact]
        public void PageWindowOfFewPages()
        {
            int count, startPage, endPage;
            // Nine items at four per page make 3 pages. Page 3 holds the single leftover item, and
            // because there are fewer than nine pages, the window covers all of them.
            var items = new StoredProcedure().PagingListProduct(Enumerable.Range(1, 9).Select(i => new SanPham()).ToList(), 3, 4, out count, out startPage, out endPage);
            Assert.Equal(new[] { 3, 1, 3, 1 }, new[] { count, startPage, endPage, items.Count });
        }

        [Fact]
        public void CheckBoxItemChangeTogglesById()
        {
            var select = new SelectMulti();
            // Items are matched by ItemID, not by reference. The second SS01 call removes the
            // first, so only SS02 remains.
            select.CheckBoxItemChange(new Item { ItemID = "SS01" });
            select.CheckBoxItemChange(new Item { ItemID = "SS02" });
            select.CheckBoxItemChange(new Item { ItemID = "SS01" });
            Assert.Equal("SS02", select.ListItem.Single().ItemID);
        }
    }
}
