/*
 * Names two recording modes, absolute (1) and relative (2).
 */
namespace ElviNor.BizRuleCreator
{
    internal enum _VSRECORDMODE
    {
        VSRECORDMODE_ABSOLUTE = 1,
        VSRECORDMODE_RELATIVE = 2
    }
}
