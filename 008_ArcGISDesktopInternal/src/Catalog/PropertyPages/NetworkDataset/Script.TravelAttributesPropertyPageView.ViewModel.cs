/*
 * Maps COM variant type codes to localized data-type names for network attribute parameter values,
 * using a full table and a smaller basic table. SimplifyVarEnum widens short and float so that
 * each type in the full table lands on a key of the basic table.
 */
using System.Runtime.InteropServices;
using static ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public static class NetworkAttributeParameterValueDataTypeDomainHelper
  {
    /// <summary>
    /// The static constructor fills both tables once, before any member of the class is first used.
    /// </summary>
    static NetworkAttributeParameterValueDataTypeDomainHelper()
    {
      VarEnumToLocalizedNames = new System.Collections.Generic.Dictionary<VarEnum, string>
        {
          { VarEnum.VT_R8, DataTypeName_Double },
          { VarEnum.VT_R4, DataTypeName_Float },
          { VarEnum.VT_I4, DataTypeName_Integer },
          { VarEnum.VT_I2, DataTypeName_Short },
          { VarEnum.VT_BSTR, DataTypeName_Text },
          { VarEnum.VT_BOOL, DataTypeName_Boolean },
          { VarEnum.VT_DATE, DataTypeName_DateTime },
        };
      // Float and short are left out here, and double is shown under the decimal name instead.
      VarEnumToBasicLocalizedNames = new System.Collections.Generic.Dictionary<VarEnum, string>
        {
          { VarEnum.VT_R8, DataTypeName_Decimal },
          { VarEnum.VT_I4, DataTypeName_Integer },
          { VarEnum.VT_BSTR, DataTypeName_Text },
          { VarEnum.VT_BOOL, DataTypeName_Boolean },
          { VarEnum.VT_DATE, DataTypeName_DateTime },
        };
    }

    /// <summary>
    /// For example, VT_I2 returns VT_I4 and VT_R4 returns VT_R8; any other value is returned
    /// unchanged.
    /// </summary>
    public static VarEnum SimplifyVarEnum(VarEnum inVarEnum)
    {
      VarEnum result = inVarEnum;
      // Widen short to int
      if (inVarEnum == VarEnum.VT_I2)
        result = VarEnum.VT_I4;
      // Widen float to double
      if (inVarEnum == VarEnum.VT_R4)
        result = VarEnum.VT_R8;
      return result;
    }

    public static System.Collections.Generic.Dictionary<VarEnum, string> VarEnumToLocalizedNames { get; }

    public static System.Collections.Generic.Dictionary<VarEnum, string> VarEnumToBasicLocalizedNames { get; }
  }
}
