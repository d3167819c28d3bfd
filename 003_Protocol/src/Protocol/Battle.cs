/*
 * Battle protocol codes, explicitly numbered 7000 through 7008 in one block.
 */
namespace Protocol
{
    public enum Battle
    {
        info = 7000,
        s_start = 7001,
        s_end = 7002,
        s_useitem = 7003,
        s_specialskill = 7004,
        battleInfo = 7005,
        s_skillpoint = 7006,
        end_result = 7007,
        record = 7008
    }
}
