namespace DTO
{
    /// <summary>
    /// One step (BUOC) of a notation lesson; Loaighichep names its section, GHI_CHEP_BAN_CO or
    /// GHI_CHEP_NUOC_DI.
    /// </summary>
    public class DAY_HOC_GHI_CHEP_DTO
    {
        public int Stt { get; set; }
        public string Tuade { get; set; }
        public string Noidung { get; set; }
        public string Duongdan { get; set; }
        public string Loaighichep { get; set; }
    }
}
