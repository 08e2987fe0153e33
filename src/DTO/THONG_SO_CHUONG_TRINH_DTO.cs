namespace DTO
{
    /// <summary>
    /// One program setting: Loaithietlap NGUOI_DUNG for a user's settings, HE_THONG for the
    /// system's.
    /// </summary>
    public class THONG_SO_CHUONG_TRINH_DTO
    {
        public string Loaithietlap { get; set; }
        public string Manguoidung { get; set; }
        public string Mangonngu { get; set; }
        public string Maskin { get; set; }
        public bool Giatri { get; set; }
        public int Disai { get; set; }
        public string Goiy { get; set; }
    }
}
