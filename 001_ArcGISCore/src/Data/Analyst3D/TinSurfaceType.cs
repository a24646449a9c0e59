/*
 * Nineteen surface kinds numbered 0 to 18 in declared order, so inserting a member shifts every
 * value after it.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TinSurfaceType {
    Contour,
    HardLine,
    HardClip,
    HardErase,
    HardReplace,
    HardValueFill,
    ZLessHardLine,
    ZLessHardClip,
    ZLessHardErase,
    SoftLine,
    SoftClip,
    SoftErase,
    SoftReplace,
    SoftValueFill,
    ZLessSoftLine,
    LessContour,
    LessSoftClip,
    ZLessSoftErase,
    MassPoint,
  }
}
