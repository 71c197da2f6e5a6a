/*
 * Exposes AJAX endpoints that return catalog, product and comparison data as JSON, and comment
 * lists and quick search results as partial views. Every action reads or writes through the shared
 * StoredProcedure instance. The comment actions use the logged-in user name kept in
 * Session["User"] to decide whether a write goes ahead, and they always re-render the comment list
 * so the page can swap in fresh HTML. SetCookieColor keeps per-selector colour choices in a single
 * "Color" cookie.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FenlaTro.Models;

namespace FenlaTro.Controllers
{
    public class AjaxController : Controller
    {
        /// <summary>
        /// One StoredProcedure per controller instance; every action below goes through it for data
        /// access.
        /// </summary>
        StoredProcedure sp = new StoredProcedure();

        //--------------- Trả về danh mục theo loại sản phẩm -------------//
        [HttpGet]
        public JsonResult GetListCatalogByTypeID(int? id)
        {
            //-------- Nếu button được chọn là ID_NULL thì trả về tất cả -------//
            if (id != null)
            {
                // Each catalog is projected to only its code and name, so the JSON carries just
                // those two properties per item.
                var result = (from Lc in sp.GetListCatalogByTypeID(id.Value)
                              select new { MaDanhMuc = Lc.MaDanhMuc, TenDanhMuc = Lc.TenDanhMuc }).ToList();
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // A missing id is mapped to type 0 and passed to the same lookup.
                var result = (from Lc in sp.GetListCatalogByTypeID(0)
                              select new { MaDanhMuc = Lc.MaDanhMuc, TenDanhMuc = Lc.TenDanhMuc }).ToList();
                return Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        //--------------- Trả về sản phẩm theo ID danh mục và ID sản phẩm -------------//
        [HttpGet]
        public JsonResult GetListPhoneByCatalogID(int ID_DM, string ID_SP)
        {
            try
            {
                // The product identified by ID_SP is filtered out, so the list holds the other
                // products in the same catalog.
                var Lp = sp.GetListProductByCatalogID(ID_DM).Where(m => !m.MaSanPham.Equals(ID_SP)).ToList();
                List<SanPham> SP = new List<SanPham>();
                // Only MaSanPham and TenSanPham are copied into fresh SanPham objects; the rest of
                // the serialized properties keep their defaults.
                foreach (SanPham p in Lp)
                {
                    SanPham s = new SanPham();
                    s.MaSanPham = p.MaSanPham;
                    s.TenSanPham = p.TenSanPham;
                    SP.Add(s);
                }
                return Json(SP, JsonRequestBehavior.AllowGet);
            }
            catch
            {
                // Any failure in the lookup or the copy is reported to the client as a JSON null
                // rather than an error.
                return Json(null, JsonRequestBehavior.AllowGet);
            }
        }

        //--------------- Trả về sản phẩm (để so sánh) theo ID sản phẩm -------------//
        [HttpGet]
        public JsonResult GetPhoneByID(string ID_SP)
        {
            var p = sp.GetProductByID(ID_SP);
            // An unknown ID yields JSON null, which the client receives instead of a product
            // object.
            if (p == null)
                return Json(null, JsonRequestBehavior.AllowGet);
            string Khong = "Không";
            // Every feature flag starts as "Không" and is switched to "Có" only when its value is
            // true.
            string JackAudio = Khong,
                    LoaNgoai = Khong,
                    EDGE = Khong,
                    GPRS = Khong,
                    C3G = Khong,
                    GPS = Khong,
                    Bluetooth = Khong,
                    Wifi = Khong,
                    HongNgoai = Khong,
                    Radio = Khong,
                    HoTroJava = Khong,
                    HoTroNhieuSim = Khong;
            // Comparing with true makes a null flag count as false, so it stays "Không".
            if (p.JackAudio == true)
                JackAudio = "Có";
            if (p.LoaNgoai == true)
                LoaNgoai = "Có";
            if (p.EDGE == true)
                EDGE = "Có";
            if (p.GPRS == true)
                GPRS = "Có";
            if (p.C3G == true)
                C3G = "Có";
            if (p.GPS == true)
                GPS = "Có";
            if (p.Bluetooth == true)
                Bluetooth = "Có";
            if (p.Wifi == true)
                Wifi = "Có";
            if (p.HongNgoai == true)
                HongNgoai = "Có";
            if (p.Radio == true)
                Radio = "Có";
            if (p.HoTroJava == true)
                HoTroJava = "Có";
            if (p.HoTroNhieuSim == true)
                HoTroNhieuSim = "Có";
            // Null text fields become empty strings and null related objects yield an empty name,
            // so every property reaches the client as a string. Gia uses the "n0" format, so
            // 5990000 becomes "5,990,000 VNĐ" with the current culture's group separator. urlMaSP
            // carries TenSanPham and urlHinh falls back to "#" when there is no image.
            var result = new
            {
                urlMaSP = p.TenSanPham,
                urlHinh = p.AnhDaiDien ?? "#",
                Gia = p.DonGia.ToString("n0") + " VNĐ",
                TinhNangNoiBat = p.TinhNangNoiBat ?? "",
                TrangThaiPhatHanh = p.TrangThaiPhatHanh != null ? p.TrangThaiPhatHanh.TenTrangThai : "",
                NgayPhatHanh = p.NgayPhatHanh != null ? p.NgayPhatHanh.Value.ToShortDateString() : "",
                BangTan = p.BangTan ?? "",
                ChieuDai = p.ChieuDai != null ? p.ChieuDai.ToString() : "",
                ChieuRong = p.ChieuRong != null ? p.ChieuRong.ToString() : "",
                ChieuCao = p.ChieuCao != null ? p.ChieuCao.ToString() : "",
                TrongLuong = p.TrongLuong != null ? p.TrongLuong.ToString() : "",
                KieuManHinh = p.KieuManHinh != null ? p.KieuManHinh.TenKieuManHinh : "",
                KichThuocManHinh = p.KichThuocManHinh ?? "",
                DoPhanGiai = p.DoPhanGiai ?? "",
                CamUng = p.CamUng != null ? p.CamUng.TenCamUng : "",
                TinhNangKhac = p.TinhNangKhac ?? "",
                AmBao = p.AmBao ?? "",
                LoaNgoai = LoaNgoai,
                JackAudio = JackAudio,
                DanhBaLuuTru = p.DanhBaLuuTru ?? "",
                BoNhoTrong = p.BoNhoTrong ?? "",
                HoTroTheNho = p.HoTroTheNho ?? "",
                GPRS = GPRS,
                EDGE = EDGE,
                C3G = C3G,
                TrinhDuyetWeb = p.TrinhDuyetWeb ?? "",
                GPS = GPS,
                Bluetooth = Bluetooth,
                Wifi = Wifi,
                HongNgoai = HongNgoai,
                USB = p.USB ?? "",
                MayAnhChinh = p.MayAnhChinh ?? "",
                MayAnhPhu = p.MayAnhPhu ?? "",
                DinhDangNhac = p.DinhDangNhac ?? "",
                DinhDangPhim = p.DinhDangPhim ?? "",
                Radio = Radio,
                UngDung = p.UngDung ?? "",
                HoTroJava = HoTroJava,
                HoTroNhieuSim = HoTroNhieuSim,
                KieuDang = p.KieuDang != null ? p.KieuDang.TenKieuDang : "",
                HeDieuHanh = p.HeDieuHanh ?? "",
                Chip = p.Chip ?? "",
                RAM = p.RAM ?? "",
                NgonNgu = p.NgonNgu ?? "",
                LoaiBanPhim = p.LoaiBanPhim != null ? p.LoaiBanPhim.TenLoaiBanPhim : "",
                Pin = p.Pin ?? ""
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        //--------------- Tạo danh sách tìm kiếm nhanh -------------//
        [ChildActionOnly]
        ActionResult DS_Tim_Kiem_Nhanh(string Name)
        {
            return PartialView(sp.GetListProductByName(Name));
        }
        [HttpGet]
        public ActionResult GetQuickResult(string Name)
        {
            // Renders the DS_Tim_Kiem_Nhanh partial by name, so AJAX calls get the same markup as
            // the child action.
            return PartialView("DS_Tim_Kiem_Nhanh", sp.GetListProductByName(Name));
        }

        //--------------- Lấy bình luận của 1 sản phẩm --------------//
        [ChildActionOnly]
        public ActionResult Binh_Luan(string ID)
        {
            // The product code is handed to the partial through ViewBag alongside the comment
            // list.
            ViewBag.MaSanPham = ID;
            return PartialView(sp.GetListCommentOfProductByID(ID));
        }
        [HttpGet]
        public ActionResult Gui_Binh_Luan(string txt, string ID_SP)
        {
            // A comment is stored only when a user is in the session; either way the refreshed
            // list for the product is returned.
            if (Session["User"] != null)
                sp.AddComment(txt, ID_SP, Session["User"].ToString());
            return PartialView("Binh_Luan", sp.GetListCommentOfProductByID(ID_SP));
        }
        [HttpGet]
        public ActionResult Xoa_Binh_Luan(int ID_Cmt, string ID_SP)
        {
            // Deletion needs a logged-in user, and the comment must be among this product's
            // comments with TenDangNhapKH equal to that user.
            if (Session["User"] != null && sp.GetListCommentOfProductByID(ID_SP).Any(m => m.MaYKien == ID_Cmt && m.TenDangNhapKH == Session["User"].ToString()))
                sp.DeleteComment(ID_Cmt);
            return PartialView("Binh_Luan", sp.GetListCommentOfProductByID(ID_SP));
        }
        //--------------- Lưu Cookie -------------//
        [HttpGet]
        public void SetCookieColor(string Selector, string Color)
        {
            HttpCookie cookie;
            if (Request.Cookies["Color"] == null)
                cookie = new HttpCookie("Color");
            else
                cookie = Request.Cookies["Color"];
            // Removing the key first stops Add from appending a second value to the same selector,
            // so each selector holds exactly one colour.
            cookie.Values.Remove(Selector);
            cookie.Values.Add(Selector, Color);
            // Each save pushes the expiry ten days ahead, and the cookie is sent back on the
            // response.
            cookie.Expires = System.DateTime.Now.AddDays(10.0);
            Response.Cookies.Add(cookie);
        }
    }
}
