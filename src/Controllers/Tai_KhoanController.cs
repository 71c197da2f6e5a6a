/*
 * Runs a shop customer's account and cart through MVC actions: registration, sign-in, sign-out,
 * password change and reset, profile edit, order list, cart editing and order submission. Identity
 * lives in Session["User"], which holds the login name set by the sign-in POST. Most account
 * actions send the user home when it is absent, while sign-in, registration and reset send the
 * user home when it is present. The cart is a List<Cart> in Session["Cart"] that the cart actions
 * change in place, and changes are copied into a 30-day "Cart" cookie by WriteCartToCookie. All
 * persistence goes through one StoredProcedure instance, whose integer result codes choose the
 * toast message placed in TempData for the next request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using FenlaTro.Models;

namespace FenlaTro.Controllers
{
    public class Tai_KhoanController : Controller
    {
        //Defined StoredProcedure
        private StoredProcedure sp = new StoredProcedure();
        // GET: Tai_Khoan
        public ActionResult Index()
        {
            if(Session["User"] != null)
            {
                string userID = Session["User"].ToString();
                // The province list fills a dropdown whose value is MaTinh_TP and whose visible
                // text is TenTinh_TP.
                ViewBag.ListTP = new SelectList(sp.GetListProvince(), "MaTinh_TP", "TenTinh_TP");
                KhachHang Info = sp.GetUserByID(userID);  
                return View(Info);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }

        }
        //Account Update
        public ActionResult Cap_Nhat_TK()
        {
            if (Session["User"] != null)
            {
                string userID = Session["User"].ToString();
                // The edit form is pre-filled from a RegisterModels rather than the KhachHang
                // entity used by Index, so the same view model serves both registration and
                // update.
                RegisterModels userInfor = sp.GetRegisterModelsByID(userID);
                ViewBag.ListTP = new SelectList(sp.GetListProvince(), "MaTinh_TP", "TenTinh_TP");
                return View(userInfor);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }

        }
        [HttpPost]
        public ActionResult Cap_Nhat_TK(RegisterModels R)
        {
            if(Session["User"] != null)
            { 
                // The province list is rebuilt before validation because every path below that
                // re-renders the view needs it; passing R.MaTinh_TP keeps the user's chosen
                // province selected.
                ViewBag.ListTP = new SelectList(sp.GetListProvince(), "MaTinh_TP", "TenTinh_TP", R.MaTinh_TP);
                if(ModelState.IsValid)
                {
                    string userID = Session["User"].ToString();
                    // ToastEnable is set for every outcome; a result code other than 3, 2 or 1
                    // sets no Message and simply re-renders the form.
                    TempData["ToastEnable"] = true;
                    // Result 3 redirects to the profile; 2 and 1 report a duplicate ID-card number
                    // or email and break out, so the form is shown again with the posted values.
                    switch (sp.UpdateAccountInfoByID(userID, R))
                    {
                        case 3:
                            TempData["Message"] = "Cập nhật tài khoản thành công!";
                            return RedirectToAction("Index");                           
                        case 2:
                            TempData["Message"] = "Chứng minh thư đã tồn tại!";                            
                            break;
                        case 1:
                            TempData["Message"] = "Email đã tồn tại!";                            
                            break;                     
                    }
                }
                return View(R);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
        //Change Password
        public ActionResult Doi_Mat_Khau()
        {
            if (Session["User"] != null)
                return View();
            else
                return RedirectToAction("Index", "Home");
        }
        [HttpPost]
        public ActionResult Doi_Mat_Khau(ChangePassword CP)
        {
            if (Session["User"] != null)
            {
                if(ModelState.IsValid)
                {
                    string userID = Session["User"].ToString();
                    // The current password is checked before the new one is written; a wrong one
                    // re-renders the form with the posted model and a toast instead of
                    // redirecting.
                    if(sp.isValidPassword(userID, CP.OldPass))
                    {
                        sp.SetPasswordForUserByID(userID, CP.NewPass);
                        TempData["ToastEnable"] = true;
                        TempData["Message"] = "Thay đổi mật khẩu thành công!";
                        return RedirectToAction("Index");
                    }
                    else
                    {
                        TempData["ToastEnable"] = true;
                        TempData["Message"] = "Mật khẩu hiện tại không chính xác";
                        return View(CP);
                    }
                }
                else
                {
                    return View(CP);
                }
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
        // List Order
        public ActionResult DS_Don_Hang()
        {
            if (Session["User"] != null)
            {
                string userID = Session["User"].ToString();
                // Orders are sorted newest-first by descending MaPhieuDatHang, so ids 5, 9, 7 are
                // listed as 9, 7, 5.
                List<PhieuDatHang> ListOrder = sp.GetOrdersByUserID(userID).OrderByDescending(m => m.MaPhieuDatHang).ToList();
                return View(ListOrder);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
        //Cart
        public ActionResult Gio_Hang()
        {
            // No sign-in is required; the view receives whatever Session["Cart"] holds, which is
            // null if no cart was ever stored.
            var Cart = Session["Cart"];
            return View(Cart);
        }
        //Cart Update
        public ActionResult Cap_Nhat_GH()
        {
            var Cart = Session["Cart"];
            return View(Cart);
        }
        [HttpPost]
        public ActionResult Cap_Nhat_GH(List<Cart> LstCart)
        {
            if(ModelState.IsValid)
            {
                try
                {
                    // A post that binds no rows skips straight to the redirect back to the cart.
                    if (LstCart != null)
                    {
                        if (Session["User"] != null)
                        {
                            // The cookie is written from the posted quantities before the session
                            // items are updated, so it already reflects the post even if the loop
                            // below throws.
                            WriteCartToCookie(LstCart);
                        }
                        foreach (var Item in LstCart)
                        {
                            // First throws when a posted MaSanPham is not in the session cart or
                            // the session cart is missing; the catch turns that into a failure
                            // toast, but quantities already copied for earlier items stay changed.
                            var itemInCart = ((List<Cart>)Session["Cart"]).First(m => m.MaSanPham == Item.MaSanPham);
                            itemInCart.SoLuong = Item.SoLuong;
                        }
                    }                    
                }
                catch
                {
                    TempData["ToastEnable"] = true;
                    TempData["Message"] = "Cập nhật giỏ hàng không thành công!";
                }
                
                return RedirectToAction("Gio_Hang");
            }
            else
            {
                // On invalid input the view is rendered with the posted list rather than the
                // session cart.
                return View(LstCart);
            }
            
        }

        //Delete item in Cart
        public ActionResult Xoa_SP_GH(string ID)
        {
            // A missing session cart becomes an empty list, so removal does nothing;
            // FirstOrDefault yields null for an unknown ID and List.Remove(null) then just returns
            // false.
            var LstCart = (List<Cart>)Session["Cart"] ?? new List<Cart>();
            var Item = LstCart.FirstOrDefault( m => m.MaSanPham.Equals(ID) );
            LstCart.Remove(Item);
            if (Session["User"] != null)
            {
                WriteCartToCookie(LstCart);
            }
            // After removal the user lands on the cart edit view, not the read-only cart.
            return RedirectToAction("Cap_Nhat_GH");
        }        
        //Order
        public ActionResult Gui_Don(FormCollection Fc, bool User)
        {            
            List<Cart> Cart = (List<Cart>)Session["Cart"];
            if (User)
            {
                try
                {
                    // Any exception here, including a missing session login or cart, is caught and
                    // turned into a retry toast whose link calls this action again with User=true.
                    string userID = Session["User"].ToString();
                    if (Cart.Count > 0)
                    {
                        // The bill header is created first to obtain its id, then each cart line
                        // is attached to it; if a line fails midway, the header and earlier lines
                        // are already written and the cart is left as it was.
                        int DatHangID = sp.CreateBillForUserByID(userID);
                        foreach(Cart Item in Cart)
                        {
                            sp.AddItemCartToBill(DatHangID, Item);
                        }
                        // Clearing the session list in place and writing the empty list replaces
                        // the stored cart cookie with one holding no items.
                        Cart.Clear();
                        WriteCartToCookie(Cart);
                        TempData["ToastEnable"] = true;
                        TempData["Message"] = "Gửi đơn đặt hàng thành công. Giỏ hàng đã được làm mới!<br>Click để xem danh sách đơn hàng.";
                        // LinkToast makes the toast clickable, here pointing to the order list.
                        TempData["LinkToast"] = Url.Action("DS_Don_Hang", "Tai_Khoan");
                        return RedirectToAction("Index", "Home");
                    }
                    else
                    {
                        TempData["ToastEnable"] = true;
                        TempData["Message"] = "Không thể gửi đơn đặt hàng!<br>Giỏ hàng rỗng.";
                    }
                }
                catch
                {
                    TempData["ToastEnable"] = true;
                    TempData["Message"] = "Có lỗi. Không thể gửi đơn đặt hàng!<br>Click để gửi lại.";
                    TempData["LinkToast"] = Url.Action("Gui_Don", "Tai_Khoan", new { User = true });
                }
                return RedirectToAction("Gio_Hang");
            }
            else
            {
                string HoTen = Fc["HoTen"]; 
                string Email = Fc["Email"];
                string CMT = Fc["CMT"];
                string SDT = Fc["SDT"];
                string DiaChi = Fc["DiaChi"];
                // The cart must be non-empty and all five fields non-empty; otherwise nothing is
                // written and the user is sent back to the cart.
                if (Cart != null && Cart.Count > 0 && !string.IsNullOrEmpty(HoTen) && !string.IsNullOrEmpty(Email) && !string.IsNullOrEmpty(CMT) && !string.IsNullOrEmpty(SDT) && !string.IsNullOrEmpty(DiaChi))
                {
                    int DatHangID = sp.CreateBillByInfo(HoTen, Email, CMT, SDT, DiaChi);
                    foreach (Cart Item in Cart)
                    {
                        sp.AddItemCartToBill(DatHangID, Item);
                    }
                    Cart.Clear();
                    // This guest path also writes the emptied cart cookie, even though no one is
                    // signed in.
                    WriteCartToCookie(Cart);
                    TempData["ToastEnable"] = true;
                    TempData["Message"] = "Gửi đơn đặt hàng thành công. Giỏ hàng đã được làm mới!";
                }
                else
                {
                    TempData["ToastEnable"] = true;
                    TempData["Message"] = "Gửi đơn đặt hàng không thành công. Nhập thông tin chưa đầy đủ!";
                    return RedirectToAction("Gio_Hang");
                }                   
                return RedirectToAction("Index", "Home");
            }
        }

        /// <summary>
        /// Each product id becomes a key of the multi-value "Cart" cookie with its quantity as
        /// value, so items (A,2) and (B,1) give A=2&amp;B=1; the whole cookie is replaced on each
        /// call and lasts 30 days.
        /// </summary>
        private void WriteCartToCookie(List<Cart> LCart)
        {
            HttpCookie cookie = new HttpCookie("Cart");
            foreach (var Item in LCart)
            {
                cookie.Values.Add(Item.MaSanPham, Item.SoLuong.ToString());
            }
            cookie.Expires = DateTime.Now.AddDays(30);
            Response.Cookies.Add(cookie);
        }
        //Forgot Password 
        public ActionResult Quen_Mat_Khau()
        {
            if (Session["User"] != null)
                return RedirectToAction("Index", "Home");
            else
                return View();
        }
        [HttpPost]
        public ActionResult Quen_Mat_Khau(ForgotPassword F)
        {
            if (Session["User"] == null)
            {
                if (ModelState.IsValid)
                {
                    // The password is reset only when the user id, email and ID number pass
                    // isValidToChangePass; success sends the user to the sign-in page.
                    if (sp.isValidToChangePass(F.UserID, F.Email, F.CMT))
                    {
                        sp.SetPasswordForUserByID(F.UserID, F.NewPass);
                        TempData["ToastEnable"] = true;
                        TempData["Message"] = "Thay đổi mật khẩu thành công!";
                        return RedirectToAction("Dang_Nhap");
                    }
                    else
                    {
                        TempData["ToastEnable"] = true;
                        TempData["Message"] = "Thông tin không chính xác!";
                        return View(F);
                    }
                }
                else
                    return View(F);
            }
            else
                return RedirectToAction("Index", "Home");
        }

        //Register Action
        public ActionResult Dang_Ky()
        {
            // The dropdown is built before the sign-in check, so it is computed even when the
            // request is redirected.
            ViewBag.ListTP = new SelectList(sp.GetListProvince(), "MaTinh_TP", "TenTinh_TP");
            if (Session["User"] != null)
                return RedirectToAction("Index", "Home");
            else
                return View();
        }
        [HttpPost]
        public ActionResult Dang_Ky(RegisterModels R)
        {
            if (Session["User"] == null)
            {
                ViewBag.ListTP = new SelectList(sp.GetListProvince(), "MaTinh_TP", "TenTinh_TP", R.MaTinh_TP);
                if (ModelState.IsValid)
                {                                       
                    TempData["ToastEnable"] = true;
                    // Result 3 redirects home with a toast linking to sign-in; 2, 1 and 0 report
                    // an ID number, email or login name already in use and break out to re-show
                    // the form.
                    switch (sp.AddUserByRegisterModel(R))
                    {
                        case 3:                            
                            TempData["Message"] = "Đăng ký thành công.<br>Click để đăng nhập!";
                            TempData["LinkToast"] = Url.Action("Dang_Nhap", "Tai_Khoan");
                            return RedirectToAction("Index", "Home");                                                       
                        case 2:
                            TempData["Message"] = "Chứng minh thư đã có người sử dụng!";                            
                            break;
                        case 1:
                            TempData["Message"] = "Email đã có người sử dụng!";                            
                            break;
                        case 0:
                            TempData["Message"] = "Tên đăng nhập đã có người sử dụng.<br>Hãy chọn một tên khác!";
                            break;
                    }
                }                
                return View(R);
            }
            else
                return RedirectToAction("Index", "Home");
        }

        //Login Action
        public ActionResult Dang_Nhap(string UrlReferer)
        {
            // Without an explicit UrlReferer the current request URL is remembered and handed to
            // the view, so the POST can send the user back to that address after signing in.
            if(UrlReferer == null)
            {
                ViewBag.UrlReferer = Request.Url.OriginalString;
            }
            else
            {
                ViewBag.UrlReferer = UrlReferer;
            }
            if (Session["User"] != null)
                return RedirectToAction("Index", "Home");
            else
                return View();
        }
        [HttpPost]
        public ActionResult Dang_Nhap(FormCollection Fc, string UrlReferer)
        {
            ViewBag.UrlReferer = UrlReferer;
            string User = Fc["TenDangNhap"];
            string Pass = Fc["MatKhau"];
            string Remember = Fc["GhiNho"];
            // The overload taking a password is treated as a credential check: a null result means
            // the login failed.
            var UserInfo = sp.GetUserByID(User, Pass);
            if (UserInfo != null)
            {
                // The login name itself is stored, and the other actions pass it to sp as the user
                // id.
                Session.Add("User", User);
                // A checked remember box adds a 30-day "Login" cookie holding the user name and,
                // if a session cart exists, copies it to the cart cookie too.
                if (Remember.Contains("true"))
                {
                    if(Session["Cart"] != null)
                        WriteCartToCookie((List<Cart>)Session["Cart"]);
                    HttpCookie cookie = new HttpCookie("Login");
                    cookie.Values.Add("User", User);
                    cookie.Expires = DateTime.Now.AddDays(30);
                    Response.Cookies.Add(cookie);
                }
            }
            else
            {                
                TempData["ToastEnable"] = true;
                TempData["Message"] = "Tên đăng nhập hoặc mật khẩu không chính xác. Quên mật khẩu?<br>Click để lấy lại mật khẩu!";
                TempData["LinkToast"] = Url.Action("Quen_Mat_Khau", "Tai_Khoan");         
            }
            // Success and failure leave through the same redirect; only URLs accepted by
            // IsUrlOfThisSite are followed, anything else goes home.
            if (IsUrlOfThisSite(UrlReferer))
                return Redirect(UrlReferer);
            return RedirectToAction("Index", "Home");
        }

        private bool IsUrlOfThisSite(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            if (Url.IsLocalUrl(url))
                return true;
            Uri target;
            return Uri.TryCreate(url, UriKind.Absolute, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }

        //Logout action
        public ActionResult Dang_Xuat()
        {
            if(Session["User"] != null)
            {
                HttpCookie cookie;
                if (Request.Cookies["Login"] != null)
                {
                    cookie = Request.Cookies["Login"];
                    // A cookie is removed by sending it back with an expiry date in the past,
                    // which makes the browser delete it.
                    cookie.Expires = DateTime.Now.AddDays(-1);
                    Response.Cookies.Add(cookie);
                }
                if (Request.Cookies["Cart"] != null)
                {
                    cookie = Request.Cookies["Cart"];
                    cookie.Expires = DateTime.Now.AddDays(-1);
                    Response.Cookies.Add(cookie);
                }                          
                if (Session["User"] != null)
                    Session.Remove("User");
                try
                {
                    // Request.UrlReferrer is null when the request carried no Referer header; the
                    // resulting exception falls back to the home page.
                    return Redirect(Request.UrlReferrer.OriginalString);
                }
                catch
                {
                    return RedirectToAction("Index", "Home");
                }
                
            }
            else
                return RedirectToAction("Index", "Home");
        }
    }
}
