/*
 * Runs the administration area: a session-gated login, then listing, editing, creating and bulk
 * actions over products, product categories, customers and administrator accounts. Every action
 * first passes through OnActionExecuting, which sends requests without a Session["Admin"] value to
 * Dang_Nhap. Bulk actions take two steps: the page posts each checkbox toggle to a CheckItem-style
 * action, which keeps a SelectMulti under its own session key (ListSanPham, ListDMSP, ListND,
 * ListQT), and a later Multi action reads that list to delete, publish or unpublish rows. Writes
 * go either straight through the shared FenlaTroEntities context or through the StoredProcedure
 * helper sp.
 */
using FenlaTro.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace FenlaTro.Controllers
{
    /// <summary>
    /// Controller for every admin page; the login state is the Session["Admin"] entry, set by the
    /// login post and removed by Dang_Xuat.
    /// </summary>
    public class AdminController : Controller
    {
        /// <summary>
        /// One context per controller instance. Several views get this context itself as their
        /// model, so it has to stay open while the view renders; Dispose releases it at the end of
        /// the request.
        /// </summary>
        FenlaTroEntities db = new FenlaTroEntities();
        /// <summary>
        /// Helper used for product paging, product updates and category lookup by id.
        /// </summary>
        StoredProcedure sp = new StoredProcedure();

        //----Mọi trang quản trị trừ đăng nhập đều cần đăng nhập----//
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Both Dang_Nhap overloads share the action name, so the login form and its post both
            // get through without a session. Setting Result stops the requested action from
            // running and sends the redirect instead.
            if (Session["Admin"] == null && filterContext.ActionDescriptor.ActionName != "Dang_Nhap")
                filterContext.Result = RedirectToAction("Dang_Nhap");
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                db.Dispose();
            base.Dispose(disposing);
        }

        // GET: Admin  
        public ActionResult Index()
        {
            // Repeats the filter's session test, so it only changes the outcome if the filter's
            // redirect is bypassed.
            if (Session["Admin"] != null)
            {
                return View(db);
            }
            else
            {
                return RedirectToAction("Dang_Nhap");
            }
        }
        public ActionResult Dang_Nhap()
        {
            // An admin who is already signed in is sent to the dashboard instead of the form.
            if (Session["Admin"] == null)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Index");
            }
        }
        [HttpPost]
        public ActionResult Dang_Nhap(FormCollection Fc)
        {
            String ID = Fc["txtID"];
            String PW = Fc["txtPW"];
            // Looks for the first QuanTri row whose login name and password both equal the posted
            // values. If either field is missing, no row matches and the failure branch runs.
            QuanTri qx = db.QuanTris.FirstOrDefault(m => m.TenDangNhap.Equals(ID) && m.MatKhau.Equals(PW));
            if (qx != null)
            {
                // Only the presence of this entry is checked anywhere, so the stored login name
                // just marks the session as signed in.
                Session.Add("Admin", ID);
                return RedirectToAction("Index");
            }
            else
            {
                // Shows the same view again with the error text; the posted values are not passed
                // back to the form.
                ViewBag.Message = "Sai tên đăng nhập hoặc mật khẩu!";
                return View();
            }

        }
        public ActionResult Dang_Xuat()
        {

            if (Session["Admin"] != null)
            {
                Session.Remove("Admin");
            }
            // After the entry is removed, Index's redirect goes through the filter, which bounces
            // the request to Dang_Nhap.
            return RedirectToAction("Index");
        }
        public ActionResult QLSanpham(int page = 1)
        {
            int count, start, end;
            // Loads the full product list and pages it with page size 5. The page count and the
            // first and last page numbers come back as out values and go to the view for the pager
            // links.
            List<SanPham> TotalSP = sp.PagingListProduct(sp.GetListProduct(), page, 5, out count, out start, out end);
            ViewBag.pageCount = count;
            ViewBag.startPage = start;
            ViewBag.endPage = end;
            return View("QLSanpham", TotalSP);
        }
        [HttpGet]
        public ActionResult SuaSP(String id)
        {
            // Trailing spaces are trimmed from the stored code before it is compared, so padded
            // keys still match the id from the route. If nothing matches, the view gets a null
            // model.
            SanPham m = db.SanPhams.FirstOrDefault(c => c.MaSanPham.TrimEnd() == id);
            // The publish and featured dropdowns offer only true and false, while the other lists
            // pair id values with display names. ThemSP builds the same set, so a dropdown change
            // has to be made in both places.
            ViewBag.ListPublish = new SelectList(new List<Boolean> { true, false });
            ViewBag.ListNoiBat = new SelectList(new List<Boolean> { true, false });
            ViewBag.ListTinhTrang = new SelectList(db.TinhTrangs.ToList(), "MaTinhTrang", "TenTinhTrang");
            ViewBag.ListPhatHanh = new SelectList(db.TrangThaiPhatHanhs.ToList(), "MaTrangThai", "TenTrangThai");
            ViewBag.ListKieuManHinh = new SelectList(db.KieuManHinhs.ToList(), "MaKieuManHinh", "TenKieuManHinh");
            ViewBag.ListCamUng = new SelectList(db.CamUngs.ToList(), "MaCamUng", "TenCamUng");
            ViewBag.ListKieuDang = new SelectList(db.KieuDangs.ToList(), "MaKieuDang", "TenKieuDang");
            ViewBag.ListBanPhim = new SelectList(db.LoaiBanPhims.ToList(), "MaLoaiBanPhim", "TenLoaiBanPhim");
            ViewBag.ListDM = new SelectList(db.DanhMucSanPhams.ToList(), "MaDanhMuc", "TenDanhMuc");
            return View(m);
        }
        [HttpPost]
        public ActionResult SuaSP(SanPham m)
        {
            // The model binder fills SanPham from the form, and sp writes it to the row found by
            // MaSanPham. The dropdowns are not rebuilt because this action always redirects.
            sp.UpdateProductByID(m.MaSanPham, m);
            return RedirectToAction("QLSanpham");
        }
        [HttpGet]
        public ActionResult ThemSP()
        {
            ViewBag.ListPublish = new SelectList(new List<Boolean> { true, false });
            ViewBag.ListNoiBat = new SelectList(new List<Boolean> { true, false });
            ViewBag.ListTinhTrang = new SelectList(db.TinhTrangs.ToList(), "MaTinhTrang", "TenTinhTrang");
            ViewBag.ListPhatHanh = new SelectList(db.TrangThaiPhatHanhs.ToList(), "MaTrangThai", "TenTrangThai");
            ViewBag.ListKieuManHinh = new SelectList(db.KieuManHinhs.ToList(), "MaKieuManHinh", "TenKieuManHinh");
            ViewBag.ListCamUng = new SelectList(db.CamUngs.ToList(), "MaCamUng", "TenCamUng");
            ViewBag.ListKieuDang = new SelectList(db.KieuDangs.ToList(), "MaKieuDang", "TenKieuDang");
            ViewBag.ListBanPhim = new SelectList(db.LoaiBanPhims.ToList(), "MaLoaiBanPhim", "TenLoaiBanPhim");
            ViewBag.ListDM = new SelectList(db.DanhMucSanPhams.ToList(), "MaDanhMuc", "TenDanhMuc");
            return View();
        }
        [HttpPost]
        public ActionResult ThemSP(FormCollection Fc, HttpPostedFileBase Files)
        {
            // Each field is read from the form by name and parsed. A missing key makes ToString
            // throw on null, and bad text makes Parse throw FormatException. Numbers and dates are
            // parsed with the server's current culture. FormCollection lookups ignore case, so
            // keys such as "Dongia" and "HoTroThenho" still match fields named DonGia and
            // HoTroTheNho.
            SanPham m = new SanPham();
            m.MaSanPham = Fc["MaSanPham"].ToString();
            m.TenSanPham = Fc["TenSanPham"].ToString();
            m.DonGia = Int32.Parse(Fc["Dongia"].ToString());
            m.GhiChu = Fc["GhiChu"].ToString();
            m.Publish = Boolean.Parse(Fc["Publish"].ToString());
            m.SPNoiBat = Boolean.Parse(Fc["SPNoiBat"].ToString());
            m.MoTa = Fc["MoTa"].ToString();
            m.MauSac = Fc["MauSac"].ToString();
            m.MaTinhTrang = Int32.Parse(Fc["MaTinhTrang"].ToString());
            m.BaoHanh = Fc["BaoHanh"].ToString();
            m.TinhNangNoiBat = Fc["TinhNangNoiBat"].ToString();
            m.MaTrangThaiPhatHanh = Int32.Parse(Fc["MaTrangThaiPhatHanh"].ToString());
            m.NgayPhatHanh = DateTime.Parse(Fc["NgayPhatHanh"].ToString());
            m.BangTan = Fc["BangTan"].ToString();
            m.ChieuDai = float.Parse(Fc["ChieuDai"].ToString());
            m.ChieuRong = float.Parse(Fc["ChieuRong"].ToString());
            m.ChieuCao = float.Parse(Fc["ChieuCao"].ToString());
            m.TrongLuong = float.Parse(Fc["TrongLuong"].ToString());
            m.MaKieuManHinh = Int32.Parse(Fc["MaKieuManHinh"].ToString());
            m.KichThuocManHinh = Fc["KichThuocManHinh"].ToString();
            m.DoPhanGiai = Fc["DoPhanGiai"].ToString();
            m.MaCamUng = Int32.Parse(Fc["MaCamUng"].ToString());
            m.TinhNangKhac = Fc["TinhNangKhac"].ToString();
            m.AmBao = Fc["AmBao"].ToString();
            m.JackAudio = Boolean.Parse(Fc["JackAudio"].ToString());
            m.LoaNgoai = Boolean.Parse(Fc["LoaNgoai"].ToString());
            m.DanhBaLuuTru = Fc["DanhBaLuuTru"].ToString();
            m.BoNhoTrong = Fc["BoNhoTrong"].ToString();
            m.HoTroTheNho = Fc["HoTroThenho"].ToString();
            m.GPRS = Boolean.Parse(Fc["GPRS"].ToString());
            m.EDGE = Boolean.Parse(Fc["EDGE"].ToString());
            m.C3G = Boolean.Parse(Fc["C3G"].ToString());
            m.MaDanhMuc = Int32.Parse(Fc["MaDanhMuc"].ToString());
            // The product is saved before any image is handled, so the row exists even when no
            // file is uploaded.
            db.SanPhams.Add(m);
            db.SaveChanges();
            if (Files != null && Files.ContentLength > 0)
            {
                string ma = m.MaSanPham;
                // The folder comes from the category. A category whose type name is exactly "Điện
                // thoại" goes under DienThoai, and every other type goes under PhuKien. Example:
                // code SP01 in a phone category whose Folder is X is written to
                // ~/Images/DienThoai/X/SP01.jpg.
                string loai = sp.getDMSPbyId(m.MaDanhMuc.Value).LoaiDanhMuc.TenLoaiDanhMuc;
                string DM = sp.getDMSPbyId(m.MaDanhMuc.Value).Folder;
                if (loai == "Điện thoại")
                    loai = "DienThoai";
                else
                    loai = "PhuKien";
                // The file is always named after the product code with a .jpg extension, whatever
                // type was uploaded. The target folder has to exist already.
                string path = Path.Combine(Server.MapPath("~/Images/" + loai + "/" + DM), ma + ".jpg");
                Files.SaveAs(path);
                // Stores the site-relative path built from the same parts, so the URL matches
                // where the file was saved.
                m.AnhDaiDien = "/Images/" + loai + "/" + DM + "/" + ma + ".jpg";
            }
            // This second write stores AnhDaiDien. When no file was uploaded it writes the values
            // that were just saved again.
            sp.UpdateProductByID(m.MaSanPham, m);
            return RedirectToAction("QLSanpham");
        }
        public ActionResult DeleteMulti()
        {
            // Each selected code must match exactly one row after trimming, or Single throws.
            // SaveChanges runs after every delete, so rows removed before a failure stay removed.
            SelectMulti ListItem = (SelectMulti)Session["ListSanPham"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    SanPham p = db.SanPhams.Single(m => m.MaSanPham.TrimEnd() == item.ItemID);
                    db.SanPhams.Remove(p);
                    db.SaveChanges();
                }
                // The selection is cleared only after every delete succeeds. Action names are
                // matched without regard to case, so QLSanPham reaches QLSanpham.
                Session.Remove("ListSanPham");
            }
            return RedirectToAction("QLSanPham");
        }
        public ActionResult PublishMulti()
        {
            // Unlike DeleteMulti, this leaves ListSanPham in the session, so the same selection
            // can be used again by the next bulk action.
            SelectMulti ListItem = (SelectMulti)Session["ListSanPham"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    SanPham p = db.SanPhams.Single(m => m.MaSanPham.TrimEnd() == item.ItemID);
                    p.Publish = true;
                    db.SaveChanges();
                }
            }
            return RedirectToAction("QLSanPham");
        }
        public ActionResult UnPublishMulti()
        {
            SelectMulti ListItem = (SelectMulti)Session["ListSanPham"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    SanPham p = db.SanPhams.Single(m => m.MaSanPham.TrimEnd() == item.ItemID);
                    p.Publish = false;
                    db.SaveChanges();
                }
            }
            return RedirectToAction("QLSanPham");
        }
        [HttpPost]
        public JsonResult CheckItem(String ID)
        {

            // A SelectMulti is created on the first toggle of a session.
            SelectMulti ListItem = (SelectMulti)Session["ListSanPham"];
            if (ListItem == null)
            {
                ListItem = new SelectMulti();
            }

            Item CheckedItem = new Item { ItemID = ID };
            // The change to the selection is left to CheckBoxItemChange. The list is then stored
            // back so a newly created one is kept for the Multi actions. The response is always
            // true.
            ListItem.CheckBoxItemChange(CheckedItem);
            Session["ListSanPham"] = ListItem;
            return Json(true);
        }
        public ActionResult QLDanhMuc()
        {
            // Each visit to the category list drops ListDMSP. Because the category bulk actions
            // redirect here, their selection is cleared after every bulk action.
            Session.Remove("ListDMSP");
            return View(db);
        }
        [HttpGet]
        public ActionResult SuaDM(int id)
        {
            DanhMucSanPham m = db.DanhMucSanPhams.FirstOrDefault(c => c.MaDanhMuc == id);
            ViewBag.ListPublish = new SelectList(new List<Boolean> { true, false });
            ViewBag.ListLoaiDM = new SelectList(db.LoaiDanhMucs.ToList(), "MaLoaiDanhMuc", "TenLoaiDanhMuc");
            return View(m);
        }
        [HttpPost]
        public ActionResult SuaDM(FormCollection Fc, int id)
        {
            // Single throws if no category has this id. STT cannot be changed here, and the
            // category type is read from the "LoaiDanhMuc" key, while ThemDM reads
            // "MaLoaiDanhMuc".
            DanhMucSanPham m = db.DanhMucSanPhams.Single(c => c.MaDanhMuc == id);
            m.TenDanhMuc = Fc["TenDanhMuc"].ToString();
            m.Publish = Boolean.Parse(Fc["Publish"].ToString());
            m.MaLoaiDanhMuc = Int32.Parse(Fc["LoaiDanhMuc"].ToString());
            db.SaveChanges();
            return RedirectToAction("QLDanhMuc");
        }
        public ActionResult DMSPUnPublishMulti()
        {
            SelectMulti ListItem = (SelectMulti)Session["ListDMSP"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    // Category ids are kept in the selection as strings and parsed back here; an
                    // id that is not a number throws FormatException before that row is touched.
                    int id = Int32.Parse(item.ItemID);
                    DanhMucSanPham p = db.DanhMucSanPhams.Single(m => m.MaDanhMuc == id);
                    p.Publish = false;
                    db.SaveChanges();
                }
            }
            return RedirectToAction("QLDanhMuc");
        }
        [HttpGet]
        public ActionResult ThemDM()
        {
            ViewBag.ListPublish = new SelectList(new List<Boolean> { true, false });
            ViewBag.ListLoaiDanhMuc = new SelectList(db.LoaiDanhMucs.ToList(), "MaLoaiDanhMuc", "TenLoaiDanhMuc");
            return View();
        }
        [HttpPost]
        public ActionResult ThemDM(FormCollection Fc)
        {
            DanhMucSanPham m = new DanhMucSanPham();
            m.TenDanhMuc = Fc["TenDanhMuc"].ToString();
            // The sort number STT is set only when a category is created.
            m.STT = Int32.Parse(Fc["STT"].ToString());
            m.Publish = Boolean.Parse(Fc["Publish"].ToString());
            m.MaLoaiDanhMuc = Int32.Parse(Fc["MaLoaiDanhMuc"].ToString());
            db.DanhMucSanPhams.Add(m);
            db.SaveChanges();
            return RedirectToAction("QLDanhMuc");
        }
        public ActionResult DMSPPublishMulti()
        {
            SelectMulti ListItem = (SelectMulti)Session["ListDMSP"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    // Same loop as DMSPUnPublishMulti with Publish set to true; the selection
                    // stays in the session until QLDanhMuc clears it.
                    int id = Int32.Parse(item.ItemID);
                    DanhMucSanPham p = db.DanhMucSanPhams.Single(m => m.MaDanhMuc == id);
                    p.Publish = true;
                    db.SaveChanges();
                }
            }
            return RedirectToAction("QLDanhMuc");
        }
        public ActionResult DMSPDeleteMulti()
        {
            SelectMulti ListItem = (SelectMulti)Session["ListDMSP"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    int id = Int32.Parse(item.ItemID);
                    // Rows are removed one at a time with a save after each, so deletions before a
                    // failing id are kept.
                    DanhMucSanPham p = db.DanhMucSanPhams.Single(m => m.MaDanhMuc == id);
                    db.DanhMucSanPhams.Remove(p);
                    db.SaveChanges();
                }
            }
            return RedirectToAction("QLDanhMuc");
        }
        [HttpPost]
        public JsonResult DMSPCheckItem(String ID)
        {

            SelectMulti ListItem = (SelectMulti)Session["ListDMSP"];
            if (ListItem == null)
            {
                ListItem = new SelectMulti();
            }

            Item CheckedItem = new Item { ItemID = ID };
            ListItem.CheckBoxItemChange(CheckedItem);
            Session["ListDMSP"] = ListItem;
            return Json(true);
        }
        public ActionResult QLNguoiDung()
        {
            return View(db);
        }
        [HttpGet]
        public ActionResult SuaND(String id)
        {
            // The customer is looked up by an exact match on TenDangNhap, without the trimming
            // used for product codes.
            KhachHang m = db.KhachHangs.FirstOrDefault(c => c.TenDangNhap == id);
            ViewBag.ListTP = new SelectList(db.Tinh_TP.ToList(), "MaTinh_TP", "TenTinh_TP");
            return View(m);
        }
        [HttpPost]
        public ActionResult SuaND(FormCollection Fc, String id)
        {
            // The login name is read from the route id, and the form may then change TenDangNhap
            // itself.
            KhachHang m = db.KhachHangs.Single(c => c.TenDangNhap == id);
            m.HoTen = Fc["HoTen"].ToString();
            m.TenDangNhap = Fc["TenDangNhap"].ToString();
            m.MatKhau = Fc["MatKhau"].ToString();
            // Convert.ToDateTime turns a missing NgaySinh into DateTime.MinValue instead of
            // throwing, but int.Parse on a missing MaTinh_TP throws.
            m.NgaySinh = Convert.ToDateTime(Fc["NgaySinh"]);
            m.Email = Fc["Email"].ToString();
            m.SoDT = Fc["SoDT"].ToString();
            m.MaTinh_TP = int.Parse(Fc["MaTinh_TP"]);
            m.DiaChi = Fc["DiaChi"].ToString();
            m.CMT = Fc["CMT"].ToString();
            db.SaveChanges();
            return RedirectToAction("QLNguoiDung");
        }
        public ActionResult NDDeleteMulti()
        {
            SelectMulti ListItem = (SelectMulti)Session["ListND"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    // Customers are matched by exact login name, and Single throws on no match.
                    // ListND is cleared after the loop finishes.
                    KhachHang p = db.KhachHangs.Single(m => m.TenDangNhap == item.ItemID);
                    db.KhachHangs.Remove(p);
                    db.SaveChanges();
                }
                Session.Remove("ListND");
            }
            return RedirectToAction("QLNguoiDung");
        }
        [HttpPost]
        public JsonResult NDCheckItem(String ID)
        {

            // Same toggle pattern as CheckItem, kept under the customer key ListND.
            SelectMulti ListItem = (SelectMulti)Session["ListND"];
            if (ListItem == null)
            {
                ListItem = new SelectMulti();
            }

            Item CheckedItem = new Item { ItemID = ID };
            ListItem.CheckBoxItemChange(CheckedItem);
            Session["ListND"] = ListItem;
            return Json(true);
        }
        public ActionResult QuanTri()
        {
            return View(db);
        }
        [HttpGet]
        public ActionResult Sua(String id)
        {
            // Administrator accounts use the same lookup and province dropdown as customers.
            QuanTri m = db.QuanTris.FirstOrDefault(c => c.TenDangNhap == id);
            ViewBag.ListTP = new SelectList(db.Tinh_TP.ToList(), "MaTinh_TP", "TenTinh_TP");
            return View(m);
        }
        [HttpPost]
        public ActionResult Sua(FormCollection Fc, String id)
        {
            // Same field mapping as SuaND applied to a QuanTri row, including the MinValue
            // fallback for a missing birth date.
            QuanTri m = db.QuanTris.Single(c => c.TenDangNhap == id);
            m.HoTen = Fc["HoTen"].ToString();
            m.TenDangNhap = Fc["TenDangNhap"].ToString();
            m.MatKhau = Fc["MatKhau"].ToString();
            m.NgaySinh = Convert.ToDateTime(Fc["NgaySinh"]);
            m.Email = Fc["Email"].ToString();
            m.SoDT = Fc["SoDT"].ToString();
            m.MaTinh_TP = int.Parse(Fc["MaTinh_TP"]);
            m.DiaChi = Fc["DiaChi"].ToString();
            m.CMT = Fc["CMT"].ToString();
            db.SaveChanges();
            return RedirectToAction("QuanTri");
        }
        public ActionResult QTDeleteMulti()
        {
            SelectMulti ListItem = (SelectMulti)Session["ListQT"];
            if (ListItem != null)
            {
                foreach (Item item in ListItem.ListItem)
                {
                    // Administrators are matched by exact login name; Session["Admin"] is not read
                    // or changed here.
                    QuanTri p = db.QuanTris.Single(m => m.TenDangNhap == item.ItemID);
                    db.QuanTris.Remove(p);
                    db.SaveChanges();
                }
                Session.Remove("ListQT");
            }
            return RedirectToAction("QuanTri");
        }
        [HttpPost]
        public JsonResult QTCheckItem(String ID)
        {

            // Same toggle pattern as CheckItem, kept under the administrator key ListQT.
            SelectMulti ListItem = (SelectMulti)Session["ListQT"];
            if (ListItem == null)
            {
                ListItem = new SelectMulti();
            }

            Item CheckedItem = new Item { ItemID = ID };
            ListItem.CheckBoxItemChange(CheckedItem);
            Session["ListQT"] = ListItem;
            return Json(true);
        }
    }
}
