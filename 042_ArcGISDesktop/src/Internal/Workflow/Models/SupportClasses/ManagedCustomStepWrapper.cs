using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using System;
using System.Reflection;
#nullable disable

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  /// <summary>
  /// Calls methods by name on an object loaded by reflection; Initialize must be called before any
  /// invoke.
  /// </summary>
  internal class ManagedCustomStepWrapper
  {
    private Type type;
    private object obj;

    internal ManagedCustomStepWrapper()
    {
    }

    internal void Initialize(object o)
    {
      obj = o;
      // Throws if o is null, because GetType is called on it.
      type = o.GetType();
    }

    /// <summary>
    /// Returns null when the result is not a string array.
    /// </summary>
    public string[] InvokeStringArr(string method, string[] args)
    {
      object res = Invoke(method, args);
      return res as string[];
    }

    public string[,] Invoke2DimStringArr(string method, string[] args)
    {
      object res = Invoke(method, args);
      return res as string[,];
    }

    //Invokes a function to retrieve a parameter value
    private object Invoke(string methodName, string[] args)
    {
      try
      {
        //For getters, the available overloads are the empty constructor OR (string[]) - only select that overload
        Type[] p;
        // A null args selects the parameterless overload; otherwise only the overload taking a
        // single string[] matches.
        if (args == null)
          p = new Type[0];
        else
          p = new Type[] {typeof(string[])};
        
        MethodInfo getArrayValueMethod = type.GetMethod(methodName, p);           //Note: GetMethod will not throw an exception
        
        // The parameter name passed to ArgumentException is the method name that was not found.
        if (getArrayValueMethod == null)
          throw new ArgumentException(Resources.ErrorInvalidMethodName, methodName);

        object result;
        if (args != null)
          result = getArrayValueMethod.Invoke(obj, new[] {(object)args});           //Wrap string args in an object array to ensure they are passed in correctly
        else 
          result = getArrayValueMethod.Invoke(obj, null);

        return result;
      }
      catch (TargetInvocationException e)
      {
        Logger.Log(() => { return string.Format("Failed to find or invoke method {0} in class {1} loaded from {2}: {3}", 
                                                methodName, obj.GetType().Name, type.Assembly, e.InnerException != null ? e.InnerException.Message : e.Message); });
        if (e.InnerException != null)
          throw e.InnerException;

        //Cannot get here without an InnerException because the Target invocation exception is called by reflection
        throw;
      }
      catch (Exception ex)
      {
        Logger.Log(() => { return string.Format("Failed to find or invoke method {0} in class {1} loaded from {2}: {3}", 
                                                methodName, obj.GetType().Name, type.Assembly ,ex.Message); });
        throw;
      }
    }
  }
}
