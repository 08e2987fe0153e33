namespace DTO
{
    /// <summary>
    /// The move of one side (NUOC_DI_QUAN_CO): the piece, its source and target squares and the
    /// move's marks.
    /// </summary>
    public class NUOC_DI_QUAN_CO_DTO
    {
        public string Ten { get; set; }
        public VI_TRI_DTO ViTriNguon { get; set; } = new VI_TRI_DTO();
        public VI_TRI_DTO ViTriDich { get; set; } = new VI_TRI_DTO();
        public string BatQuan { get; set; }
        public string PhongCap { get; set; }
        public string KyHieuKhac { get; set; }
        public string NhapThanh { get; set; }
        public string DanhGiaNuocDi { get; set; }
        public string DanhGiaTheCo { get; set; }
    }
}
