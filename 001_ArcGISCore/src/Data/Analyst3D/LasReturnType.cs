/*
 * Numbered returns 1 to 15 keep their own numbers; the four special kinds run from 256 to 259.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum LasReturnType {
    Return1 = 1,
    Return2,
    Return3,
    Return4,
    Return5,
    Return6,
    Return7,
    Return8,
    Return9,
    Return10,
    Return11,
    Return12,
    Return13,
    Return14,
    Return15,
    ReturnLast = 256,
    ReturnSingle,
    ReturnFirstOfMany,
    ReturnLastOfMany,
  }
}
