/*
 * Drives each DAO class against its XML data files and checks the DataTables and DTOs the DAOs
 * return; one test also reads the saved XML directly. Each test instance copies the DATA folder
 * into a uniquely named folder and points THONG_TIN_TOAN_CUC.pathDatabase at it. Dispose points
 * the path back and deletes the copy, so every test starts from the shipped files. Within a test
 * the calls run in order, and each assertion depends on the file state that the previous call
 * left.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using DAO;
using DTO;
using Xunit;

// THONG_TIN_TOAN_CUC.pathDatabase is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAO.Tests
{
    /// <summary>
    /// Uses each DAO class as a caller does, on a fresh copy of the shipped DATA folder.
    /// </summary>
    public class DAO_Tests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test instance gets its own
        /// folder name.
        /// </summary>
        private readonly string copy = "TEST_DATA_" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// xUnit builds a new instance for each test, so this copy runs before every test.
        /// </summary>
        public DAO_Tests()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DATA");
            string target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, copy);
            Directory.CreateDirectory(target);
            // Directory.GetFiles does not recurse, so only files directly in DATA are copied, not
            // subfolders.
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            // This is the bare folder name, like the "DATA" that Dispose restores. The BaiTap test
            // finds the saved file under the base directory joined with this name.
            THONG_TIN_TOAN_CUC.pathDatabase = copy;
        }

        public void Dispose()
        {
            THONG_TIN_TOAN_CUC.pathDatabase = "DATA";
            // The delete is recursive, so it also removes any files the DAOs created in the copy.
            Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, copy), true);
        }

        /// <summary>
        /// Returns one column's values as strings in row order, so assertions check both content
        /// and order. For example, after two exercise inserts the MaSo column gives {"000001",
        /// "000002"}.
        /// </summary>
        private static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(row => row[column].ToString()).ToArray();
        }

        /// <summary>
        /// Quan("VD", 1, 5) puts piece VD on row 1, column 5, which the TheCo summary shows as
        /// "VD15".
        /// </summary>
        private static VI_TRI_QUAN_CO_DTO Quan(string ten, int dong, int cot)
        {
            return new VI_TRI_QUAN_CO_DTO { TenQuanCo = ten, ViTri = new VI_TRI_DTO { Dong = dong, Cot = cot } };
        }

        [Fact]
        public void BaiTap_AddListFindUpdate()
        {
            BAI_TAP_DAO dao = new BAI_TAP_DAO("VN");
            BAI_TAP_DTO baiTap = new BAI_TAP_DTO
            {
                Ten = "Chiếu hết", ChuoiNuocDi = "e2e4", DiemSoToiDa = 10, CapDo = 2,
                LoaiBaiTap = "1", HinhAnh = "a.png", GoiYBaiTap = "Đi hậu"
            };
            baiTap.TheCo.ViTriQuanDen.Add(Quan("VD", 1, 5));
            baiTap.TheCo.ViTriQuanTrang.Add(Quan("VT", 8, 5));
            NUOC_DI_DTO nuocDi = new NUOC_DI_DTO();
            nuocDi.NuocDiQuanCoTrang.Ten = "HT";
            nuocDi.NuocDiQuanCoTrang.ViTriNguon = new VI_TRI_DTO { Dong = 7, Cot = 4 };
            nuocDi.NuocDiQuanCoTrang.BatQuan = "xT";
            nuocDi.NuocDiQuanCoDen.ViTriNguon = new VI_TRI_DTO { Dong = 2, Cot = 6 };
            nuocDi.NuocDiQuanCoDen.BatQuan = "xD";
            BIEN_DTO bien = new BIEN_DTO();
            bien.DanhSachNuocDi.Add(nuocDi);
            baiTap.DanhSachBien.Add(bien);
            // An exercise with no pieces and no lines, which must list with empty TheCo and
            // DanhSachBien text.
            BAI_TAP_DTO trong = new BAI_TAP_DTO { Ten = "Trống", ChuoiNuocDi = "", LoaiBaiTap = "2", HinhAnh = "" };

            // Each insert returns 1 and gives the next six-digit id, starting at 000001 on the
            // fresh copy.
            Assert.Equal(1, dao.insert_DAO(baiTap));
            Assert.Equal("000001", baiTap.MaSo);
            Assert.Equal(1, dao.insert_DAO(trong));
            Assert.Equal("000002", trong.MaSo);

            DataTable table = dao.getAllBaiTap_DAO();
            Assert.Equal(new[] { "000001", "000002" }, Column(table, "MaSo"));
            DataRow row = table.Rows[0];
            Assert.Equal("Chiếu hết", row["Ten"]);
            // The int DiemSoToiDa comes back as the string "10" under DiemToiDa.
            // DuongDanFileAmThanh was never set, so its null comes back as "".
            Assert.Equal("10", row["DiemToiDa"]);
            Assert.Equal("Đi hậu", row["GoiYBaiTap"]);
            Assert.Equal("", row["DuongDanFileAmThanh"]);
            // Black pieces are listed before white, each group numbered from 1, and each piece is
            // its name followed by row and column.
            Assert.Equal("Den 1:VD15Trang 1:VT85", row["TheCo"]);
            Assert.Equal("Bien 1:Nuoc Di 1:47", row["DanhSachBien"]);
            Assert.Equal("", table.Rows[1]["TheCo"]);
            Assert.Equal("", table.Rows[1]["DanhSachBien"]);

            BAI_TAP_DTO found = dao.getBaiTapByID_DAO("000001");
            Assert.Equal("Chiếu hết", found.Ten);
            Assert.Equal(2, found.CapDo);
            Assert.Equal("Đi hậu", found.GoiYBaiTap);
            // An unknown id gives null rather than an exception.
            Assert.Null(dao.getBaiTapByID_DAO("000009"));

            baiTap.Ten = "Chiếu hết sau hai nước";
            Assert.Equal(1, dao.update_DAO(baiTap));
            Assert.Equal("Chiếu hết sau hai nước", dao.getBaiTapByID_DAO("000001").Ten);
            // The test expects an updated exercise to move to the end of the list.
            Assert.Equal(new[] { "000002", "000001" }, Column(dao.getAllBaiTap_DAO(), "MaSo"));
            Assert.Equal(0, dao.update_DAO(new BAI_TAP_DTO { MaSo = "000009" }));

            // Both sides' captures are saved, and an exercise whose MaSo can't be read stops the
            // next insert rather than letting it reuse an id.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, copy, "DANH_SACH_BAI_TAP_VN.xml");
            // Each BAT_QUAN element keeps its capture encrypted in the GiaTri attribute.
            // Decrypting them in document order gives white's capture, then black's.
            XmlDocument document = new XmlDocument();
            document.Load(file);
            Assert.Equal(new[] { "xT", "xD" }, document.GetElementsByTagName("BAT_QUAN").Cast<XmlElement>()
                .Select(element => EncryptAndDecrypt.EncryptAndDecrypt.DecryptString(element.GetAttribute("GiaTri"))).ToArray());
            // An empty BAI_TAP element is a record with no readable MaSo. The insert after it must
            // return 0.
            document.DocumentElement.AppendChild(document.CreateElement("BAI_TAP"));
            document.Save(file);
            Assert.Equal(0, dao.insert_DAO(new BAI_TAP_DTO { Ten = "Mới", ChuoiNuocDi = "", LoaiBaiTap = "1", HinhAnh = "" }));
        }

        [Fact]
        public void NguoiDung_RegisterLogInUpdateDelete()
        {
            DANH_SACH_NGUOI_DUNG_DAO dao = new DANH_SACH_NGUOI_DUNG_DAO("VN");
            DANH_SACH_NGUOI_DUNG_DTO user = new DANH_SACH_NGUOI_DUNG_DTO
            {
                Maso = "000001", Nickname = "an", Matkhau = "mật khẩu", Hoten = "Nguyễn Văn An",
                Ngaysinh = new DateTime(2005, 3, 14), Diachi = "Huế", Email = "an@example.com",
                Dienthoai = "0123", Lop = "10A", Tongdiem = 5, Hinhdaidien = "an.png"
            };

            Assert.Equal(0, dao.KiemTraDangky_DAO("an"));
            Assert.Equal(1, dao.insert_DAO(user));
            Assert.Equal(1, dao.KiemTraDangky_DAO("an"));
            // A password with Vietnamese diacritics must match, so non-ASCII text survives
            // storage.
            Assert.Equal("000001", dao.KiemTraDangNhap_DAO("an", "mật khẩu"));
            Assert.Equal("-1", dao.KiemTraDangNhap_DAO("an", "sai"));
            Assert.Equal("Nguyễn Văn An", dao.LayThongTinNguoiDung_DAO("an", "mật khẩu").Hoten);

            DANH_SACH_NGUOI_DUNG_DTO byId = dao.LayThongTinNguoiDungid_DAO("000001");
            Assert.Equal(new DateTime(2005, 3, 14), byId.Ngaysinh);
            Assert.Equal(5, byId.Tongdiem);
            Assert.Null(dao.LayThongTinNguoiDungid_DAO("000009"));
            DataTable table = dao.getAllNguoiDung_DAO();
            Assert.Equal(new[] { "an" }, Column(table, "NickName"));
            // In the table, NgaySinh is a DateTime value, not text.
            Assert.Equal(new DateTime(2005, 3, 14), table.Rows[0]["NgaySinh"]);

            user.Hoten = "Trần An";
            user.Tongdiem = 7;
            // The update keeps the same Maso, and the lookups by id then return the new name and
            // score.
            Assert.Equal(1, dao.update_DAO(user));
            Assert.Equal("Trần An", dao.LayThongTinNguoiDungid_DAO("000001").Hoten);
            Assert.Equal(7, dao.LayThongTinNguoiDungid_DAO("000001").Tongdiem);

            // Deleting the user frees the nickname again. A second delete, or an update of the
            // deleted user, returns 0.
            Assert.Equal(1, dao.delete_DAO(user));
            Assert.Equal(0, dao.KiemTraDangky_DAO("an"));
            Assert.Equal(0, dao.delete_DAO(user));
            Assert.Equal(0, dao.update_DAO(user));
        }

        [Fact]
        public void DayHocDiQuan_AddListUpdateDelete()
        {
            DAY_HOC_DI_QUAN_DAO dao = new DAY_HOC_DI_QUAN_DAO("VN");
            // NoiDung holds "<" and "&", and the listing must return them unchanged.
            Assert.Equal(1, dao.insert_DAO(new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe", Buoc = "1", TuaDe = "Đi ngang", NoiDung = "a < b & c", LinkHinhAnh = "x1.png" }));
            Assert.Equal(1, dao.insert_DAO(new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe", Buoc = "2", TuaDe = "Đi dọc", NoiDung = "", LinkHinhAnh = "x2.png" }));
            Assert.Equal(1, dao.insert_DAO(new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Mã", Buoc = "1", TuaDe = "Chữ L", NoiDung = "", LinkHinhAnh = "m1.png" }));

            DataTable table = dao.getAllBaiViet_DAO();
            Assert.Equal(new[] { "Xe", "Xe", "Mã" }, Column(table, "TenQuan"));
            Assert.Equal("a < b & c", table.Rows[0]["NoiDung"]);

            // The rename reaches both steps, so the second step joined the same piece.
            Assert.Equal(1, dao.update_DAO(
                new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe trắng", Buoc = "1", TuaDe = "Đi ngang xa", NoiDung = "", LinkHinhAnh = "x1.png" },
                new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe", Buoc = "1" }));
            table = dao.getAllBaiViet_DAO();
            Assert.Equal(new[] { "Xe trắng", "Xe trắng", "Mã" }, Column(table, "TenQuan"));
            Assert.Equal(new[] { "Đi ngang xa", "Đi dọc", "Chữ L" }, Column(table, "TuaDe"));
            // No lesson has a piece named "Tượng", so nothing changes and the call returns 0.
            Assert.Equal(0, dao.update_DAO(new DAY_HOC_DI_QUAN_DTO(), new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Tượng" }));

            // A step is deleted by piece name and step number together. Once both Xe steps are
            // gone, only "Mã" is left.
            Assert.Equal(1, dao.delete_DAO(new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe trắng", Buoc = "1" }));
            Assert.Equal(new[] { "Đi dọc", "Chữ L" }, Column(dao.getAllBaiViet_DAO(), "TuaDe"));
            Assert.Equal(1, dao.delete_DAO(new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe trắng", Buoc = "2" }));
            Assert.Equal(new[] { "Mã" }, Column(dao.getAllBaiViet_DAO(), "TenQuan"));
            Assert.Equal(0, dao.delete_DAO(new DAY_HOC_DI_QUAN_DTO { TenQuanCo = "Xe trắng", Buoc = "2" }));
        }

        [Fact]
        public void DayHocGhiChep_AddToEachSectionListUpdateDelete()
        {
            DAY_HOC_GHI_CHEP_DAO dao = new DAY_HOC_GHI_CHEP_DAO("VN");
            Assert.Equal(1, dao.insert_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 2, Tuade = "Ghi nước đi", Noidung = "e4", Duongdan = "n.png", Loaighichep = "GHI_CHEP_NUOC_DI" }));
            Assert.Equal(1, dao.insert_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 1, Tuade = "Bàn cờ", Noidung = "a1", Duongdan = "b.png", Loaighichep = "GHI_CHEP_BAN_CO" }));
            // A Loaighichep other than the two section names is refused with 0.
            Assert.Equal(0, dao.insert_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 3, Tuade = "Khác", Noidung = "", Duongdan = "", Loaighichep = "KHAC" }));

            // The board section comes first in the file, whatever the order of the adds.
            DataTable table = dao.getAllDAYHOCGHICHEP_DAO();
            Assert.Equal(new[] { "1", "2" }, Column(table, "Stt"));
            Assert.Equal("Bàn cờ", table.Rows[0]["TuaDe"]);

            // Update and delete find a step by Stt alone; these DTOs never set Loaighichep.
            Assert.Equal(1, dao.update_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 2, Tuade = "Ký hiệu", Noidung = "Nf3", Duongdan = "k.png" }));
            Assert.Equal(new[] { "Bàn cờ", "Ký hiệu" }, Column(dao.getAllDAYHOCGHICHEP_DAO(), "TuaDe"));
            Assert.Equal(0, dao.update_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 9 }));

            Assert.Equal(1, dao.delete_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 1 }));
            Assert.Equal(new[] { "2" }, Column(dao.getAllDAYHOCGHICHEP_DAO(), "Stt"));
            Assert.Equal(0, dao.delete_DAO(new DAY_HOC_GHI_CHEP_DTO { Stt = 1 }));
        }

        [Fact]
        public void GiaoDienBanCo_AddFindListUpdateDelete()
        {
            GIAO_DIEN_BAN_CO_DAO dao = new GIAO_DIEN_BAN_CO_DAO("VN");
            GIAO_DIEN_BAN_CO_DTO skin = new GIAO_DIEN_BAN_CO_DTO { Maskin = "GO", Ten = "Gỗ", Thumbnail = "go.png", Hinhbanco = "banco.png" };
            Assert.Equal(1, dao.insert_DAO(skin));

            // Hinhbanco comes back as a path built from the skin's name: "Resources/", then Ten,
            // then "/BanCo/", then the stored file name.
            Assert.Equal("Resources/Gỗ/BanCo/banco.png", dao.getGIAODIENid_DAO("GO").Hinhbanco);
            Assert.Null(dao.getGIAODIENid_DAO("DA"));
            DataTable table = dao.getAllGIAODIEN_DAO();
            Assert.Equal(new[] { "GO" }, Column(table, "MaSkin"));
            // HinhAnh is a white-piece image path under the same skin folder, not the stored
            // Thumbnail.
            Assert.Equal("Resources/Gỗ/QuanCo/QuanTrang/VT.jpg", table.Rows[0]["HinhAnh"]);

            skin.Ten = "Gỗ sáng";
            Assert.Equal(1, dao.update_DAO(skin));
            Assert.Equal("Gỗ sáng", dao.getGIAODIENid_DAO("GO").Ten);
            Assert.Equal(0, dao.update_DAO(new GIAO_DIEN_BAN_CO_DTO { Maskin = "DA" }));

            Assert.Equal(1, dao.delete_DAO(skin));
            Assert.Empty(dao.getAllGIAODIEN_DAO().Rows);
            Assert.Equal(0, dao.delete_DAO(skin));
        }

        [Fact]
        public void LichSu_AddToBothSectionsFillsGapListUpdateDelete()
        {
            LICH_SU_DAO dao = new LICH_SU_DAO("VN");
            Assert.Equal(1, dao.insert_DAO(new LICH_SU_DTO { Ten = "Cờ vua ở Việt Nam", LinkHTML = "vn1.html", NgonNgu = "VN" }));
            Assert.Equal(1, dao.insert_DAO(new LICH_SU_DTO { Ten = "Nguồn gốc", LinkHTML = "tg1.html", NgonNgu = "GL" }));
            Assert.Equal(1, dao.insert_DAO(new LICH_SU_DTO { Ten = "Giải đấu", LinkHTML = "vn2.html", NgonNgu = "VN" }));
            // Only VN and GL are accepted; "EN" returns 0.
            Assert.Equal(0, dao.insert_DAO(new LICH_SU_DTO { Ten = "Khác", LinkHTML = "", NgonNgu = "EN" }));

            DataTable table = dao.getAllBaiViet_DAO();
            // The Vietnam section lists before the world section, so the ids come out as 000001,
            // 000003, 000002 rather than in insert order.
            Assert.Equal(new[] { "000001", "000003", "000002" }, Column(table, "MaSo"));
            Assert.Equal(new[] { "Việt Nam", "Việt Nam", "Thế Giới" }, Column(table, "Loai"));

            // The update finds the article by MaSo, and the new Ten shows in the TuaDe column.
            Assert.Equal(1, dao.update_DAO(new LICH_SU_DTO { MaSo = "000001", Ten = "Lịch sử", LinkHTML = "ls.html" }));
            Assert.Equal("Lịch sử", dao.getAllBaiViet_DAO().Rows[0]["TuaDe"]);
            Assert.Equal(0, dao.update_DAO(new LICH_SU_DTO { MaSo = "000009" }));

            Assert.Equal(1, dao.delete_DAO(new LICH_SU_DTO { MaSo = "000002" }));
            Assert.Equal(0, dao.delete_DAO(new LICH_SU_DTO { MaSo = "000002" }));
            LICH_SU_DTO next = new LICH_SU_DTO { Ten = "Kỳ thủ", LinkHTML = "tg2.html", NgonNgu = "GL" };
            // With 000001 and 000003 still present, the new article gets the freed 000002 rather
            // than 000004.
            Assert.Equal(1, dao.insert_DAO(next));
            Assert.Equal("000002", next.MaSo);
        }

        [Fact]
        public void ThongSoChuongTrinh_UserAndSystemSettings()
        {
            THONG_SO_CHUONG_TRINH_DAO dao = new THONG_SO_CHUONG_TRINH_DAO("VN");
            THONG_SO_CHUONG_TRINH_DTO thongSo = new THONG_SO_CHUONG_TRINH_DTO { Loaithietlap = "NGUOI_DUNG", Manguoidung = "000001", Mangonngu = "VN", Maskin = "GO", Giatri = true };
            // A user setting is accepted, and one of any type other than NGUOI_DUNG or HE_THONG
            // returns 0.
            Assert.Equal(1, dao.insert_DAO(thongSo));
            Assert.Equal(0, dao.insert_DAO(new THONG_SO_CHUONG_TRINH_DTO { Loaithietlap = "KHAC", Goiy = "" }));

            DataTable table = dao.getAllTHIETLAPNGUOIDUNG_DAO();
            Assert.Equal(new[] { "000001" }, Column(table, "MaNguoiDung"));
            // The bool Giatri is listed as the text "True".
            Assert.Equal("True", table.Rows[0]["GiaTri"]);
            // The lookup takes a user id and returns that user's setting, or null for an unknown
            // id.
            Assert.Equal("GO", dao.getThongSo_HeThongByUserID("000001").Maskin);
            Assert.Null(dao.getThongSo_HeThongByUserID("000009"));

            thongSo.Maskin = "DA";
            Assert.Equal(1, dao.update_DAO(thongSo));
            Assert.Equal("DA", dao.getThongSo_HeThongByUserID("000001").Maskin);
            // The update finds the setting by Manguoidung; "000009" has none, so it returns 0.
            Assert.Equal(0, dao.update_DAO(new THONG_SO_CHUONG_TRINH_DTO { Manguoidung = "000009" }));

            Assert.Equal(1, dao.delete_DAO(thongSo));
            Assert.Empty(dao.getAllTHIETLAPNGUOIDUNG_DAO().Rows);
            Assert.Equal(0, dao.delete_DAO(thongSo));

            // System settings list in their own table, separate from user settings, with Disai 3
            // shown as "3".
            Assert.Equal(1, dao.insert_DAO(new THONG_SO_CHUONG_TRINH_DTO { Loaithietlap = "HE_THONG", Disai = 3, Goiy = "Gợi ý 2" }));
            table = dao.getAllTHIETLAPHETHONG_DAO();
            Assert.NotNull(table);
            Assert.Equal(new[] { "3" }, Column(table, "DiSai"));
            Assert.Equal(new[] { "Gợi ý 2" }, Column(table, "GoiY"));
        }
    }
}
