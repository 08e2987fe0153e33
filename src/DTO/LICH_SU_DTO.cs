namespace DTO
{
    /// <summary>
    /// One history article (BAI_VIET); NgonNgu VN files it under Vietnam, GL under the world.
    /// </summary>
    public class LICH_SU_DTO
    {
        public string MaSo { get; set; }
        public string Ten { get; set; }
        public string LinkHTML { get; set; }
        public string NgonNgu { get; set; }
    }
}
