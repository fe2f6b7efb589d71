/*
 * Declares only FindText from the TOM text range, which searches for bstr within at most cch
 * characters under the given flags and returns the length matched.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace tom
{
    [ComImport, TypeIdentifier, Guid("8CC497C2-A1DF-11CE-8098-00AA0047BE5D"),DefaultMember("Text")]
    public interface ITextRange
    {
        [DispId(560)]
        int FindText([In, MarshalAs(UnmanagedType.BStr)] string bstr, [In] int cch, [In] int Flags);
    }
}
