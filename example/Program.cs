/*
 * Runs the user and exercise DAOs end to end from a console. It registers the user "an" only when
 * the registration check says the nickname is free, then logs in and prints the result. It builds
 * an exercise with one white piece and a one-move line, saves it, and lists both tables. The
 * exercise's MaSo is blank until insert_DAO fills it, which is why the print comes after the
 * insert.
 */
using System;
using System.Data;
using DAO;
using DTO;

namespace Example
{
    /// <summary>
    /// Calls the library on the DATA copy in this program's output: registers a user and logs in
    /// with it, adds an exercise with a piece and a line, and prints the users and exercises.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            DANH_SACH_NGUOI_DUNG_DAO nguoiDungDao = new DANH_SACH_NGUOI_DUNG_DAO("VN");
            // The check returns 0 for a free nickname and 1 once it is taken, so a second run of
            // the program does not register "an" twice.
            if (nguoiDungDao.KiemTraDangky_DAO("an") == 0)
            {
                nguoiDungDao.insert_DAO(new DANH_SACH_NGUOI_DUNG_DTO
                {
                    Maso = "000001", Nickname = "an", Matkhau = "123", Hoten = "Nguyễn Văn An",
                    Ngaysinh = new DateTime(2005, 3, 14), Diachi = "Huế", Email = "an@example.com",
                    Dienthoai = "0123456789", Lop = "10A", Tongdiem = 0, Hinhdaidien = "an.png"
                });
            }
            // A correct password gives the user's MaSo, and a wrong one gives "-1", as the tests
            // expect.
            Console.WriteLine("Log in as an: MaSo {0}", nguoiDungDao.KiemTraDangNhap_DAO("an", "123"));

            BAI_TAP_DAO baiTapDao = new BAI_TAP_DAO("VN");
            BAI_TAP_DTO baiTap = new BAI_TAP_DTO
            {
                Ten = "Chiếu hết một nước", ChuoiNuocDi = "Qh5", DiemSoToiDa = 10, CapDo = 1,
                LoaiBaiTap = "1", HinhAnh = "bt1.png", GoiYBaiTap = "Dùng hậu"
            };
            baiTap.TheCo.ViTriQuanTrang.Add(new VI_TRI_QUAN_CO_DTO { TenQuanCo = "HT", ViTri = new VI_TRI_DTO { Dong = 8, Cot = 4 } });
            // NUOC_DI_DTO starts with both sides' moves already built, so only white's piece and
            // squares are set here. Black's reply keeps a null name and squares at row 0, column
            // 0.
            NUOC_DI_DTO nuocDi = new NUOC_DI_DTO();
            nuocDi.NuocDiQuanCoTrang.Ten = "HT";
            nuocDi.NuocDiQuanCoTrang.ViTriNguon = new VI_TRI_DTO { Dong = 8, Cot = 4 };
            nuocDi.NuocDiQuanCoTrang.ViTriDich = new VI_TRI_DTO { Dong = 4, Cot = 8 };
            BIEN_DTO bien = new BIEN_DTO();
            bien.DanhSachNuocDi.Add(nuocDi);
            baiTap.DanhSachBien.Add(bien);
            // insert_DAO assigns the new six-digit MaSo to baiTap itself, and the next line prints
            // it.
            baiTapDao.insert_DAO(baiTap);
            Console.WriteLine("Added exercise {0}", baiTap.MaSo);

            Console.WriteLine("Users:");
            foreach (DataRow row in nguoiDungDao.getAllNguoiDung_DAO().Rows)
            {
                Console.WriteLine("  {0} {1} {2}", row["MaSo"], row["NickName"], row["HoTen"]);
            }
            Console.WriteLine("Exercises:");
            foreach (DataRow row in baiTapDao.getAllBaiTap_DAO().Rows)
            {
                // TheCo and DanhSachBien come back as flat summary text of the position and the
                // lines, not as nested data.
                Console.WriteLine("  {0} {1} | {2} | {3}", row["MaSo"], row["Ten"], row["TheCo"], row["DanhSachBien"]);
            }
        }
    }
}
