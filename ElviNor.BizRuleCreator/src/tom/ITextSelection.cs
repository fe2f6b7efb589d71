/*
 * Declares the TOM selection as a text range with editing operations: moving by units, home and
 * end jumps, typing, deleting, and clipboard cut, copy and paste. Because it derives from
 * ITextRange, FindText can also be called on a selection.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace tom
{
    [ComImport, TypeIdentifier, Guid("8CC497C1-A1DF-11CE-8098-00AA0047BE5D"), DefaultMember("Text")]
    public interface ITextSelection : ITextRange
    {
        [DispId(516)]
        int Start { get; [param: In] set; }

        [DispId(536)]
        void Select();
        [DispId(546)]
        int MoveStart([In] int Unit, [In] int Count);
        [DispId(563)]
        int Delete([In] int Unit, [In] int Count);
        [DispId(564)]
        void Cut([MarshalAs(UnmanagedType.Struct)] out object pVar);
        [DispId(565)]
        void Copy([MarshalAs(UnmanagedType.Struct)] out object pVar);
        [DispId(566)]
        void Paste([In, MarshalAs(UnmanagedType.Struct)] ref object pVar, [In] int Format);
        [DispId(257)]
        int Flags { get; [param: In] set; }
        /// <summary>
        /// Unit is a TOM unit constant and Count is the number of units to move; a nonzero Extend
        /// grows the selection instead of collapsing it. The return value is the number of units
        /// actually moved. MoveRight, MoveUp and MoveDown follow the same pattern.
        /// </summary>
        [DispId(259)]
        int MoveLeft([In] int Unit, [In] int Count, [In] int Extend);
        [DispId(260)]
        int MoveRight([In] int Unit, [In] int Count, [In] int Extend);
        [DispId(261)]
        int MoveUp([In] int Unit, [In] int Count, [In] int Extend);
        [DispId(262)]
        int MoveDown([In] int Unit, [In] int Count, [In] int Extend);
        [DispId(263)]
        int HomeKey([In] int Unit, [In] int Extend);
        [DispId(264)]
        int EndKey([In] int Unit, [In] int Extend);
        /// <summary>
        /// Replaces the current selection with bstr, as if it were typed.
        /// </summary>
        [DispId(265)]
        void TypeText([In, MarshalAs(UnmanagedType.BStr)] string bstr);
    }
}
