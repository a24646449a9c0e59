/*
 * Holds one row of the add-entry form: an inspection field paired with an editable value entity,
 * serialized to JSON under the short keys f, val and fId. The constructor creates the value entity
 * only when a field is given, so members that read FieldValue either check it for null or rely on
 * Field being set. The date-type check decides whether the icon acts as a button, its tooltip, and
 * what the icon command does, and it also counts toward whether the icon shows. PauseEvents and
 * ResumeEvents switch the value entity's Evented flag off and on.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;

internal class AddEntryFieldAndValueInfo : PropertyChangedBase
{
	[JsonProperty("f")]
	public InspectionFeatureAttribute Field { get; private set; }

	[JsonProperty("val")]
	public DefineInspectionFieldEntity FieldValue { get; private set; }

	[JsonProperty("fId")]
	public string FieldId => Field?.Id ?? string.Empty;

	private bool IsFieldTypeDateType
	{
		get
		{
			if (FieldValue != null)
			{
				return InspectionSchemaUtil.DateFieldTypes.Contains(FieldValue.FieldType);
			}
			return false;
		}
	}

	public RelayCommand HandleIconClickCommand => new RelayCommand(() =>
	{
		if (IsFieldTypeDateType)
		{
			FieldValue.Value = DateTime.Now;
		}
	}, true);

	internal bool IsInvalid
	{
		get
		{
			// Only required fields can be invalid, and a non-null Field here means the constructor
			// already created FieldValue.
			if (Field?.IsRequired ?? false)
			{
				return !FieldValue.HasValue;
			}
			return false;
		}
	}

	[JsonIgnore]
	public string Name => (Field?.Name ?? string.Empty) + ((Field?.IsRequired ?? false) ? (" " + InspectionViewerResources.RequiredField) : string.Empty);

	[JsonIgnore]
	public bool ShowFieldIcon
	{
		get
		{
			// The icon shows for double, date and integer values, but a domain-typed value hides
			// it even when it is also an integer.
			if (FieldValue != null)
			{
				if (!FieldValue.IsDoubleValueType)
				{
					if (!IsFieldTypeDateType)
					{
						if (!FieldValue.IsDomainValueType)
						{
							return FieldValue.IsIntegerValueType;
						}
						return false;
					}
					return true;
				}
				return true;
			}
			return false;
		}
	}

	[JsonIgnore]
	public string FieldIconButtonTooltip
	{
		get
		{
			if (!IsFieldTypeDateType)
			{
				return string.Empty;
			}
			return InspectionViewerResources.UseCurrentDate;
		}
	}

	[JsonIgnore]
	public bool FieldIconIsButton => IsFieldTypeDateType;

	internal AddEntryFieldAndValueInfo(InspectionFeatureAttribute field)
	{
		Field = field;
		if (field != null)
		{
			FieldValue = new DefineInspectionFieldEntity(isWholeNumberSetting: true)
			{
				FieldId = field.Id
			};
		}
	}

	internal void FieldTypeChanged()
	{
		FieldValue.FieldTypeChanged();
	}

	internal void ResumeEvents()
	{
		if (FieldValue != null)
		{
			FieldValue.Evented = true;
		}
	}

	internal void PauseEvents()
	{
		if (FieldValue != null)
		{
			FieldValue.Evented = false;
		}
	}
}
