using System.Runtime.InteropServices;

namespace braroZo {
    /// <summary>
    /// The engine's timestamp with an offset, as the callers create it: "new TimestampOffset()" makes
    /// the native object of the class below (the class id the query helper creates it by) and hands
    /// back its ITimestampOffset.
    /// </summary>
    [ComImport]
    [Guid("81DD4902-9973-4EEB-B9CB-F0F4D60D1698")]
    [CoClass(typeof(TimestampOffsetClass))]
    public interface TimestampOffset : ITimestampOffset
    {
    }

    /// <summary>
    /// The native class of a timestamp with an offset.
    /// </summary>
    [ComImport]
    [Guid("6EE80AAC-AA85-4A29-BF7A-CB6702D648F7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TimestampOffsetClass
    {
    }
}
