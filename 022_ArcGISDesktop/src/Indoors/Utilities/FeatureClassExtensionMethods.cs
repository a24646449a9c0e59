/*
 * Writes attribute values into features but skips any field that an enabled attribute rule fills
 * for the current edit event. UpdateFieldsWithAttributeRule fills one set for insert-triggered
 * rules and one for update-triggered rules. SetAttributeRuleToInsert or SetAttributeRuleToUpdate
 * then makes one of them the active set. Every setter tests the active set first, so one of those
 * two must run before any setter; the active set starts null and Contains on it would throw. The
 * helpers find fields by case-insensitive name and assign, null or copy values between features,
 * with variants that write only when the target is empty or unedited.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Indoors;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ArcGIS.Desktop.Indoors.Utilities
{
  static class FeatureClassExtensionMethods
  {
    /// <summary>
    /// Holds a reference to one of the two sets below, not a copy, so a later
    /// UpdateFieldsWithAttributeRule changes what it contains.
    /// </summary>
    public static HashSet<string> _fieldsWithAttributeRule;
    public static HashSet<string> _fieldsWithAttributeRuleonInsert = new HashSet<string>();
    public static HashSet<string> _fieldsWithAttributeRuleonUpdate = new HashSet<string>();

    public static void SetAttributeRuleToInsert()
    {
      _fieldsWithAttributeRule = _fieldsWithAttributeRuleonInsert;
    }

    public static void SetAttributeRuleToUpdate()
    {
      _fieldsWithAttributeRule = _fieldsWithAttributeRuleonUpdate; 
    }

    /// <summary>
    /// Both sets are cleared, then each enabled rule adds its field name to the insert set, the
    /// update set, or both by its triggering events; disabled rules are ignored. Set lookups are
    /// exact and case-sensitive, unlike FindFieldByName.
    /// </summary>
    public static void UpdateFieldsWithAttributeRule(this ArcGIS.Core.Data.Table table)
    {
      _fieldsWithAttributeRuleonInsert.Clear();
      _fieldsWithAttributeRuleonUpdate.Clear();
      foreach (var attributeRule in table.GetDefinition().GetAttributeRules(ArcGIS.Core.Data.AttributeRuleType.All))
      {
        if (attributeRule.GetIsEnabled())
        {
          if (attributeRule.GetTriggeringEvents().Insert)
          {
           _fieldsWithAttributeRuleonInsert.Add(attributeRule.GetFieldName());
          }

          if (attributeRule.GetTriggeringEvents().Update)
          {
            _fieldsWithAttributeRuleonUpdate.Add(attributeRule.GetFieldName());
          }
        }
      }
    }

    /// <summary>
    /// Matches the feature's table fields by name, ignoring case under the current culture; a null
    /// feature, null table or no match gives null.
    /// </summary>
    static Field FindFieldByName(ArcGIS.Core.Data.Feature feature, string fieldName)
    {
      if (null != feature)
        if (null != feature.GetTable())
          return feature.GetTable().Fields().FirstOrDefault(f => f.Name.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase));
      return null;
    }

    /// <summary>
    /// A missing field is skipped silently; the write uses the field's own spelling of the name.
    /// </summary>
    internal static void SetFieldByName<T>(this ArcGIS.Core.Data.Feature feature, string fieldName, T value)
    {
      if (_fieldsWithAttributeRule.Contains(fieldName))
        return;

      var field = FindFieldByName(feature, fieldName);
      if (null != field)
        feature[field.Name] = value;
    }

    /// <summary>
    /// Nullable fields become null, others take defaultValue; for example, a non-nullable integer
    /// field with defaultValue 0 receives 0.
    /// </summary>
    internal static void SetFieldToNull<T>(this ArcGIS.Core.Data.Feature feature, string fieldName, T defaultValue)
    {
      if (_fieldsWithAttributeRule.Contains(fieldName))
        return;

      var field = FindFieldByName(feature, fieldName);
      if (null != field)
      {
        if (field.IsNullable)
          feature[field.Name] = null;
        else
          feature[field.Name] = defaultValue;
      }
    }

		/// <summary>
		/// FieldIsEmptyString treats any value that is not a string as empty, so a numeric field
		/// holding 5 counts as empty and is overwritten.
		/// </summary>
		internal static void SetFieldIfEmpty<T>(this ArcGIS.Core.Data.Feature feature, string fieldName, T value)
		{
			if (_fieldsWithAttributeRule.Contains(fieldName))
				return;

			if (null != FindFieldByName(feature, fieldName))
				if (FieldIsEmptyString(feature, fieldName))
					SetFieldByName(feature, fieldName, value);
		}

    /// <summary>
    /// With overwriteIfNotChanged, a non-empty value is also replaced when the feature reports no
    /// change to that field.
    /// </summary>
    internal static void SetFieldIfEmptyOrNotChanged<T>(this ArcGIS.Core.Data.Feature feature, string fieldName, T value, bool overwriteIfNotChanged = false)
		{
			if (_fieldsWithAttributeRule.Contains(fieldName))
				return;

			if (null != FindFieldByName(feature, fieldName))
      {
        if (FieldIsEmptyString(feature, fieldName))
          SetFieldByName(feature, fieldName, value);
        else if (overwriteIfNotChanged)
        {
          var findField = feature.FindField(fieldName);
          if (!feature.HasValueChanged(findField))
            SetFieldByName(feature, fieldName, value);
        }
      }
		}

    /// <summary>
    /// Copies the raw value; nothing happens when either field is missing.
    /// </summary>
    internal static void TransferFieldValueBetweenFeatureClasses(this ArcGIS.Core.Data.Feature toFeature, string toFieldName, ArcGIS.Core.Data.Feature fromFeature, string fromFieldName)
		{
			if (_fieldsWithAttributeRule.Contains(toFieldName))
				return;

			Field toField = FindFieldByName(toFeature, toFieldName);
			Field fromField = FindFieldByName(fromFeature, fromFieldName);
			if (null != fromField && null != toField)
				toFeature[toField.Name] = fromFeature[fromField.Name];
		}

    /// <summary>
    /// A missing source feature or source field nulls the target, or gives it the default; a
    /// missing target field leaves everything untouched.
    /// </summary>
    internal static void TransferFieldValueBetweenFeatureClasses<T>(this ArcGIS.Core.Data.Feature toFeature, string toFieldName, ArcGIS.Core.Data.Feature fromFeature, string fromFieldName, T defaultValue)
    {
      if (_fieldsWithAttributeRule.Contains(toFieldName))
        return;

      if (null == fromFeature)
      {
        SetFieldToNull(toFeature, toFieldName, defaultValue);
        return;
      }
      Field toField = FindFieldByName(toFeature, toFieldName);
      Field fromField = FindFieldByName(fromFeature, fromFieldName);
      if (null != toField)
      {
        if (null == fromField)
        {
          SetFieldToNull(toFeature, toFieldName, defaultValue);
          return;
        }
        toFeature[toField.Name] = fromFeature[fromField.Name];
      }
    }

    /// <summary>
    /// Copies only when both fields exist and the target is empty, or the flag is set and the
    /// target is unchanged.
    /// </summary>
    internal static void CopyValuesIfTargetEmptyOrNotChagned(this ArcGIS.Core.Data.Feature toFeature, string toFieldName, ArcGIS.Core.Data.Feature fromFeature, string fromFieldName, bool overwriteIfNotChanged = false)
		{
			if (_fieldsWithAttributeRule.Contains(toFieldName))
				return;

      if (null != FindFieldByName(toFeature, toFieldName))
        if (null != FindFieldByName(fromFeature, fromFieldName))
        {
          if (FieldIsEmptyString(toFeature, toFieldName))
            TransferFieldValueBetweenFeatureClasses(toFeature, toFieldName, fromFeature, fromFieldName);
          else if (overwriteIfNotChanged)
          {
            var findField = toFeature.FindField(toFieldName);
            if (!toFeature.HasValueChanged(findField))
              TransferFieldValueBetweenFeatureClasses(toFeature, toFieldName, fromFeature, fromFieldName);
          }
        }
		}

    /// <summary>
    /// Unlike the overload above, a missing source field with the flag set also clears an unchanged
    /// target through SetFieldToNull.
    /// </summary>
    internal static void CopyValuesIfTargetEmptyOrNotChagned<T>(this ArcGIS.Core.Data.Feature toFeature, string toFieldName, ArcGIS.Core.Data.Feature fromFeature, string fromFieldName, T defaultValue, bool overwriteIfNotChanged = false)
    {
      if (_fieldsWithAttributeRule.Contains(toFieldName))
        return;

      if (null != FindFieldByName(toFeature, toFieldName))
      {
        if (null != FindFieldByName(fromFeature, fromFieldName))
        {
          if (FieldIsEmptyString(toFeature, toFieldName))
          {
            TransferFieldValueBetweenFeatureClasses(toFeature, toFieldName, fromFeature, fromFieldName);
            return;
          }
          else if (overwriteIfNotChanged)
          {
            var toFindField = toFeature.FindField(toFieldName);
            if (!toFeature.HasValueChanged(toFindField))
              TransferFieldValueBetweenFeatureClasses(toFeature, toFieldName, fromFeature, fromFieldName);

            return;
          }
        }
        else if (overwriteIfNotChanged)
        {
          var toFindField = toFeature.FindField(toFieldName);
          if (!toFeature.HasValueChanged(toFindField))
            SetFieldToNull(toFeature, toFieldName, defaultValue);
        }
      }
    }
    /// <summary>
    /// Copies only into an empty target and never overwrites an existing value.
    /// </summary>
    internal static void CopyValuesIfTargetEmpty(this ArcGIS.Core.Data.Feature toFeature, string toFieldName, ArcGIS.Core.Data.Feature fromFeature, string fromFieldName)
		{
			if (_fieldsWithAttributeRule.Contains(toFieldName))
				return;

			if (null != FindFieldByName(toFeature, toFieldName))
        if (null != FindFieldByName(fromFeature, fromFieldName))
          if (FieldIsEmptyString(toFeature, toFieldName))
						TransferFieldValueBetweenFeatureClasses(toFeature, toFieldName, fromFeature, fromFieldName);
    }

    /// <summary>
    /// A null feature counts as not empty, and any non-string value counts as empty.
    /// </summary>
    internal static bool FieldIsEmptyString(this ArcGIS.Core.Data.Feature feature, string fieldId)
    {
      if (feature != null)
      {
        var s = feature[fieldId] as string;
        return s == null || s.Trim().Length == 0;
      }
      return false;
    }
    /// <summary>
    /// Features match when their tables share a handle; a null feature or table gives false.
    /// </summary>
    internal static bool HaveSameFC(this ArcGIS.Core.Data.Feature feature1, ArcGIS.Core.Data.Feature feature2)
    {
			var fcDef1 = feature1?.GetTable();
			var fcDef2 = feature2?.GetTable(); 

			if(null == fcDef1 || null == fcDef2)
				return false;

			return fcDef1.Handle == fcDef2.Handle;
		}
  
    /// <summary>Gives every vertex of the feature's shape the Z, unless an attribute rule writes the shape field.</summary>
    public static void SetFeatureZ(this ArcGIS.Core.Data.Feature feature, double z)
    {
      if (_fieldsWithAttributeRule.Contains(((ArcGIS.Core.Data.FeatureClass)feature.GetTable()).GetDefinition().GetShapeField()))
        return;
      // Only multipart shapes such as polylines and polygons are rewritten; other geometries are
      // left as they are.
      if (feature.GetShape() is ArcGIS.Core.Geometry.Multipart shape)
        feature.SetShape(ArcGIS.Core.Geometry.GeometryEngine.Instance.SetConstantZ(shape, z));
    }
  }
}
