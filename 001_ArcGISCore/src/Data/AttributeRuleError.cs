using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// An error feature of a validation rule, with the field values that
  /// <see cref="AttributeRuleManager.UpdateErrors(IEnumerable{AttributeRuleError})"/> writes to it.
  /// </summary>
  public sealed class AttributeRuleError
  {
    /// <summary>Creates the update of one error feature.</summary>
    /// <param name="errorType">The error table the feature is in.</param>
    /// <param name="globalID">The global ID of the error feature.</param>
    /// <param name="fieldValues">The fields to update (such as ErrorStatus or CorrectionNotes) and their new values.</param>
    public AttributeRuleError(ValidationErrorType errorType, Guid globalID, IReadOnlyDictionary<string, object> fieldValues)
    {
      ErrorType = errorType;
      GlobalID = globalID;
      FieldValues = fieldValues ?? throw new ArgumentNullException(nameof(fieldValues));
    }

    /// <summary>Gets the error table the feature is in.</summary>
    public ValidationErrorType ErrorType { get; }

    /// <summary>Gets the global ID of the error feature.</summary>
    public Guid GlobalID { get; }

    /// <summary>Gets the fields to update and their new values.</summary>
    public IReadOnlyDictionary<string, object> FieldValues { get; }
  }
}
