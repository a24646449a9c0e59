/*
 * Button identifiers and device kinds. ButtonID is not a flag set: each shift and button
 * combination has its own value. B1 is 4, and each block of ten adds 10, so RS_B3 is 4 + 20 + 2 =
 * 26.
 */
namespace ArcGIS.Desktop.Internal.Mapping.M3D
{
    internal enum ButtonID
    {
        None,
        LShift,
        RShift,
        LS_RS,
        B1,
        B2,
        B3,
        B4,
        B5,
        B6,
        B7,
        B8,
        B9,
        B10,
        LS_B1,
        LS_B2,
        LS_B3,
        LS_B4,
        LS_B5,
        LS_B6,
        LS_B7,
        LS_B8,
        LS_B9,
        LS_B10,
        RS_B1,
        RS_B2,
        RS_B3,
        RS_B4,
        RS_B5,
        RS_B6,
        RS_B7,
        RS_B8,
        RS_B9,
        RS_B10,
        LS_RS_B1,
        LS_RS_B2,
        LS_RS_B3,
        LS_RS_B4,
        LS_RS_B5,
        LS_RS_B6,
        LS_RS_B7,
        LS_RS_B8,
        LS_RS_B9,
        LS_RS_B10
    }

    /// <summary>
    /// No member is 0, so default(DevType) names no member; Unknown is 100.
    /// </summary>
    internal enum DevType
    {
        Stealth = 1,
        SoftMouse = 2,
        StealthVCP = 3,
        Unknown = 100
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.M3D
