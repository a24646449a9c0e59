using System.Runtime.InteropServices;
using System.Text;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>The Windows shell's file association query that the options use to find the editor of a script type.</summary>
  internal static class NativeMethods
  {
    internal enum AssocF : uint
    {
      ASSOCF_VERIFY = 0x40,
    }

    internal enum AssocStr
    {
      ASSOCSTR_COMMAND = 1,
    }

    /// <summary>0 when the association's string was written to pszOut.</summary>
    [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
    internal static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, ref uint pcchOut);
  }
}
