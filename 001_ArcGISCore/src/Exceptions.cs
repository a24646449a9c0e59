using System;

namespace ArcGIS.Core
{
  /// <summary>
  /// An exception type indicating an invalid method call since the object 
  /// has already been disposed.
  /// </summary>
  [Serializable]
  public class ObjectDisconnectedException : System.Exception
  {
    ///<summary>
    /// Class constructor.
    ///</summary>
    public ObjectDisconnectedException() { }

    ///<summary>
    /// The Message for this Exception.
    ///</summary>
    public override string Message
    {
      // The message is fixed by this override, so no constructor overload can change it.
      get
      {
        return "This object has been previously disposed and cannot be manipulated.";
      }
    }
  }

  /// <summary>
  /// An exception type indicating that the method or property must be
  /// called on a specific thread.
  /// </summary>
  [Serializable]
  public class CalledOnWrongThreadException : System.Exception
  {
    ///<summary>
    /// Class constructor.
    ///</summary>
    public CalledOnWrongThreadException() { }

    ///<summary>
    /// The Message for this Exception.
    ///</summary>

    public override string Message
    {
      get
      {
        return "This method or property must be called on the thread this object was created on.";
      }
    }
  }

  /// <summary>
  /// An exception type indicating that the COM object has been constructed incorrectly.
  /// </summary>
  [Serializable]
  public class ConstructedOnWrongThreadException : System.Exception
  {
    ///<summary>
    /// Class constructor.
    ///</summary>
    public ConstructedOnWrongThreadException() { }

    ///<summary>
    /// The Message for this Exception.
    ///</summary>

    public override string Message
    {
      get
      {
        // The wording depends on the host process, so the message points at QueuedTask.Run only
        // when running inside ArcGIS Pro.
        if (Internal.Interop.IsRunningInElraVo())
          return "This object must be created within the lambda passed to QueuedTask.Run, or on a compatible STA thread.";
        else
          return "This object must be created on a compatible STA thread.";
      }
    }
  }

  /// <summary>
  /// This is a helper class that translates exceptions using a filter function.
  /// If the filter yields no exception then a FatalArcGISException is returned.
  /// </summary>
  public sealed class ExceptionTranslator
  {
    /// <summary>
    /// The constructor is private because the type only exposes the static Translate method and is
    /// never meant to be instantiated.
    /// </summary>
    private ExceptionTranslator() { }

    /// <summary>
    /// Converts a COM exception into a managed exception type.
    /// </summary>
    /// <param name="e">Exception that was encountered. This is the exception before any conversion.</param>
    /// <param name="filter">Filtering function used for conversion.</param>
    /// <returns>Returns the converted/translated managed exception.</returns>
    public static System.Exception Translate(System.Exception e, TranslateHResultDelegate filter)
    {
      // A null filter or a null exception skips translation and falls straight through to the
      // fatal wrapper.
      if (filter != null && e != null)
      {
        // The filter sees only the HResult, so two exceptions with the same code always translate
        // to the same managed type.
        Exception converted = filter(e.HResult);
        if (converted != null)
          return converted;
      }
      // When the filter returns null, the original exception is wrapped as fatal rather than
      // rethrown, so callers never get back the exception they passed in.
      return new FatalArcGISException(e);
    }
  }

}
