using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// The engine's base interface of the parcel edit arguments (build, create seeds, reconstruct
  /// from seeds). Declaration of the native interface only: nothing here calls a member of the
  /// base itself, so none is declared.
  /// </summary>
  [ComImport, Guid("3B0F6A52-6E1C-4C7B-9D7E-2A51C8F04E19"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IParcelEditOperation
  {
  }
}
