namespace ElviNor.BizRuleCreator
{
    using System;

    /// <summary>
    /// The command set of the package's menu commands and the UI context that is active while a
    /// rule file is selected; the command table (BizRuleXVS2010.vsct) uses the same GUIDs.
    /// </summary>
    static class GuidList
    {
        public static readonly Guid guidBizRuleXVS2010CmdSet = new Guid("9d480c7a-9f19-40c4-8590-c29076ccfc91");
        public static readonly Guid UICONTEXT_BelneBexFileSelected = new Guid("0eec5121-e0de-4150-8270-31cd0daace45");
    }
}
