namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    /// <summary>
    /// Represents the type of the circuit.
    /// </summary>
    public enum CircuitType
    {
        /// <summary>
        /// Represents the physical type of a circuit.
        /// </summary>
        Physical,
        /// <summary>
        /// Represents the virtual type of a circuit.
        /// </summary>
        Virtual
    }
}
