/*
 * Serves a product search page. GET Index reads the keyword, price range and catalog filters from
 * the query string and fills the filter and sort dropdowns in ViewBag. When a keyword is present,
 * it also fetches the matching products and returns one page of them. The two POST actions only
 * read form fields and redirect to GET Index with those values as route values. GotoPage and Sort
 * expect TempData to hold a SortModel, and return the SearchResult partial for one page of its
 * products.
 */
using FenlaTro.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace FenlaTro.Controllers
{
    public class Tim_KiemController : Controller
    {
        /// <summary>
        /// All data access in this controller goes through this one StoredProcedure instance.
        /// </summary>
        StoredProcedure sp = new StoredProcedure();

        /// <summary>
        /// Products per page, shared by Index, GotoPage and Sort so their paging agrees.
        /// </summary>
        private int pageSize = 4;

	//
    // GET: /Tim_Kiem/
        public ActionResult Index(int? page, string Keyword, string Start_Price, string End_Price, int? CatalogTypeID, int? CatalogID)
        {
            // Dropdown List
            if (page == null) page = 1;

            int intStart_Price;
            int intEnd_Price;

            // TryParse leaves 0 when the text is null or not a number, so "abc" becomes 0, and
            // that 0 is what gets passed to the search as the price bound.
            int.TryParse(Start_Price, out intStart_Price);
            int.TryParse(End_Price, out intEnd_Price);

            // A price parsed as 0 shows the box empty; any other value echoes the raw text back,
            // so "500" stays "500".
            ViewBag.Start_Price = intStart_Price == 0 ? "" : Start_Price;
            ViewBag.End_Price = intEnd_Price == 0 ? "" : End_Price;

            if (CatalogTypeID == null)
            {
                ViewBag.CatalogTypeID = 0;
                ViewBag.CatalogTypeList = new SelectList(sp.GetListTypeCatalog(), "MaLoaiDanhMuc", "TenLoaiDanhMuc");
            }
            else
            {
                ViewBag.CatalogTypeID = CatalogTypeID;
                ViewBag.CatalogTypeList = new SelectList(sp.GetListTypeCatalog(), "MaLoaiDanhMuc", "TenLoaiDanhMuc", CatalogTypeID);
            }

            if (CatalogID == null)
            {
                ViewBag.CatalogID = 0;
                ViewBag.CatalogLists = new SelectList(sp.GetListCatalogByTypeID(0), "MaDanhMuc", "TenDanhMuc");
            }
            else
            {
                ViewBag.CatalogID = CatalogID;
                // Catalogs are listed for the chosen type, with 0 when no type was given. The branch
                // above uses the same 0 when no catalog is chosen.
                ViewBag.CatalogLists = new SelectList(sp.GetListCatalogByTypeID(CatalogTypeID ?? 0), "MaDanhMuc", "TenDanhMuc", CatalogID);
            }

            // OrderList
            ViewBag.OrderBy = new SelectList(
                new List<OrderByList>() {
                    new OrderByList() { Name = "Tên sản phẩm",  Value = 4},
                    new OrderByList() { Name = "Giá",           Value = 1},
                    new OrderByList() { Name = "Tên danh mục",  Value = 2},
                    new OrderByList() { Name = "Ngày phát hành",Value = 3}
                }, "Value", "Name");
            ViewBag.OrderType = new SelectList(
                new List<OrderTypeList>() {
                    new OrderTypeList() { Name = "Ascending",   Value = true},
                    new OrderTypeList() { Name = "Descending",  Value = false}
                }, "Value", "Name");


            ViewBag.Keyword = Keyword == null ? "" : Keyword;

            // A null keyword means the page was opened without searching, so the view gets no
            // model. An empty string is not null and still runs a search.
            if (Keyword != null) {
                ViewBag.Keyword = Keyword;
                List<SanPham> listSanpham = sp.GetListProductByName(Keyword, intStart_Price, intEnd_Price, CatalogTypeID ?? 0, CatalogID ?? 0);
                int pageCount;
                int startPage;
                int endPage;
                // Returns only the slice for the requested page, and reports the page count and
                // the range of page links through the out parameters.
                List<SanPham> listReturn = sp.PagingListProduct(listSanpham, page.Value, pageSize, out pageCount, out startPage, out endPage);
                ViewBag.pageCount = pageCount;
                ViewBag.pageIndex = page;
                ViewBag.startPage = startPage;
                ViewBag.endPage = endPage;
                // Counts the whole filtered list, not just the page shown.
                ViewBag.totalProduct = listSanpham.Count;
                // Keeps the full unsorted result with Type 4, the same value as the product-name
                // entry in OrderBy, sorted ascending.
                ViewBag.SortModel = new SortModel() { SanPhams = listSanpham, Type = 4, Ascending = true };
                return View(listReturn);
            }
            return View();
        }

        [HttpPost]
        public ActionResult Index(FormCollection Fc)
        {
            string Keyword = Fc["Search-Input-In-Layout"];
            // Both catalog IDs are sent as 0 and no prices are sent, so a search from the layout
            // box drops earlier filters and Index parses the prices as 0.
            return RedirectToAction("Index", new { 
                Keyword = Keyword,
                CatalogTypeID = 0,
                CatalogID = 0,
            });
        }

        [HttpPost]
        public ActionResult Search(FormCollection Fc)
        {
            string Keyword = Fc["Search-Input-In-Page"];

            int Start_Price;
            int End_Price;
            int CatalogType;
            int CatalogList;

            // Any field that fails to parse becomes 0, which Index treats the same as no filter.
            int.TryParse(Fc["Start-Price-Value"], out Start_Price);
            int.TryParse(Fc["End-Price-Value"], out End_Price);
            int.TryParse(Fc["CatalogType"], out CatalogType);
            int.TryParse(Fc["CatalogList"], out CatalogList);

            return RedirectToAction("Index", new
            {
                Keyword = Keyword,
                Start_Price = Start_Price,
                End_Price = End_Price,
                CatalogTypeID = CatalogType,
                CatalogID = CatalogList,
            });
        }

        public ActionResult GotoPage(int page)
        {
            // The cast result is used without a null check, so TempData must already hold a
            // SortModel under this key.
            SortModel sortModel = (SortModel)TempData["SortModel"];

            // Paging
            int pageCount;
            int startPage;
            int endPage;
            List<SanPham> listProduct = sp.PagingListProduct(sortModel.SanPhams, page, pageSize, out pageCount, out startPage, out endPage);
            ViewBag.pageCount = pageCount;
            ViewBag.pageIndex = page;
            ViewBag.startPage = startPage;
            ViewBag.endPage = endPage;
            ViewBag.SortModel = TempData["SortModel"];

            return PartialView("SearchResult", listProduct);
        }

        public ActionResult Sort(int OrderBy, string OrderType)
        {
            // A new sort order always restarts at the first page.
            int CurrentPage = 1;
            SortModel sortModel = (SortModel)TempData["SortModel"];
            sortModel.Type = OrderBy;
            // bool.Parse accepts "True" or "False" in any letter case, matching how the OrderType
            // dropdown renders its bool values. Any other text throws a FormatException.
            sortModel.Ascending = bool.Parse(OrderType);
            // Type and Ascending are set on the stored model before GetSortedProduct runs on it,
            // and the same values are copied into newModel.
            SortModel newModel = new SortModel() { Type = OrderBy, Ascending = bool.Parse(OrderType), SanPhams = sortModel.GetSortedProduct() };

            ViewBag.SortModel = newModel;

            // Paging
            int pageCount;
            int startPage;
            int endPage;
            List<SanPham> listProduct = sp.PagingListProduct(newModel.SanPhams, CurrentPage, pageSize, out pageCount, out startPage, out endPage);
            ViewBag.pageCount = pageCount;
            ViewBag.pageIndex = CurrentPage;
            ViewBag.startPage = startPage;
            ViewBag.endPage = endPage;

            return PartialView("SearchResult", listProduct);
        }
    }

    /// <summary>
    /// Value is the sort code that comes back as Sort's OrderBy; Name is the label shown.
    /// </summary>
    public class OrderByList {
        public int Value { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// The bool Value renders as "True" or "False" in the dropdown, which Sort parses back into a
    /// bool.
    /// </summary>
    public class OrderTypeList
    {
        public bool Value { get; set; }
        public string Name { get; set; }
    }
}
