/*
 * Internal contingent value kinds numbered 1 to 4; zero matches no member.
 */
namespace ArcGIS.Core.Data {
  internal enum ContingentValueType {
        Any = 1,
        Null,
        CodedValue,
        Range,
  }
}
