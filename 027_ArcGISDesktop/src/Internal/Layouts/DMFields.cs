namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// From wingdi.h
  ///#define DM_ORIENTATION      0x00000001L
  ///#define DM_PAPERSIZE        0x00000002L
  ///#define DM_PAPERLENGTH      0x00000004L
  ///#define DM_PAPERWIDTH       0x00000008L
  ///#define DM_SCALE            0x00000010L
  ///#define DM_POSITION         0x00000020L
  ///#define DM_NUP              0x00000040L
  ///#define DM_DISPLAYORIENTATION 0x00000080L
  ///#define DM_COPIES           0x00000100L
  ///#define DM_DEFAULTSOURCE    0x00000200L
  ///#define DM_PRINTQUALITY     0x00000400L
  ///#define DM_COLOR            0x00000800L
  ///#define DM_DUPLEX           0x00001000L
  ///#define DM_YRESOLUTION      0x00002000L
  ///#define DM_TTOPTION         0x00004000L
  ///#define DM_COLLATE          0x00008000L
  ///#define DM_FORMNAME         0x00010000L
  ///#define DM_LOGPIXELS        0x00020000L
  ///#define DM_BITSPERPEL       0x00040000L
  ///#define DM_PELSWIDTH        0x00080000L
  ///#define DM_PELSHEIGHT       0x00100000L
  ///#define DM_DISPLAYFLAGS     0x00200000L
  ///#define DM_DISPLAYFREQUENCY 0x00400000L
  ///#define DM_ICMMETHOD        0x00800000L
  ///#define DM_ICMINTENT        0x01000000L
  ///#define DM_MEDIATYPE        0x02000000L
  ///#define DM_DITHERTYPE       0x04000000L
  ///#define DM_PANNINGWIDTH     0x08000000L
  ///#define DM_PANNINGHEIGHT    0x10000000L
  ///#define DM_DISPLAYFIXEDOUTPUT 0x20000000L
  /// </summary>
  internal static class DMFields
  {
    /// <summary>
    /// Each constant is one bit of the DEVMODE dmFields mask, so flags combine with bitwise OR. For
    /// example, DM_ORIENTATION | DM_PAPERSIZE gives 0x3, which marks both fields as set.
    /// </summary>
    private const int DM_ORIENTATION = 0x00000001;
    private const int DM_PAPERSIZE = 0x00000002;
    private const int DM_PAPERLENGTH = 0x00000004;
    private const int DM_PAPERWIDTH = 0x00000008;
    private const int DM_SCALE = 0x00000010;
    private const int DM_POSITION = 0x00000020;
    private const int DM_NUP = 0x00000040;
    private const int DM_DISPLAYORIENTATION = 0x00000080;
    private const int DM_COPIES = 0x00000100;
    private const int DM_DEFAULTSOURCE = 0x00000200;
    private const int DM_PRINTQUALITY = 0x00000400;
    private const int DM_COLOR = 0x00000800;
    /// <summary>
    /// A set DM_DUPLEX bit means the DEVMODE duplex field holds a DMDuplex value. If the bit is
    /// clear, that field should be ignored.
    /// </summary>
    private const int DM_DUPLEX = 0x00001000;
    private const int DM_YRESOLUTION = 0x00002000;
    private const int DM_TTOPTION = 0x00004000;
    private const int DM_COLLATE = 0x00008000;
    private const int DM_FORMNAME = 0x00010000;
    private const int DM_LOGPIXELS = 0x00020000;
    private const int DM_BITSPERPEL = 0x00040000;
    private const int DM_PELSWIDTH = 0x00080000;
    private const int DM_PELSHEIGHT = 0x00100000;
    private const int DM_DISPLAYFLAGS = 0x00200000;
    private const int DM_DISPLAYFREQUENCY = 0x00400000;
    private const int DM_ICMMETHOD = 0x00800000;
    private const int DM_ICMINTENT = 0x01000000;
    private const int DM_MEDIATYPE = 0x02000000;
    private const int DM_DITHERTYPE = 0x04000000;
    private const int DM_PANNINGWIDTH = 0x08000000;
    private const int DM_PANNINGHEIGHT = 0x10000000;
    /// <summary>
    /// Bits 30 and 31 are unused, so every flag fits in a positive int. The full mask of all thirty
    /// flags is 0x3FFFFFFF.
    /// </summary>
    private const int DM_DISPLAYFIXEDOUTPUT = 0x20000000;
  }

  /// <summary>
  /// From wingdi.h DEVMODE
  ///#define DMDUP_UNKNOWN       0 
  ///#define DMDUP_SIMPLEX       1 
  ///#define DMDUP_VERTICAL      2 
  ///#define DMDUP_HORIZONTAL    3 
  /// </summary>
  internal enum DMDuplex : short
  {
    /// <summary>
    /// The values and the short underlying type match the DEVMODE duplex field, so casting to and
    /// from the native short keeps the meaning. UNKNOWN (0) is the default value of this enum.
    /// </summary>
    UNKNOWN = 0,
    /// <summary>
    /// The spelling SIMPLE differs from the header name DMDUP_SIMPLEX, but the value 1 matches it.
    /// </summary>
    SIMPLE = 1, 
    VERTICAL = 2,
    HORIZONTAL = 3
  }
}
