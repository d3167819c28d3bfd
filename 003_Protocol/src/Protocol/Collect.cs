/*
 * Collect protocol codes from 4000 to 4014, explicitly numbered so each code stays fixed if
 * members are added or reordered.
 */
namespace Protocol
{
    public enum Collect
    {
        info = 4000,
        s_start = 4001,
        s_usecash = 4002,
        s_end = 4003,
        s_gobad = 4004,
        s_collect = 4005,
        s_union = 4006,
        s_heartbox = 4007,
        s_fastunion = 4008,
        s_olddrum = 4009,
        s_collectall = 4010,
        s_cloud = 4011,
        s_Allimmediate = 4012,
        s_candy = 4013,
        s_coupon = 4014,
    }
}
