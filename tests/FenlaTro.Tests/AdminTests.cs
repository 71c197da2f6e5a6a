/*
 * Drives the admin pages of a running site over HTTP: login and logout, products, paging,
 * catalogs, customers and admins. Each test logs in through Site.Admin, changes rows in the shared
 * database, then reads public pages or Ajax JSON to see the effect. Bulk actions follow one order:
 * post an id to a CheckItem action to select it, then GET the matching Multi action.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using static FenlaTro.Tests.Site;

namespace FenlaTro.Tests
{
    /// <summary>
    /// Part of the "Site" collection, so its tests share one running site and database and never
    /// run in parallel with the collection's other classes.
    /// </summary>
    [Collection("Site")]
    public class AdminTests
    {
        /// <summary>
        /// Posts a product form to /Admin/ThemSP with fixed values, plus one file when picture is
        /// given, and fails the test unless the status is a success.
        /// </summary>
        static void AddProduct(HttpClient c, string id, byte[] picture = null)
        {
            var form = new MultipartFormDataContent();
            // The string holds alternating name|value pairs, and empty values such as "GhiChu||"
            // are sent as empty strings. The trailing "AnhDaiDien|" keeps the count even, so
            // fields[i + 1] always exists.
            var fields = ("MaSanPham|" + id + "|TenSanPham|Máy " + id + "|Dongia|2500000|GhiChu||MoTa||MauSac|Đen|BaoHanh|12 tháng|TinhNangNoiBat||BangTan||ChieuDai|150.5|ChieuRong|70|ChieuCao|8|TrongLuong|160" +
                "|KichThuocManHinh||DoPhanGiai||TinhNangKhac||AmBao||DanhBaLuuTru||BoNhoTrong||HoTroThenho||NgayPhatHanh|2020-05-06|Publish|True|SPNoiBat|False|JackAudio|True|LoaNgoai|True" +
                "|GPRS|True|EDGE|True|C3G|False|MaDanhMuc|1|MaTinhTrang|1|MaTrangThaiPhatHanh|1|MaKieuManHinh|1|MaCamUng|1|MaKieuDang|1|MaLoaiBanPhim|1|AnhDaiDien|").Split('|');
            for (int i = 0; i < fields.Length; i += 2) form.Add(new StringContent(fields[i + 1]), fields[i]);
            if (picture != null) form.Add(new ByteArrayContent(picture), "Files", "anh.jpg");
            Assert.True(c.PostAsync("/Admin/ThemSP", form).Result.IsSuccessStatusCode);
        }

        [Fact]
        public void AdminLoginAndLogout()
        {
            var c = Client();
            // After a wrong password the error shows, and an unauthenticated /Admin ends on the
            // login page after redirects.
            Assert.Contains("Sai tên đăng nhập hoặc mật khẩu!", Post(c, "/Admin/Dang_Nhap", "txtID", "admin", "txtPW", "sai"));
            Assert.Equal("/Admin/Dang_Nhap", Final(c, "/Admin"));
            Assert.Contains("Quản trị (admin)", Post(c, "/Admin/Dang_Nhap", "txtID", "admin", "txtPW", "admin123"));
            // Logout redirects to the login page, and later admin pages redirect there too.
            Assert.Equal("/Admin/Dang_Nhap", Final(c, "/Admin/Dang_Xuat"));
            Assert.Equal("/Admin/Dang_Nhap", Final(c, "/Admin/QLNguoiDung"));
        }

        [Fact]
        public void AddProductWithPicture()
        {
            var c = Admin();
            // Arbitrary bytes; the last check expects the served image to equal them exactly.
            var picture = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            AddProduct(c, "THEM01", picture);
            var detail = Get(c, "/San_Pham/CT_SanPham/THEM01");
            Assert.Contains("Máy THEM01", detail);
            Assert.Contains("2,500,000 VNĐ", detail);
            Assert.Contains("Máy THEM01", Get(c, "/San_Pham/DM_SanPham/1"));
            // The test expects the upload saved under category 1's folder and named after the
            // product id.
            Assert.Contains("src=\"/Images/DienThoai/Samsung/THEM01.jpg\"", detail);
            Assert.Equal(picture, c.GetByteArrayAsync("/Images/DienThoai/Samsung/THEM01.jpg").Result);
        }

        [Fact]
        public void EditProductShowsOnDetailPage()
        {
            var c = Admin();
            // Seeded NK01 has price 1000000 before the edit.
            Assert.Contains("value=\"1000000\"", Get(c, "/Admin/SuaSP/NK01"));
            // Keeps the name "Nokia 3310", publication and category 2, which other tests in the
            // collection rely on; only the price, HeDieuHanh and image path change.
            Post(c, "/Admin/SuaSP/NK01", "MaSanPham", "NK01", "TenSanPham", "Nokia 3310", "Dongia", "1100000", "Publish", "True", "SPNoiBat", "True",
                "MaDanhMuc", "2", "AnhDaiDien", "/Images/DienThoai/Nokia/NK01.png", "HeDieuHanh", "Series 30+ mới");
            var detail = Get(c, "/San_Pham/CT_SanPham/NK01");
            Assert.Contains("1,100,000 VNĐ", detail);
            Assert.Contains("Series 30+ mới", detail);
            Assert.Contains("/Images/DienThoai/Nokia/NK01.png", detail);
        }

        [Fact]
        public void UnpublishPublishAndDeleteSelectedProducts()
        {
            var c = Admin();
            AddProduct(c, "CHON01");
            AddProduct(c, "CHON02");
            // Each CheckItem adds one id to the selection that the Multi actions act on.
            Post(c, "/Admin/CheckItem", "ID", "CHON01");
            Post(c, "/Admin/CheckItem", "ID", "CHON02");
            Get(c, "/Admin/UnPublishMulti");
            Assert.Equal("/", Final(c, "/San_Pham/CT_SanPham/CHON02"));
            Get(c, "/Admin/PublishMulti");
            Assert.Contains("Máy CHON02", Get(c, "/San_Pham/CT_SanPham/CHON02"));
            var before = Get(c, "/Admin");
            Get(c, "/Admin/DeleteMulti");
            // The admin index shows "Sản phẩm</a>: n", and deleting two products must lower n by
            // exactly 2.
            Assert.Equal(Count(before, "Sản phẩm") - 2, Count(Get(c, "/Admin"), "Sản phẩm"));
            Assert.Equal("/", Final(c, "/San_Pham/CT_SanPham/CHON01"));
            Get(c, "/Admin/PublishMulti");
        }

        /// <summary>
        /// Reads the number after "what&lt;/a&gt;: ", so "Sản phẩm&lt;/a&gt;: 12" gives 12. With no
        /// match the group is empty and int.Parse throws FormatException.
        /// </summary>
        static int Count(string adminIndex, string what)
        {
            return int.Parse(Regex.Match(adminIndex, what + @"</a>: (\d+)").Groups[1].Value);
        }

        [Fact]
        public void ProductPagerReachesSixthProduct()
        {
            var c = Admin();
            // Nokia 8.1 must be on the second page of the product list, not the first.
            Assert.DoesNotContain("Nokia 8.1", Get(c, "/Admin/QLSanpham"));
            Assert.Contains("Nokia 8.1", Get(c, "/Admin/QLSanpham?page=2"));
        }

        [Fact]
        public void AddEditPublishAndDeleteCatalog()
        {
            var c = Admin();
            Post(c, "/Admin/ThemDM", "TenDanhMuc", "Sạc", "STT", "5", "Publish", "True", "MaLoaiDanhMuc", "2");
            // Finds the new catalog's id in the JSON, so "MaDanhMuc":7,"TenDanhMuc":"Sạc" gives
            // "7".
            var id = Regex.Match(Get(c, "/Ajax/GetListCatalogByTypeID?id=2"), @"""MaDanhMuc"":(\d+),""TenDanhMuc"":""Sạc""").Groups[1].Value;
            Assert.Contains("value=\"2\" selected=\"selected\"", Get(c, "/Admin/SuaDM/" + id));
            Assert.Contains("Sạc dự phòng", Post(c, "/Admin/SuaDM/" + id, "TenDanhMuc", "Sạc dự phòng", "Publish", "False", "LoaiDanhMuc", "2"));
            // Unpublished catalogs leave this list, and checking for "Sạc" also covers "Sạc dự
            // phòng".
            Assert.DoesNotContain("Sạc", Get(c, "/Ajax/GetListCatalogByTypeID?id=2"));
            // The id is selected again before each bulk action.
            Post(c, "/Admin/DMSPCheckItem", "ID", id);
            Get(c, "/Admin/DMSPPublishMulti");
            Assert.Contains("Sạc dự phòng", Get(c, "/Ajax/GetListCatalogByTypeID?id=2"));
            Post(c, "/Admin/DMSPCheckItem", "ID", id);
            Get(c, "/Admin/DMSPUnPublishMulti");
            Assert.DoesNotContain("Sạc", Get(c, "/Ajax/GetListCatalogByTypeID?id=2"));
            Post(c, "/Admin/DMSPCheckItem", "ID", id);
            Assert.DoesNotContain("Sạc", Get(c, "/Admin/DMSPDeleteMulti"));
        }

        [Fact]
        public void EditAndDeleteCustomer()
        {
            var c = Admin();
            // Registered from a separate client, so the admin session is untouched.
            Register(Client(), "xoakh");
            var edited = Post(c, "/Admin/SuaND/xoakh", "TenDangNhap", "xoakh", "HoTen", "Khách Đã Sửa", "MatKhau", "mk2", "NgaySinh", "1999-09-09", "Email", "xoakh@thu.vn",
                "SoDT", "1", "MaTinh_TP", "2", "DiaChi", "3 Phố Huế", "CMT", "cmtxoakh");
            Assert.Contains("Khách Đã Sửa", edited);
            // Logging in with mk2 shows the edit also changed the password.
            Assert.Contains("/Tai_Khoan\">xoakh</a>", Login(Client(), "xoakh", "mk2"));
            Post(c, "/Admin/NDCheckItem", "ID", "xoakh");
            Assert.DoesNotContain("xoakh", Get(c, "/Admin/NDDeleteMulti"));
            Get(c, "/Admin/NDDeleteMulti");
        }

        [Fact]
        public void EditAndDeleteAdmin()
        {
            var c = Admin();
            // Seeded admin quanly has birth date 1992-02-02, rendered in yyyy-MM-dd form.
            Assert.Contains("value=\"1992-02-02\"", Get(c, "/Admin/Sua/quanly"));
            var edited = Post(c, "/Admin/Sua/quanly", "TenDangNhap", "quanly", "HoTen", "Quản Lý Mới", "MatKhau", "ql2", "NgaySinh", "1992-02-02", "Email", "ql@thu.vn",
                "SoDT", "1", "MaTinh_TP", "3", "DiaChi", "5 Bạch Đằng", "CMT", "1");
            Assert.Contains("Quản Lý Mới", edited);
            Assert.Contains("Quản trị (quanly)", Post(Client(), "/Admin/Dang_Nhap", "txtID", "quanly", "txtPW", "ql2"));
            Post(c, "/Admin/QTCheckItem", "ID", "quanly");
            Assert.DoesNotContain("quanly", Get(c, "/Admin/QTDeleteMulti"));
            Get(c, "/Admin/QTDeleteMulti");
        }
    }
}
