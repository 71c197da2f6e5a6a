/*
 * Serves the product pages: catalog lists for phones (type 1) and accessories (type 2), product
 * detail, products of one catalog, a phone price list, and adding to the cart. Detail views record
 * the product code in a "Recently" cookie that holds at most ten codes. The cart lives in
 * Session["Cart"] as a list of Cart items. For logged-in users it is also copied into a "Cart"
 * cookie by WriteCartToCookie after every addition.
 */
using FenlaTro.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace FenlaTro.Controllers
{
    public class San_PhamController : Controller
    {
        StoredProcedure sp = new StoredProcedure();

        //--------------- Danh sách điện thoại -------------//
        public ActionResult Dien_Thoai()
        {
            List<DanhMucSanPham> LC = sp.GetListCatalogByTypeID(1);
            return View(LC);
        }
        //--------------- Danh sách phụ kiện -------------//
        public ActionResult Phu_Kien()
        {
            List<DanhMucSanPham> LC = sp.GetListCatalogByTypeID(2);
            return View(LC);
        }
        //--------------- Chi tiết Điện thoại -------------//

        #region Chi tiết sản phẩm

        public ActionResult CT_SanPham(string ID)
        {
            try
            {
                var Loai_SP = sp.GetListCatalogByTypeID(1);
                // The phone catalogs (type 1) feed a drop-down list on the detail page.
                ViewBag.ListCatalog = new SelectList(Loai_SP, "MaDanhMuc", "TenDanhMuc");

                SanPham SP = sp.GetProductByID(ID);

                //----Lưu ID_SP vào cookie để hiển thị sản phẩm gần đây----//
                HttpCookie Cookie;
                // Product codes are used as both key and value, so Values[0] is the oldest stored
                // code and is used to remove that key once ten are stored.
                if (Request.Cookies["Recently"] == null)
                    Cookie = new HttpCookie("Recently");
                else
                    Cookie = Request.Cookies["Recently"];

                // Chi giu 10 cookie
                if (Cookie.Values.Count >= 10)
                    Cookie.Values.Remove(Cookie.Values[0]);
                try
                {
                    // Removing and re-adding the code moves a revisited product to the end of the
                    // list.
                    Cookie.Values.Remove(ID);
                }
                catch { }
                Cookie.Values.Add(ID, ID);
                Cookie.Expires = System.DateTime.Now.AddDays(10.0);
                Response.Cookies.Add(Cookie);
                // Any exception in this block, such as a missing product or category, falls
                // through to the redirect to Home. Catalog type 1 selects the phone detail view;
                // every other type gets the accessory view.
                if (SP.DanhMucSanPham.MaLoaiDanhMuc == 1)
                {
                    return View("CT_DienThoai", SP);
                }
                else
                    return View("CT_PhuKien", SP);
            }
            catch { }

            return RedirectToAction("Index", "Home");
        }

        #endregion Chi tiết sản phẩm

        //--------------- Danh mục sản phẩm -------------//

        #region Danh mục sản phẩm

        public ActionResult DM_SanPham(int ID)
        {
            List<SanPham> LSP = sp.GetListProductByCatalogID(ID);
            try
            {
                // A missing catalog makes the property access throw, and the catch sends the user
                // to Home.
                DanhMucSanPham SP = sp.GetCatalogByID(ID);
                ViewBag.Ten_DM = SP.TenDanhMuc;
                ViewBag.Loai_DM = SP.MaLoaiDanhMuc;
            }
            catch { return RedirectToAction("Index", "Home"); }

            return View(LSP);
        }

        #endregion Danh mục sản phẩm

        //--------------- Đặt hàng -------------//

        #region Đặt hàng

        public ActionResult Dat_Hang(string ID)
        {
            if (ID == null)
            {
                return RedirectToAction("Index", "Home");
            }
            // Only codes that resolve to a product reach the cart; a null or unknown ID goes back
            // to Home.
            if (sp.GetProductByID(ID) != null)
            {
                try
                {
                    // The session list is created on first use and then changed in place, so later
                    // requests see the same list.
                    if (Session["Cart"] == null)
                    {
                        List<Cart> listCart = new List<Cart>();
                        Session.Add("Cart", listCart);
                    }
                    List<Cart> Ct = (List<Cart>)Session["Cart"];

                    Cart prDetail = new Cart();
                    prDetail.MaSanPham = ID;
                    prDetail.SoLuong = 1;
                    // Adding a product already in the cart raises its SoLuong by one instead of
                    // adding a second entry.
                    var check = Ct.FirstOrDefault(m => m.MaSanPham.Equals(ID));

                    if (check == null)
                    {
                        Ct.Add(prDetail);
                    }
                    else
                    {
                        check.SoLuong += 1;
                    }
                    if (Session["User"] != null)
                    {
                        WriteCartToCookie(Ct);
                    }
                }
                catch { }
                // The toast flag, message and cart link are kept in TempData so they survive the
                // redirect below.
                TempData["ToastEnable"] = true;
                TempData["Message"] = "Thêm sản phẩm vào giỏ hàng thành công!<br>Click để xem giỏ hàng.";
                TempData["LinkToast"] = Url.Action("Gio_Hang", "Tai_Khoan");
            }
            else
                return RedirectToAction("Index", "Home");

            // The user is sent back to the referring page, or to Home when the request has no
            // referrer.
            if (Request.UrlReferrer == null)
                return RedirectToAction("Index", "Home");
            return Redirect(Request.UrlReferrer.OriginalString);
        }

        #endregion Đặt hàng

        //--------------- Báo giá điện thoại -------------//

        #region Báo giá điện thoại

        public ActionResult Bao_Gia_DT()
        {
            // Phones of type 1 are sorted by their catalog name before the price list is rendered.
            List<SanPham> LDT = sp.GetListProductByTypeID(1).OrderBy(m => m.DanhMucSanPham.TenDanhMuc).ToList();
            return View(LDT);
        }

        #endregion Báo giá điện thoại

        /// <summary>
        /// A new "Cart" cookie is built from the whole list on each call, with product code as key
        /// and quantity as value. For example, A with quantity 2 and B with 1 gives A=2&amp;B=1,
        /// kept for 30 days.
        /// </summary>
        private void WriteCartToCookie(List<Cart> LCart)
        {
            HttpCookie cookie = new HttpCookie("Cart");
            foreach (var item in LCart)
            {
                cookie.Values.Add(item.MaSanPham, item.SoLuong.ToString());
            }
            cookie.Expires = System.DateTime.Now.AddDays(30.0);
            Response.Cookies.Add(cookie);
        }
    }
}
