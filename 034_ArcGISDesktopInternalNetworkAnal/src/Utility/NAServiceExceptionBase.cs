namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  using System;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Custom exception type for network analysis services.
  /// </summary>
  internal abstract class NAServiceExceptionBase : Exception
  {
    #region Constructors

    /// <summary>
    /// Instantiates a new instance of the NAServiceExceptionBase class.
    /// </summary>
    /// <param name="msg">Message for the exception.</param>
    /// <param name="innerException">Inner exception.</param>
    /// <param name="memberName">Name of the member responsible for throwing the exception.</param>
    internal NAServiceExceptionBase(string msg, Exception innerException = null, [CallerMemberName] string memberName = "") : base(string.IsNullOrEmpty(msg) ? "Error" : msg, innerException)
    {
      // Filled by the compiler with the calling member's name unless a caller passes one
      // explicitly; an empty or null message was already replaced by "Error" in the base call.
      CallerMemberName = memberName;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Name of the member responsible for throwing the exception.
    /// </summary>
    internal string CallerMemberName { get; private set; }

    /// <summary>The message followed by the member that threw it, as a task's messages show a service failure.</summary>
    internal static string GetAdornedMessageText(string message, string callerMemberName) => $"{message} ({callerMemberName})";

    #endregion Properties
  }
}
