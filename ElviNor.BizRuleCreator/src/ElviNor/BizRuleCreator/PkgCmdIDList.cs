/*
 * The numeric IDs the package uses for its commands, menus and command groups; the uint constants
 * are command IDs, and the int constants number menus, groups and a strike command.
 */
namespace ElviNor.BizRuleCreator
{
    internal static class PkgCmdIDList
    {
        public const uint cmdidMyCommand = 0x100;
        public const int IDM_TLB_RTF = 0x1;
        public const int IDMX_RTF = 0x2;
        public const int IDM_RTFMNU_ALIGN = 4;
        public const int IDM_RTFMNU_SIZE = 5;

        public const int IDG_RTF_FMT_FONT1 = 0x1000;
        public const int IDG_RTF_FMT_FONT2 = 0x1001;
        public const int IDG_RTF_FMT_INDENT = 0x1002;
        public const int IDG_RTF_FMT_BULLET = 0x1003;
        public const int IDG_RTF_TLB_FONT1 = 0x1004;
        public const int IDG_RTF_TLB_FONT2 = 0x1005;
        public const int IDG_RTF_TLB_INDENT = 0x1006;
        public const int IDG_RTF_TLB_BULLET = 0x1007;
        public const int IDG_RTF_TLB_FONT_COMBOS = 0x1008;
        public const int IDG_RTF_CTX_EDIT = 0x1009;
        public const int IDG_RTF_CTX_PROPS = 0x100a;
        public const int IDG_RTF_EDITOR_CMDS = 0x100b;

        public const int icmdStrike = 4;

        /// <summary>
        /// Works out to 0x104, four above cmdidMyCommand, so the two IDs stay distinct within the
        /// same command set.
        /// </summary>
        public const uint cmdidProjContextMenu = (0x100 + 4);
        public const uint cmdidMyUpdateBelneBexCommand = 0x200;
    };
}
