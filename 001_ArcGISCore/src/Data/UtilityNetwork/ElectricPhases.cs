/*
 * Each phase is one bit, C 1, B 2, A 4, N 8; a combination sums them, so ABN is 14.
 */
using System.ComponentModel;
namespace ArcGIS.Core.Data.UtilityNetwork {
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal enum ElectricPhases {
    Unknown = 0,
    C = 1,
    B = 2,
    BC = 3,
    A = 4,
    AC = 5,
    AB = 6,
    ABC = 7,
    N = 8,
    CN = 9,
    BN = 10,
    BCN = 11,
    AN = 12,
    ACN = 13,
    ABN = 14,
    ABCN = 15,
  }
}
