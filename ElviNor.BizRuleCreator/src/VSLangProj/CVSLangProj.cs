/*
 * Declares only the parts of two Visual Studio language-project COM interfaces that are used here:
 * a VSProject gives its References collection, and Add on that collection takes a file path and
 * returns the new Reference. TypeIdentifier with the GUID ties each declaration to the matching
 * embedded interop type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VSLangProj
{
    [TypeIdentifier, Guid("B8758EE4-0553-4BC9-8432-440449D35C14"), System.Reflection.DefaultMember("Item")]
    [ComImport]
    public interface References : System.Collections.IEnumerable
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(6)]
        Reference Add([In] [MarshalAs(UnmanagedType.BStr)] string bstrPath);
    }

    [TypeIdentifier, Guid("2CFB826F-F6BF-480D-A546-95A0381CC411")]
    [ComImport]
    public interface VSProject
    {
        References References
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }


}
