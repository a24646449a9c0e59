/*
 * Defines an exception hierarchy for network diagram operations: an abstract internal base derived
 * from Exception, and five sealed subclasses that add no state. Each subclass passes a message,
 * and optionally an inner exception, to the base, which hands them to Exception. Callers can catch
 * the base type to handle all five failures together, or catch one subclass for a single case.
 */
using System;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
    [Serializable]
    internal abstract class NetworkDiagramsException : Exception
    {
        /// <summary>
        /// The parameterless constructor leaves the message to Exception's default. None of the
        /// subclasses here calls it, since each one requires a message.
        /// </summary>
        internal NetworkDiagramsException() { }
        internal NetworkDiagramsException(string msg) : base(msg) { }
        internal NetworkDiagramsException(string msg, Exception e) : base(msg, e) { }
    }

    [Serializable]
    internal sealed class UnrelatedSelectionException : NetworkDiagramsException
    {
        internal UnrelatedSelectionException(string p) : base(p)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its details and stack trace survive
        /// the wrapping.
        /// </summary>
        internal UnrelatedSelectionException(string p, Exception e) : base(p, e)
        {
        }
    }

    [Serializable]
    internal sealed class DiagramNotConsistentException : NetworkDiagramsException
    {
        internal DiagramNotConsistentException(string p) : base(p)
        {
        }

        internal DiagramNotConsistentException(string p, Exception e) : base(p, e)
        {
        }
    }

    [Serializable]
    internal sealed class NetworkNotValidException : NetworkDiagramsException
    {
        internal NetworkNotValidException(string p) : base(p)
        {
        }

        internal NetworkNotValidException(string p, Exception e) : base(p, e)
        {
        }
    }

    [Serializable]
    internal sealed class NoSpatialReferenceException : NetworkDiagramsException
    {
        internal NoSpatialReferenceException(string p) : base(p)
        {
        }

        internal NoSpatialReferenceException(string p, Exception e) : base(p, e)
        {
        }
    }

    [Serializable]
    internal sealed class EmptyPortalUserNameException : NetworkDiagramsException
    {
        internal EmptyPortalUserNameException(string p) : base(p)
        {
        }

        internal EmptyPortalUserNameException(string p, Exception e) : base(p, e)
        {
        }
    }
}
