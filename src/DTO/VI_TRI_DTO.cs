namespace DTO
{
    /// <summary>
    /// A square of the board by row (Dong) and column (Cot).
    /// </summary>
    public class VI_TRI_DTO
    {
        public int Dong { get; set; }
        public int Cot { get; set; }
    }
}
