/*
 * Building protocol codes, numbered 3000 through 3012 with no gaps; pinned values keep each code
 * fixed.
 */
namespace Protocol
{
    public enum Building
    {
        info = 3000,
        s_start = 3001,
        s_end = 3002,
        s_techup = 3003,
        s_sale = 3004,
        s_move = 3005,
        s_usecash = 3006,
        automade = 3007,
        itembuild = 3008,
        s_collecthelp = 3009,
        eachinfo = 3010,
        s_boardText = 3011,
        s_save_inven_structure = 3012,
    }
}
