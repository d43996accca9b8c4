/*
 * Lists the supported division counts, each member's value equal to its count, with several alias
 * names per value.
 */
namespace SolviRex
{
    public enum DivisionMode
    {
        Division16 = 16,
        Division9= 9,
        Division4= 4,
        Division1 = 1,
        Division6 =6,
        Division8 = 8,
        Division10 =10,
        Division13 =13,
        // Names the callers use for the same modes
        Division_1 = 1, Division_4 = 4, Division_6 = 6, Division_8 = 8,
        Division_9 = 9, Division_10 = 10, Division_13 = 13, Division_16 = 16,
        /// <summary>
        /// Because names share values, ToString on one of these values may return any of its
        /// aliases.
        /// </summary>
        SingleDivision = 1, Quad = 4, D6 = 6, D8 = 8, D9 = 9, D10 = 10, D13 = 13, D16 = 16
    }
}
