namespace DTO
{
    /// <summary>
    /// One move of a line (NUOC_DI): the white move, then the black reply.
    /// </summary>
    public class NUOC_DI_DTO
    {
        public NUOC_DI_QUAN_CO_DTO NuocDiQuanCoTrang { get; set; } = new NUOC_DI_QUAN_CO_DTO();
        public NUOC_DI_QUAN_CO_DTO NuocDiQuanCoDen { get; set; } = new NUOC_DI_QUAN_CO_DTO();
    }
}
