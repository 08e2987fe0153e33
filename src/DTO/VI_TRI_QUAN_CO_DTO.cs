namespace DTO
{
    /// <summary>
    /// One piece on its square (VI_TRI_QUAN_CO).
    /// </summary>
    public class VI_TRI_QUAN_CO_DTO
    {
        public string TenQuanCo { get; set; }
        public VI_TRI_DTO ViTri { get; set; } = new VI_TRI_DTO();
    }
}
