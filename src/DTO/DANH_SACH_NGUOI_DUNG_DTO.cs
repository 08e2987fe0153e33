/*
 * Holds one user's record as flat properties: login and profile details, a running total score,
 * then the result and saved progress of the last exercise. It has no logic;
 * DANH_SACH_NGUOI_DUNG_DAO takes it on insert, update and delete and returns it from its lookups.
 */
using System;

namespace DTO
{
    /// <summary>
    /// One user (NGUOI_DUNG) with the result of the last exercise (KET_QUA) and its stored progress
    /// (LUU_TRU).
    /// </summary>
    public class DANH_SACH_NGUOI_DUNG_DTO
    {
        public string Maso { get; set; }
        public string Nickname { get; set; }
        public string Matkhau { get; set; }
        public string Hoten { get; set; }
        public DateTime Ngaysinh { get; set; }
        public string Diachi { get; set; }
        public string Email { get; set; }
        public string Dienthoai { get; set; }
        public string Lop { get; set; }
        public int Tongdiem { get; set; }
        public string Hinhdaidien { get; set; }
        /// <summary>
        /// The example and the tests never set Masobaitap through Bien, so a user registered there
        /// keeps them at their defaults, null or 0.
        /// </summary>
        public string Masobaitap { get; set; }
        public string Dahoanthanh { get; set; }
        public int Diemso { get; set; }
        public int Sonuocdi { get; set; }
        public int Sogoiysudung { get; set; }
        public int Thoigiangiai { get; set; }
        public string Nuocdilantruoc { get; set; }
        public string Bien { get; set; }
    }
}
