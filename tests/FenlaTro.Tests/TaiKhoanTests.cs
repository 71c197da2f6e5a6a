/*
 * Covers the customer account flows against the shared site: registration, login and logout,
 * remembered login, the session cart, ordering as member or guest, updating the account, and
 * changing or resetting a password. Each test registers its own user names, so tests sharing the
 * one database don't collide. Seeded customer khach is only logged in or used for its email.
 */
using System;
using System.Net;
using Xunit;
using static FenlaTro.Tests.Site;

namespace FenlaTro.Tests
{
    [Collection("Site")]
    public class TaiKhoanTests
    {
        [Fact]
        public void RegisterRefusesTakenNameAndEmptyField()
        {
            Assert.Contains("Đăng ký thành công", Register(Client(), "dangky1"));
            // A second registration with the same name is refused.
            Assert.Contains("Tên đăng nhập đã có người sử dụng", Register(Client(), "dangky1"));
            // A blank HoTen fails Required, whose message names the field "Họ tên".
            var empty = Register(Client(), "dangky2", "");
            Assert.Contains("Vui lòng nhập Họ tên", empty);
            Assert.DoesNotContain("Đăng ký thành công", empty);
            var c = Client();
            // Mismatched passwords trip Compare.
            Assert.Contains("Mật khẩu xác nhận không khớp", Post(c, "/Tai_Khoan/Dang_Ky", "UserID", "dangky3", "Password", "a", "ConfirmPassword", "b"));
        }

        [Fact]
        public void LoginWithWrongThenRightPasswordThenLogout()
        {
            var c = Client();
            Assert.Contains("Tên đăng nhập hoặc mật khẩu không chính xác", Login(c, "khach", "sai"));
            // A logged-in page links the user name to /Tai_Khoan.
            Assert.Contains("/Tai_Khoan\">khach</a>", Login(c, "khach", "123456"));
            var after = Get(c, "/Tai_Khoan/Dang_Xuat");
            Assert.DoesNotContain("/Tai_Khoan\">khach</a>", after);
            Assert.Contains("/Tai_Khoan/Dang_Nhap", after);
        }

        [Fact]
        public void RememberedCustomerKeepsLoginAndCartInNewSession()
        {
            // This container collects every cookie the site sets.
            var all = new CookieContainer();
            var c = Client(all);
            Register(c, "ghinho");
            // With remember=true the test expects the site to set the "Login" cookie.
            Login(c, "ghinho", "matkhau", true);
            Get(c, "/San_Pham/Dat_Hang/SS02");
            // Only Login and Cart are copied, leaving out the session cookie. The next request
            // therefore starts a new session, and Session_Start must restore the user and cart
            // from these cookies.
            var jar = new CookieContainer();
            foreach (Cookie k in all.GetCookies(new Uri(Url)))
                if (k.Name == "Login" || k.Name == "Cart") jar.Add(k);
            var cart = Get(Client(jar), "/Tai_Khoan/Gio_Hang");
            Assert.Contains("/Tai_Khoan\">ghinho</a>", cart);
            Assert.Contains("Samsung Galaxy A20", cart);
        }

        [Fact]
        public void CartChangeQuantityAndRemove()
        {
            var c = Client();
            Get(c, "/San_Pham/Dat_Hang/SS01");
            Get(c, "/San_Pham/Dat_Hang/TN01");
            // The edit form names the second item's field "[1].SoLuong", indexed from 0.
            Assert.Contains("[1].SoLuong", Get(c, "/Tai_Khoan/Cap_Nhat_GH"));
            // SS01 at 3,000,000 × 3 = 9,000,000, plus TN01 at 1,500,000 × 1, totals 10,500,000
            // VNĐ.
            var cart = Post(c, "/Tai_Khoan/Cap_Nhat_GH", "[0].MaSanPham", "SS01", "[0].SoLuong", "3", "[1].MaSanPham", "TN01", "[1].SoLuong", "1");
            Assert.Contains("9,000,000", cart);
            Assert.Contains("10,500,000 VNĐ", cart);
            cart = Get(c, "/Tai_Khoan/Xoa_SP_GH/TN01");
            Assert.DoesNotContain("Tai nghe Bluetooth Sony", cart);
            Assert.Contains("Samsung Galaxy A10", cart);
        }

        [Fact]
        public void CustomerOrderAppearsInOrderList()
        {
            var c = Client();
            Register(c, "dathang");
            Login(c, "dathang", "matkhau");
            Get(c, "/San_Pham/Dat_Hang/SS03");
            // Ordering SS03 twice gives quantity 2, seen as "Samsung Galaxy S10: 2".
            Get(c, "/San_Pham/Dat_Hang/SS03");
            // User=true takes contact details from the logged-in account, and a successful order
            // empties the cart.
            Assert.Contains("Gửi đơn đặt hàng thành công", Get(c, "/Tai_Khoan/Gui_Don?User=true"));
            var orders = Get(c, "/Tai_Khoan/DS_Don_Hang");
            Assert.Contains("Chưa xử lý", orders);
            Assert.Contains("Samsung Galaxy S10: 2", orders);
            Assert.Contains("Giỏ hàng rỗng", Get(c, "/Tai_Khoan/Gio_Hang"));
        }

        [Fact]
        public void GuestOrderNeedsEveryField()
        {
            var c = Client();
            Get(c, "/San_Pham/Dat_Hang/NK01");
            // An empty Email is refused just like missing fields.
            Assert.Contains("Nhập thông tin chưa đầy đủ", Post(c, "/Tai_Khoan/Gui_Don?User=false", "HoTen", "Khách lạ", "Email", "", "CMT", "1", "SDT", "1", "DiaChi", "1"));
            Assert.Contains("Nhập thông tin chưa đầy đủ", Post(c, "/Tai_Khoan/Gui_Don?User=false", "HoTen", "Khách lạ"));
            // A refused order leaves the cart as it was.
            Assert.Contains("Nokia 3310", Get(c, "/Tai_Khoan/Gio_Hang"));
            Assert.Contains("Gửi đơn đặt hàng thành công", Post(c, "/Tai_Khoan/Gui_Don?User=false", "HoTen", "Khách lạ", "Email", "la@thu.vn", "CMT", "1", "SDT", "1", "DiaChi", "1"));
            Assert.Contains("Giỏ hàng rỗng", Get(c, "/Tai_Khoan/Gio_Hang"));
            // A new client's empty cart is refused even with every field filled.
            Assert.Contains("Nhập thông tin chưa đầy đủ", Post(Client(), "/Tai_Khoan/Gui_Don?User=false", "HoTen", "Khách lạ", "Email", "la@thu.vn", "CMT", "1", "SDT", "1", "DiaChi", "1"));
        }

        [Fact]
        public void UpdateAccountRefusesAnotherCustomersEmail()
        {
            var c = Client();
            Register(c, "capnhat");
            Login(c, "capnhat", "matkhau");
            Assert.Contains("value=\"2000-01-02\"", Get(c, "/Tai_Khoan/Cap_Nhat_TK"));
            // Alternating name and value pairs, so index 9 holds the Email value.
            string[] form = { "UserID", "capnhat", "Password", "******", "ConfirmPassword", "******", "HoTen", "Tên Mới", "Email", "khach@fenlatro.vn",
                "NgaySinh", "2001-03-04", "SoDT", "0911111111", "DiaChi", "2 Hùng Vương", "CMT", "cmtcapnhat", "MaTinh_TP", "3" };
            Assert.Contains("Email đã tồn tại!", Post(c, "/Tai_Khoan/Cap_Nhat_TK", form));
            form[9] = "moi@thu.vn";
            var info = Post(c, "/Tai_Khoan/Cap_Nhat_TK", form);
            Assert.Contains("Cập nhật tài khoản thành công", info);
            Assert.Contains("Tên Mới", info);
            // MaTinh_TP 3 is expected to show as Đà Nẵng after the address.
            Assert.Contains("2 Hùng Vương, Đà Nẵng", info);
        }

        [Fact]
        public void ChangePasswordChecksOldPassword()
        {
            var c = Client();
            Register(c, "doimk");
            Login(c, "doimk", "matkhau");
            Assert.Contains("Mật khẩu hiện tại không chính xác", Post(c, "/Tai_Khoan/Doi_Mat_Khau", "OldPass", "sai", "NewPass", "moi"));
            Assert.Contains("Thay đổi mật khẩu thành công", Post(c, "/Tai_Khoan/Doi_Mat_Khau", "OldPass", "matkhau", "NewPass", "moi"));
            Get(c, "/Tai_Khoan/Dang_Xuat");
            // Logging in with the new password after logout proves the change was saved.
            Assert.Contains("/Tai_Khoan\">doimk</a>", Login(c, "doimk", "moi"));
        }

        [Fact]
        public void ForgotPasswordNeedsMatchingDetails()
        {
            var c = Client();
            Register(c, "quenmk");
            // Register derives CMT as "cmt" + id, so "cmtquenmk" matches and "sai" does not.
            Assert.Contains("Thông tin không chính xác!", Post(c, "/Tai_Khoan/Quen_Mat_Khau", "UserID", "quenmk", "Email", "quenmk@thu.vn", "CMT", "sai", "NewPass", "moi"));
            Assert.Contains("Thay đổi mật khẩu thành công", Post(c, "/Tai_Khoan/Quen_Mat_Khau", "UserID", "quenmk", "Email", "quenmk@thu.vn", "CMT", "cmtquenmk", "NewPass", "moi"));
            Assert.Contains("/Tai_Khoan\">quenmk</a>", Login(c, "quenmk", "moi"));
        }
    }
}
