/*
 * Lays out a native property-sheet page record for COM interop, with fields in declaration order
 * and 4-byte packing so each field sits at the offset native code reads.
 */
using System;
using System.Runtime.InteropServices;

namespace ElviNor.BizRuleCreator
{
    [StructLayout(LayoutKind.Sequential, Pack=4), ComConversionLoss]
    internal struct _VSPROPSHEETPAGE
    {
        /// <summary>
        /// Holds the structure's own byte size, which the receiving code can read to tell which
        /// layout it was given.
        /// </summary>
        public uint dwSize;
        public uint dwFlags;
        [ComAliasName("vbapkg.ULONG_PTR")]
        public uint hInstance;
        public ushort wTemplateId;
        public uint dwTemplateSize;
        [ComConversionLoss]
        public IntPtr pTemplate;
        [ComAliasName("vbapkg.ULONG_PTR")]
        public uint pfnDlgProc;
        [ComAliasName("vbapkg.LONG_PTR")]
        public int lParam;
        [ComAliasName("vbapkg.ULONG_PTR")]
        public uint pfnCallback;
        [ComConversionLoss]
        public IntPtr pcRefParent;
        public uint dwReserved;
        [ComAliasName("vbapkg.wireHWND"), ComConversionLoss]
        public IntPtr hwndDlg;
    }
}
