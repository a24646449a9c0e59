using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.RadiometricCalibration.ContentProviders;
using Xunit;

namespace Tests.Drone2Map
{
    public class RadiometricCalibrationPanelTests
    {
        // The panel is valid once an area is sketched around the panel and its average reflectance is entered;
        // its message leads through the steps, and the area under the panel is the sketched area's.
        [Fact]
        public void CalibrationAreaAndReflectanceMakeThePanelValid()
        {
            var panel = new RadiometricCalibrationPanelViewModel(null, @"C:\imgs\panel.tif", null, null, null);
            Assert.False(panel.IsValid);
            Assert.Equal(RadiometricCalibrationStrings.SketchPanelArea, (string)panel.Settings.InfoMessage);

            panel.Settings.AreaForCalibration = EnvelopeBuilderEx.CreateEnvelope(0, 0, 2, 3);
            Assert.False(panel.IsValid);
            Assert.Equal(RadiometricCalibrationStrings.EnterAveReflectance, (string)panel.Settings.InfoMessage);
            Assert.Equal(6.0, (double?)panel.Settings.AreaUnderPanel);

            panel.Settings.AveragePanelReflectance = (double?)0.5;
            Assert.True(panel.IsValid);
            Assert.Equal(RadiometricCalibrationStrings.ClickOKToCompute, (string)panel.Settings.InfoMessage);

            panel.Settings.AreaForCalibration = null;
            Assert.False(panel.IsValid);
        }
    }
}
