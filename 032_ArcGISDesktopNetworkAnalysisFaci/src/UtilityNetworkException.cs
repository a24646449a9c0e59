using System;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	/// <summary>
	/// Base Utility Network exception class.
	/// </summary>
	internal abstract class UtilityNetworkException : Exception
	{
		/// <summary>
		/// Abstract with internal constructors, so only types in this assembly can derive from it,
		/// and catching this type catches every tracing error below.
		/// </summary>
		internal UtilityNetworkException() : base()
		{
		}

		internal UtilityNetworkException(string msg) : base(msg)
		{
		}

		internal UtilityNetworkException(string msg, Exception e) : base(msg, e)
		{
		}
	}

	/// <summary>
	/// Exception class indicating that the source name doesn't point to a valid source in the model - i.e: it is null,
	/// a non-source subtype or a non-source feature class.
	/// </summary>
	internal sealed class InvalidSourceNameException : UtilityNetworkException
	{
		/// <summary>
		/// Each derived type takes both a message and an inner exception; the inner one may be null
		/// when no other exception caused it.
		/// </summary>
		internal InvalidSourceNameException(string p, Exception e) : base(p, e)
		{
		}
	}

	/// <summary>
	/// Exception class indicating that the given subtype isn't a circuit source, and hence doesn't support EPCL.
	/// </summary>
	internal sealed class SubtypeIsNotACircuitSourceException : UtilityNetworkException
	{
		internal SubtypeIsNotACircuitSourceException(string p, Exception e) : base(p, e)
		{
		}
	}

	/// <summary>
	/// Exception class indicating that one or more assets in the selection set of a map isn't
	/// a container, and can't be traced for containment.
	/// </summary>
	internal sealed class ContainerSelectionSetException : UtilityNetworkException
	{
		internal ContainerSelectionSetException(string p, Exception e) : base(p, e)
		{
		}
	}

	/// <summary>
	/// I am not sure what went wrong. But something did!
	/// </summary>
	internal sealed class HaveNoIdeaWhatWentWrong : UtilityNetworkException
	{
		internal HaveNoIdeaWhatWentWrong(string p, Exception e) : base(p, e)
		{
		}
	}
}
