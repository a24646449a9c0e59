/*
 * Radiometric quantity codes: DigitalNumber to Reflectance take 0 to 2, Temperature is 4,
 * UseConfig is 99, and 3 has no name.
 */
namespace ArcGIS.Desktop.Drone2Map.RadiometricCalibration
{
    public enum RadiometricQuantityTypeEnum { DigitalNumber, Radiance, Reflectance, Temperature = 4, UseConfig = 99 }
}
