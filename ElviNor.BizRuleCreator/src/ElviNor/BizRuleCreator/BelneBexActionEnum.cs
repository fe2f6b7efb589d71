using System.Windows.Forms;

using EnvDTE;
using EnvDTE80;
using EnvDTE90;

namespace ElviNor.BizRuleCreator
{
    /// <summary>
    /// Values start at 1, so default(BelneBexActionEnum), which is 0, names no action.
    /// </summary>
    public enum BelneBexActionEnum
    {
        RULXEDIT = 1,
        RULXADD = 2,
        RULXDELETE = 3
    }
}
