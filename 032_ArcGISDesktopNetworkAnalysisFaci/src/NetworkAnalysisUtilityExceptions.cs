/*
 * Exception types name particular utility-network failure cases, each a sealed subclass of
 * UtilityNetworkException. Every constructor only forwards its message string to the base class.
 * The constructors are internal, so only this assembly can create these exceptions.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    /// <summary>
    /// Thrown by kind rather than by message, so callers can catch one case without parsing text.
    /// </summary>
    internal sealed class NoUtilityNetworkLayerException : UtilityNetworkException
    {
        internal NoUtilityNetworkLayerException(string p) : base(p) { }
    }

    internal sealed class NoSelectedContainersException : UtilityNetworkException
    {
        internal NoSelectedContainersException(string p) : base(p) { }
    }

    internal sealed class SelectionException : UtilityNetworkException
    {
        internal SelectionException(string p) : base(p) { }
    }

    /// <summary>
    /// Utility network containment is not active
    /// </summary>
    internal sealed class NoContainerViewActiveException : UtilityNetworkException
    {
        /// <summary>
        /// The same summary appears on NoContainerActiveException below, but the two are separate
        /// types and a catch of one does not catch the other.
        /// </summary>
        internal NoContainerViewActiveException(string p) : base(p) { }
    }

    /// <summary>
    /// Utility network containment is not active
    /// </summary>
    internal sealed class NoContainerActiveException : UtilityNetworkException
    {
        internal NoContainerActiveException(string p) : base(p) { }
    }

    internal sealed class AssociationErrorException : UtilityNetworkException
    {
        internal AssociationErrorException(string p) : base(p) { }
    }

    internal sealed class TracingPointsErrorException : UtilityNetworkException
    {
        internal TracingPointsErrorException(string p) : base(p) { }
    }

    internal sealed class SourceErrorException : UtilityNetworkException
    {
        internal SourceErrorException(string p) : base(p) { }
    }

    #region VersionView

    /// <summary>
    /// The VersionView region groups the terminal, device, line and association rule and role
    /// failures; the region has no effect on the compiled types.
    /// </summary>
    internal sealed class TerminalConfigurationErrorException : UtilityNetworkException
    {
        internal TerminalConfigurationErrorException(string p) : base(p) { }
    }

    internal sealed class TerminalPathsErrorException : UtilityNetworkException
    {
        internal TerminalPathsErrorException(string p) : base(p) { }
    }

    internal sealed class DeviceFeatureErrorException : UtilityNetworkException
    {
        internal DeviceFeatureErrorException(string p) : base(p) { }
    }

    internal sealed class LineFeatureErrorException : UtilityNetworkException
    {
        internal LineFeatureErrorException(string p) : base(p) { }
    }    

    internal sealed class TerminalConnectionsErrorException : UtilityNetworkException
    {
        internal TerminalConnectionsErrorException(string p) : base(p) { }
    }

    /// <summary>
    /// The message is the only data carried; no rule or feature details are stored on the
    /// exception.
    /// </summary>
    internal sealed class AssociationRuleException : UtilityNetworkException
    {
        internal AssociationRuleException(string p) : base(p) { }
    }

    internal sealed class AssociationRoleException : UtilityNetworkException
    {
        internal AssociationRoleException(string p) : base(p) { }
    }
    #endregion VersionView
}
