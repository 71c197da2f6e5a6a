-- Cơ sở dữ liệu FenlaTro (SQLite thay cho SQL Server): các bảng và dữ liệu mẫu
CREATE TABLE AnhSanPham (MaAnh INT NOT NULL, PRIMARY KEY (MaAnh));
CREATE TABLE Banner (MaBanner INT NOT NULL, PRIMARY KEY (MaBanner));
CREATE TABLE CamUng (MaCamUng INT NOT NULL, TenCamUng nvarchar, PRIMARY KEY (MaCamUng));
CREATE TABLE CT_PhieuDatHang (MaPhieuDatHang INT NOT NULL, MaSanPham nvarchar NOT NULL, SoLuong INT NOT NULL, PRIMARY KEY (MaPhieuDatHang, MaSanPham), FOREIGN KEY (MaPhieuDatHang) REFERENCES PhieuDatHang (MaPhieuDatHang), FOREIGN KEY (MaSanPham) REFERENCES SanPham (MaSanPham));
CREATE TABLE DanhMucSanPham (MaDanhMuc INTEGER PRIMARY KEY AUTOINCREMENT, TenDanhMuc nvarchar, STT INT, Publish bit NOT NULL, MaLoaiDanhMuc INT NOT NULL, Folder nvarchar, FOREIGN KEY (MaLoaiDanhMuc) REFERENCES LoaiDanhMuc (MaLoaiDanhMuc));
CREATE TABLE KhachHang (TenDangNhap nvarchar NOT NULL, MatKhau nvarchar, HoTen nvarchar, NgaySinh datetime NOT NULL, Email nvarchar, SoDT nvarchar, MaTinh_TP INT NOT NULL, DiaChi nvarchar, CMT nvarchar, PRIMARY KEY (TenDangNhap), FOREIGN KEY (MaTinh_TP) REFERENCES Tinh_TP (MaTinh_TP));
CREATE TABLE KieuDang (MaKieuDang INT NOT NULL, TenKieuDang nvarchar, PRIMARY KEY (MaKieuDang));
CREATE TABLE KieuManHinh (MaKieuManHinh INT NOT NULL, TenKieuManHinh nvarchar, PRIMARY KEY (MaKieuManHinh));
CREATE TABLE LoaiBanPhim (MaLoaiBanPhim INT NOT NULL, TenLoaiBanPhim nvarchar, PRIMARY KEY (MaLoaiBanPhim));
CREATE TABLE LoaiDanhMuc (MaLoaiDanhMuc INT NOT NULL, TenLoaiDanhMuc nvarchar, PRIMARY KEY (MaLoaiDanhMuc));
CREATE TABLE PhieuDatHang (MaPhieuDatHang INTEGER PRIMARY KEY AUTOINCREMENT, TenDangNhapKH nvarchar, NgayLapPhieu datetime NOT NULL, MaTrangThai INT NOT NULL, HoTen nvarchar, Email nvarchar, CMT nvarchar, SoDT nvarchar, DiaChi nvarchar, FOREIGN KEY (MaTrangThai) REFERENCES TrangThaiPhieuDatHang (MaTrangThai));
CREATE TABLE QuanTri (TenDangNhap nvarchar NOT NULL, MatKhau nvarchar, HoTen nvarchar, NgaySinh datetime NOT NULL, Email nvarchar, SoDT nvarchar, MaTinh_TP INT NOT NULL, DiaChi nvarchar, CMT nvarchar, PRIMARY KEY (TenDangNhap), FOREIGN KEY (MaTinh_TP) REFERENCES Tinh_TP (MaTinh_TP));
CREATE TABLE SanPham (MaSanPham nvarchar NOT NULL, TenSanPham nvarchar, DonGia INT NOT NULL, GhiChu nvarchar, Publish bit NOT NULL, SPNoiBat bit NOT NULL, MoTa nvarchar, MauSac nvarchar, MaTinhTrang INT, BaoHanh nvarchar, TinhNangNoiBat nvarchar, MaTrangThaiPhatHanh INT, NgayPhatHanh datetime, BangTan nvarchar, ChieuDai real, ChieuRong real, ChieuCao real, TrongLuong real, MaKieuManHinh INT, KichThuocManHinh nvarchar, DoPhanGiai nvarchar, MaCamUng INT, TinhNangKhac nvarchar, AmBao nvarchar, JackAudio bit, LoaNgoai bit, DanhBaLuuTru nvarchar, BoNhoTrong nvarchar, HoTroTheNho nvarchar, GPRS bit, EDGE bit, C3G bit, TrinhDuyetWeb nvarchar, GPS bit, Bluetooth bit, Wifi bit, HongNgoai bit, USB nvarchar, MayAnhChinh nvarchar, MayAnhPhu nvarchar, DinhDangNhac nvarchar, DinhDangPhim nvarchar, Radio bit, UngDung nvarchar, HoTroJava bit, HoTroNhieuSim bit, MaKieuDang INT, HeDieuHanh nvarchar, Chip nvarchar, RAM nvarchar, NgonNgu nvarchar, MaLoaiBanPhim INT, Pin nvarchar, PhuKienKemTheo nvarchar, QuaTang nvarchar, MaDanhMuc INT, AnhDaiDien nvarchar, PRIMARY KEY (MaSanPham), FOREIGN KEY (MaDanhMuc) REFERENCES DanhMucSanPham (MaDanhMuc), FOREIGN KEY (MaTinhTrang) REFERENCES TinhTrang (MaTinhTrang), FOREIGN KEY (MaTrangThaiPhatHanh) REFERENCES TrangThaiPhatHanh (MaTrangThai), FOREIGN KEY (MaKieuManHinh) REFERENCES KieuManHinh (MaKieuManHinh), FOREIGN KEY (MaCamUng) REFERENCES CamUng (MaCamUng), FOREIGN KEY (MaKieuDang) REFERENCES KieuDang (MaKieuDang), FOREIGN KEY (MaLoaiBanPhim) REFERENCES LoaiBanPhim (MaLoaiBanPhim));
CREATE TABLE sysdiagram (diagram_id INT NOT NULL, PRIMARY KEY (diagram_id));
CREATE TABLE Tinh_TP (MaTinh_TP INT NOT NULL, TenTinh_TP nvarchar, PRIMARY KEY (MaTinh_TP));
CREATE TABLE TinhTrang (MaTinhTrang INT NOT NULL, TenTinhTrang nvarchar, PRIMARY KEY (MaTinhTrang));
CREATE TABLE TrangThaiPhatHanh (MaTrangThai INT NOT NULL, TenTrangThai nvarchar, PRIMARY KEY (MaTrangThai));
CREATE TABLE TrangThaiPhieuDatHang (MaTrangThai INT NOT NULL, TenTrangThai nvarchar, PRIMARY KEY (MaTrangThai));
CREATE TABLE YKienKhachHang (MaYKien INTEGER PRIMARY KEY AUTOINCREMENT, MaSanPham nvarchar NOT NULL, TenDangNhapKH nvarchar, NoiDung nvarchar, ThoiGian datetime NOT NULL, FOREIGN KEY (MaSanPham) REFERENCES SanPham (MaSanPham));
INSERT INTO LoaiDanhMuc VALUES (1, 'Điện thoại'), (2, 'Phụ kiện');
INSERT INTO DanhMucSanPham VALUES (1, 'Samsung', 1, 1, 1, 'Samsung'), (2, 'Nokia', 2, 1, 1, 'Nokia'), (3, 'Tai nghe', 3, 1, 2, 'TaiNghe'), (4, 'Sony', 4, 0, 1, 'Sony');
INSERT INTO Tinh_TP VALUES (1, 'Hà Nội'), (2, 'TP Hồ Chí Minh'), (3, 'Đà Nẵng');
INSERT INTO TinhTrang VALUES (1, 'Mới'), (2, 'Đã qua sử dụng');
INSERT INTO TrangThaiPhatHanh VALUES (1, 'Đã phát hành'), (2, 'Sắp phát hành');
INSERT INTO KieuManHinh VALUES (1, 'AMOLED'), (2, 'LCD');
INSERT INTO CamUng VALUES (1, 'Cảm ứng điện dung đa điểm'), (2, 'Không cảm ứng');
INSERT INTO KieuDang VALUES (1, 'Thanh (thẳng)'), (2, 'Nắp gập');
INSERT INTO LoaiBanPhim VALUES (1, 'Bàn phím ảo'), (2, 'Bàn phím số');
INSERT INTO TrangThaiPhieuDatHang VALUES (1, 'Chưa xử lý'), (2, 'Đang giao hàng'), (3, 'Đã giao hàng');
INSERT INTO SanPham (MaSanPham, TenSanPham, DonGia, Publish, SPNoiBat, MaDanhMuc, AnhDaiDien, MauSac, BaoHanh, MaTinhTrang, MaTrangThaiPhatHanh, NgayPhatHanh, ChieuDai, ChieuRong, ChieuCao, TrongLuong, MaKieuManHinh, KichThuocManHinh, MaCamUng, MaKieuDang, MaLoaiBanPhim, HeDieuHanh, RAM, Pin, JackAudio, LoaNgoai, GPRS, EDGE, C3G, Wifi, Bluetooth) VALUES
('SS01', 'Samsung Galaxy A10', 3000000, 1, 1, 1, '/Images/DienThoai/Samsung/SS01.png', 'Đen', '12 tháng', 1, 1, '2019-03-01 00:00:00', 155.6, 75.6, 7.9, 168, 2, '6.2 inch', 1, 1, 1, 'Android 9', '2 GB', '3400 mAh', 1, 1, 1, 1, 1, 1, 1),
('SS02', 'Samsung Galaxy A20', 4500000, 1, 0, 1, '/Images/DienThoai/Samsung/SS02.png', 'Xanh', '12 tháng', 1, 1, '2019-04-01 00:00:00', 158.4, 74.7, 7.8, 169, 1, '6.4 inch', 1, 1, 1, 'Android 9', '3 GB', '4000 mAh', 1, 1, 1, 1, 1, 1, 1),
('SS03', 'Samsung Galaxy S10', 15000000, 1, 1, 1, '/Images/DienThoai/Samsung/SS03.png', 'Trắng', '12 tháng', 1, 1, '2019-03-08 00:00:00', 149.9, 70.4, 7.8, 157, 1, '6.1 inch', 1, 1, 1, 'Android 9', '8 GB', '3400 mAh', 1, 1, 1, 1, 1, 1, 1),
('SS04', 'Samsung Galaxy Note 10', 20000000, 1, 0, 1, '/Images/DienThoai/Samsung/SS04.png', 'Bạc', '12 tháng', 1, 2, '2019-08-23 00:00:00', 151, 71.8, 7.9, 168, 1, '6.3 inch', 1, 1, 1, 'Android 9', '8 GB', '3500 mAh', 0, 1, 1, 1, 1, 1, 1),
('NK01', 'Nokia 3310', 1000000, 1, 1, 2, '/Images/DienThoai/Nokia/NK01.png', 'Đỏ', '12 tháng', 1, 1, '2017-05-01 00:00:00', 115.6, 51, 12.8, 80, 2, '2.4 inch', 2, 1, 2, 'Series 30+', '16 MB', '1200 mAh', 1, 1, 1, 1, 0, 0, 1),
('NK02', 'Nokia 8.1', 7000000, 0, 0, 2, '/Images/DienThoai/Nokia/NK02.png', 'Xanh', '12 tháng', 1, 1, '2018-12-10 00:00:00', 154.8, 75.8, 8, 178, 2, '6.18 inch', 1, 1, 1, 'Android 9', '4 GB', '3500 mAh', 1, 1, 1, 1, 1, 1, 1),
('SO01', 'Sony Xperia 1', 18000000, 1, 1, 4, '/Images/DienThoai/Sony/SO01.png', 'Đen', '12 tháng', 1, 1, '2019-06-01 00:00:00', 167, 72, 8.2, 178, 1, '6.5 inch', 1, 1, 1, 'Android 9', '6 GB', '3330 mAh', 1, 1, 1, 1, 1, 1, 1);
INSERT INTO SanPham (MaSanPham, TenSanPham, DonGia, Publish, SPNoiBat, MaDanhMuc, AnhDaiDien, MauSac, BaoHanh, PhuKienKemTheo, MoTa) VALUES
('TN01', 'Tai nghe Bluetooth Sony', 1500000, 1, 1, 3, '/Images/PhuKien/TaiNghe/TN01.png', 'Đen', '6 tháng', 'Cáp sạc', 'Tai nghe không dây, pin 20 giờ'),
('TN02', 'Tai nghe Galaxy Buds', 5000000, 1, 0, 3, '/Images/PhuKien/TaiNghe/TN02.png', 'Trắng', '6 tháng', 'Hộp sạc', 'Tai nghe không dây chống ồn');
INSERT INTO QuanTri VALUES ('admin', 'admin123', 'Quản trị viên', '1990-01-01 00:00:00', 'admin@fenlatro.vn', '0901234567', 1, '1 Tràng Tiền', '001090000001'),
('quanly', 'quanly123', 'Trần Thị B', '1992-02-02 00:00:00', 'quanly@fenlatro.vn', '0907654321', 3, '5 Bạch Đằng', '048092000003');
INSERT INTO KhachHang VALUES ('khach', '123456', 'Nguyễn Văn A', '1995-05-20 00:00:00', 'khach@fenlatro.vn', '0912345678', 2, '12 Lê Lợi', '079095000002');
INSERT INTO YKienKhachHang (MaSanPham, TenDangNhapKH, NoiDung, ThoiGian) VALUES ('SS01', 'khach', 'Máy dùng tốt, pin trâu.', '2020-01-15 09:30:00');
