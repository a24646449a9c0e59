namespace ArcGIS.Desktop.Internal.DesktopService
{
  using global::ArcGIS.Desktop.Internal.Mapping;
  using ContingentValueType = global::ArcGIS.Core.Data.ContingentValueType;
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region Automatically generated. Do NOT edit - refer to header.nref 
  [ComImport, Guid("1F7E0C4A-749A-4174-8F99-451D7596B1B6"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IContingentValueElementInterop
  {
    ContingentValueType GetValueType();
    void SetValueType(ContingentValueType type);
    object GetCodedValue();
    void SetCodedValue(object codedValue);
    void GetRange(out double minValue, out double maxValue);
    void SetRange(double minValue, double maxValue);
  }
  #endregion
}
