namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
    internal abstract partial class MBLink
    {
        /// <summary>
        /// The processor's answers for a link taken away (DisconnectElements): the two kinds of
        /// link to and from a parameter that leave the diagram with it; any other answer keeps it.
        /// </summary>
        internal enum CanConnectResultEnum
        {
            LinkToAndFromModifiableParameter = 1,
            LinkToAndFromConstantParameter = 2
        }
    }
}
