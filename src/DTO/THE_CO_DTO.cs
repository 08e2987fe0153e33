using System.Collections.Generic;

namespace DTO
{
    /// <summary>
    /// The starting position of an exercise (THE_CO): the black pieces (QUAN_DEN), then the white
    /// ones (QUAN_TRANG).
    /// </summary>
    public class THE_CO_DTO
    {
        public List<VI_TRI_QUAN_CO_DTO> ViTriQuanDen { get; set; } = new List<VI_TRI_QUAN_CO_DTO>();
        public List<VI_TRI_QUAN_CO_DTO> ViTriQuanTrang { get; set; } = new List<VI_TRI_QUAN_CO_DTO>();
    }
}
