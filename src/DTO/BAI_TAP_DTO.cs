using System.Collections.Generic;

namespace DTO
{
    /// <summary>
    /// One exercise, as BAI_TAP_DAO writes and reads it. A new one holds an empty position and no
    /// lines, so it can be saved as it is.
    /// </summary>
    public class BAI_TAP_DTO
    {
        public string MaSo { get; set; }
        public string Ten { get; set; }
        public string ChuoiNuocDi { get; set; }
        public int DiemSoToiDa { get; set; }
        public int CapDo { get; set; }
        public string LoaiBaiTap { get; set; }
        public string HinhAnh { get; set; }
        public string GoiYBaiTap { get; set; }
        public string DuongDanFileAmThanh { get; set; }
        public THE_CO_DTO TheCo { get; set; } = new THE_CO_DTO();
        public List<BIEN_DTO> DanhSachBien { get; set; } = new List<BIEN_DTO>();
    }
}
