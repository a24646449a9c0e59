// The georeferencing enumerations of the native engine that its service and callback declarations
// name from the global namespace. No file gives their numbers: the values are numbered in the order
// of their names, and an enumeration that no file names a value of has none; the symbol types' numbers
// are made (1900-1902).

/// <summary>A property of a control point link that the georeferencing service updates.</summary>
internal enum esriGeorefLinkProperty
{
  Enabled,
  FromX,
  FromY,
  Selected,
  ToX,
  ToY
}

/// <summary>The kind of georeferencing symbol whose reference the service returns.</summary>
internal enum esriGeorefSymbolType
{
  From = 1900,
  To = 1901,
  Link = 1902
}

/// <summary>How the control point links changed, as the service's callback reports it.</summary>
internal enum esriControlPointsChangeType
{
}

/// <summary>The geometric transformation whose parameters the service's callback reports.</summary>
internal enum esriRasterGeomXformType
{
}
