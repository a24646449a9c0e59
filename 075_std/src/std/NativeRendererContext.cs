namespace std
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The native renderer's context, owned by the native engine and only held by pointer here.
    /// </summary>
    [NativeCppClass]
    internal struct NativeRendererContext
    {
    }
}
