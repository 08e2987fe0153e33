namespace DTO
{
    /// <summary>
    /// One step (BUOC) of the piece-movement lesson of a piece (QUAN_CO).
    /// </summary>
    public class DAY_HOC_DI_QUAN_DTO
    {
        public string TenQuanCo { get; set; }
        public string Buoc { get; set; }
        public string TuaDe { get; set; }
        public string NoiDung { get; set; }
        public string LinkHinhAnh { get; set; }
    }
}
