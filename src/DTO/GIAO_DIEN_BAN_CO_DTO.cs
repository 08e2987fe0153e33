namespace DTO
{
    /// <summary>
    /// One board skin (SKIN).
    /// </summary>
    public class GIAO_DIEN_BAN_CO_DTO
    {
        public string Maskin { get; set; }
        public string Ten { get; set; }
        public string Thumbnail { get; set; }
        public string Hinhbanco { get; set; }
    }
}
