/*
 * Declares sealed exception types for the network analysis service layer. Each one is a thin
 * subclass that passes a message, an optional inner exception and the calling member's name to
 * NAServiceExceptionBase. Because memberName carries CallerMemberName, the compiler fills it with
 * the name of the member that constructs the exception, unless the caller passes a name
 * explicitly.
 */
using System.Runtime.CompilerServices;

using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	#region NAService Exceptions

	internal sealed class NetworkDatasetLayerSymbologyPropertiesException(string msg, System.Exception innerException = null, [CallerMemberName] string memberName = "") : NAServiceExceptionBase(msg, innerException, memberName)
	{ }

	internal sealed class NetworkAnalystLayerSymbologyPropertiesException(string msg, System.Exception innerException = null, [CallerMemberName] string memberName = "") : NAServiceExceptionBase(msg, innerException, memberName)
	{ }

	/// <summary>
	/// This is the only type here whose message can be omitted; it then defaults to an empty
	/// string.
	/// </summary>
	internal sealed class NotSupportedInTestModeException(string msg = "", System.Exception innerException = null, [CallerMemberName] string memberName = "") : NAServiceExceptionBase(msg, innerException, memberName)
	{ }

	internal sealed class NAServiceGeneralException(string msg, System.Exception innerException = null, [CallerMemberName] string memberName = "") : NAServiceExceptionBase(msg, innerException, memberName)
	{ }

	internal sealed class NAServiceNOOPException(string msg, System.Exception innerException = null, [CallerMemberName] string memberName = "") : NAServiceExceptionBase(msg, innerException, memberName)
	{ }

	#endregion NAService Exceptions
}
