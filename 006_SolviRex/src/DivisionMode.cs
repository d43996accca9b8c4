namespace SolviRex
{
    /// <summary>
    /// Each member's numeric value equals its number of panes.
    /// </summary>
    public enum DivisionMode
    {
        Division16 = 16,
        Division9= 9,
        Division4= 4,
        Division1 = 1,
        Division6 =6,
        Division8 = 8,
        Division10 =10,
        Division13 =13
    }
}
