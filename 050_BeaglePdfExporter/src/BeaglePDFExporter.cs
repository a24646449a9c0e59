/*
 * Declares two enumerations, one for line-end cap styles and one for line-join styles, each with
 * the fixed integer values 0 to 2.
 */
namespace BeaglePdfExporter
{
    public enum BeagleExporterLineCapStyles
    {
        /// <summary>
        /// The values are explicit, so casting a member to int gives the same number even if
        /// members are reordered.
        /// </summary>
        BeagleExporterLineCapStylesButtEnd = 0,
        BeagleExporterLineCapStylesRound = 1,
        BeagleExporterLineCapStylesProjectingSquare = 2
    }

    public enum BeagleExporterLineJoinStyles
    {
        BeagleExporterLineJoinStylesMiter = 0,
        BeagleExporterLineJoinStylesRound = 1,
        BeagleExporterLineJoinStylesBevel = 2
    }
}
