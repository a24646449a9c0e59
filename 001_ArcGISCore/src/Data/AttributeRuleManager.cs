using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Evaluates the attribute rules of a geodatabase and updates the errors its validation rules found.
  /// </summary>
  public sealed class AttributeRuleManager : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AttributeRuleManager(IntPtr attributeRulesHandle, Geodatabase geodatabase)
    {
      if (attributeRulesHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(attributeRulesHandle));
      Geodatabase = geodatabase;
      Attach(attributeRulesHandle);
    }

    /// <summary>Placeholder class id: it stands for the absent engine's id of the rules of a workspace.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => PlaceholderGuid.For("ArcGIS.Core.Data.AttributeRuleManager");

    /// <summary>Gets the geodatabase whose rules this manager evaluates.</summary>
    public Geodatabase Geodatabase { get; }

    /// <summary>Whether the data store can evaluate attribute rules.</summary>
    public bool IsEvaluationSupported() => Interop.Geodatabase.Geodatabase_IsAttributeRulesEvaluationServiceSupported(Handle);

    /// <summary>Evaluates the rules that the description names, over its area or selected rows.</summary>
    public AttributeRuleEvaluationResult Evaluate(AttributeRuleEvaluationDescription description)
    {
      if (description == null)
        throw new ArgumentNullException(nameof(description));

      CoreObjectsBase extent = description.Extent?.ToCoreObjectsBase();
      int[] ruleTypes = (description.AttributeRuleTypes ?? Enumerable.Empty<AttributeRuleType>()).Select(t => (int)t).ToArray();
      IntPtr[] selectionHandles = description.Selections?.Select(s => s.Handle).ToArray() ?? Array.Empty<IntPtr>();
      try
      {
        Interop.Geodatabase.Geodatabase_EvaluateAttributeRules(Handle, ruleTypes, extent?.Handle ?? IntPtr.Zero, selectionHandles,
          description.EvaluateChangesInVersion, description.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous,
          out int numberOfErrors);
        return new AttributeRuleEvaluationResult(numberOfErrors);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>Writes the errors' field values to their error features, one property set an error table.</summary>
    public void UpdateErrors(IEnumerable<AttributeRuleError> errors)
    {
      if (errors == null)
        throw new ArgumentNullException(nameof(errors));

      try
      {
        IntPtr allErrorFeatures = Interop.Geodatabase.Geodatabase_CreateArray();
        foreach (var errorsOfType in errors.GroupBy(e => e.ErrorType))
        {
          IntPtr errorFeatures = Interop.Geodatabase.Geodatabase_AddErrorTypeAsPropertySet(allErrorFeatures, errorsOfType.Key);
          foreach (AttributeRuleError error in errorsOfType)
          {
            Interop.Geodatabase.Geodatabase_AddErrorFeature(errorFeatures, error.GlobalID.ToString("B").ToUpperInvariant(),
              error.FieldValues.Keys.ToArray(), error.FieldValues.Values.ToArray());
          }
        }
        Interop.Geodatabase.Geodatabase_UpdateAttributeRuleErrors(Handle, allErrorFeatures);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
