using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace quaraRel
{
    /// <summary>
    /// <para>A domain of a field or graph property (engine interface, declared as its callers use it).</para>
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDomain
    {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Owner { [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Description { [return: MarshalAs(UnmanagedType.BStr)] get; }

        esriFieldType FieldType { get; }
    }

    /// <summary>
    /// <para>A domain of coded values: each code has a description.</para>
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICodedValueDomain
    {
        int CodeCount { get; }

        /// <summary>
        /// The description of the code at the index, from 0 to CodeCount minus 1.
        /// </summary>
        [IndexerName("Name")]
        string this[[In] int index] { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Value([In] int index);
    }
}
