using System.Collections.Generic;

namespace DTO
{
    /// <summary>
    /// One line of an exercise (BIEN): its moves in order.
    /// </summary>
    public class BIEN_DTO
    {
        public List<NUOC_DI_DTO> DanhSachNuocDi { get; set; } = new List<NUOC_DI_DTO>();
    }
}
