/*
 * Choices for handling calibration points during a cartographic realignment, with explicit values
 * 0 to 3.
 */
namespace ServiceContracts
{
  enum CartoRealignmentCalibrationPointUpdateMethod
  {
    proportionalSnap = 0,
    deleteCPs = 1,
    ignore = 2,
    snapToVertex = 3
  }
}
