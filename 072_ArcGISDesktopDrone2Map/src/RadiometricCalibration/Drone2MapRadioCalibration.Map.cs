// The namespace that the calibration panel's map piece names in a using line (RadiometricCalibrationPanelViewModel.CalibrationAreaSketch.cs).
// What that piece calls stands in 058 (MapControlView.AddOverlayAsync, SketchToolBase.CreateCursor), so no type stands in it.
namespace Drone2MapRadioCalibration.Map
{
}
