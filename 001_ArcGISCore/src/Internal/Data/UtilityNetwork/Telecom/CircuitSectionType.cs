namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    /// <summary>
    /// Represents the section type of the circuit.
    /// </summary>
    public enum CircuitSectionType
    {
        /// <summary>
        /// Represents the physical section of the circuit.
        /// </summary>
        Physical,
        /// <summary>
        /// Represents the virtual section of the circuit.
        /// </summary>
        Virtual
    }
}
