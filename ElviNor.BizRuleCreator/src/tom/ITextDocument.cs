/*
 * Declares the slice of the Text Object Model document interface used here: getting the current
 * selection, reading or setting the default tab stop, and getting a range of text.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace tom
{
    [ComImport, TypeIdentifier, Guid("8CC497C0-A1DF-11CE-8098-00AA0047BE5D"), DefaultMember("Name")]
    public interface ITextDocument
    {
        ITextSelection Selection
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(5)]
        float DefaultTabStop { get; [param: In] set; }

        /// <summary>
        /// cp1 and cp2 are character positions, so the returned range spans the text between them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(15)]
        ITextRange Range([In] int cp1, [In] int cp2);
    }
}
