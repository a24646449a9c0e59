/*
 * Pins the exporter's line cap enum (butt, round, projecting square) and line join enum (miter,
 * round, bevel) to the integer codes 0, 1 and 2, the values that the PDF line cap and line join
 * operators take in that order.
 */
using BeaglePdfExporter;
using Xunit;

namespace Tests.BeaglePdfExporter
{
    public class LineStyleTests
    {
        [Fact]
        public void CapsAndJoinsCastToThePdfCodes()
        {
            Assert.Equal(new[] { 0, 1, 2 }, new[]
            {
                (int)BeagleExporterLineCapStyles.BeagleExporterLineCapStylesButtEnd,
                (int)BeagleExporterLineCapStyles.BeagleExporterLineCapStylesRound,
                (int)BeagleExporterLineCapStyles.BeagleExporterLineCapStylesProjectingSquare,
            });
            Assert.Equal(new[] { 0, 1, 2 }, new[]
            {
                (int)BeagleExporterLineJoinStyles.BeagleExporterLineJoinStylesMiter,
                (int)BeagleExporterLineJoinStyles.BeagleExporterLineJoinStylesRound,
                (int)BeagleExporterLineJoinStyles.BeagleExporterLineJoinStylesBevel,
            });
        }
    }
}
