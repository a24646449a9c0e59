/*
 * Backs the define-fields panel, whose view only loads its XAML. CreateAsync closes the domain
 * window, validates the configured fields, strips current_date defaults from non-date fields, and
 * renames any field that uses a reserved name. Only after those steps does it ask the controller
 * to create the schema. It returns false when validation fails, after showing an error message.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;

internal partial class DefineInspectionFieldsView : UserControl
{
	public DefineInspectionFieldsView()
	{
		InitializeComponent();
	}
}

internal abstract class DefineInspectionFieldsViewModelBase : InspectionViewerConfigurationAwareViewModel
{
	internal bool ValidateInspectionFields()
	{
		if (InspectionConfig?.InspectionFields != null)
		{
			// Names are compared with default string equality, so fields named A, B, A give 2
			// distinct names against a count of 3, and validation fails.
			int distinctNameCount = InspectionConfig.InspectionFields.Select((InspectionFeatureAttribute x) => x.Name).Distinct().Count();
			if (InspectionConfig.InspectionFields.Count != distinctNameCount)
			{
				DialogManager.ShowMessageBox(InspectionViewerResources.ThereCannotBeDuplicateFieldNamesInAnInspection, InspectionViewerResources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
				return false;
			}
			return true;
		}
		DialogManager.ShowMessageBox(InspectionViewerResources.ThereIsNoActiveInspectionConfiguration, InspectionViewerResources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
		return false;
	}

	internal async Task<bool> CreateAsync()
	{
		InspectionController.Instance.CloseManageDomainWindow();
		if (ValidateInspectionFields())
		{
			foreach (InspectionFeatureAttribute inspectionField in InspectionConfig.InspectionFields)
			{
				// A current_date default is kept only on date field types and is removed from
				// every other field.
				if (inspectionField.Defaults.HasValues && !InspectionSchemaUtil.DateFieldTypes.Contains(inspectionField.FieldType) && inspectionField.Defaults.ContainsKey("current_date"))
				{
					inspectionField.Defaults.Remove("current_date");
				}
			}
			foreach (string reservedField in InspectionViewerConstants.ReservedFieldNames)
			{
				InspectionFeatureAttribute inspectionFeatureAttribute = InspectionConfig.InspectionFields.FirstOrDefault((InspectionFeatureAttribute x) => x.Name == reservedField);
				if (inspectionFeatureAttribute != null)
				{
					string name = inspectionFeatureAttribute.Name;
					string fieldName = inspectionFeatureAttribute.Name;
					// Tries suffixes 1 to 99 until a name is free: a field named R becomes R1, or
					// R2 if R1 is already taken.
					for (int i = 1; i < 100 && InspectionConfig.InspectionFields.FirstOrDefault((InspectionFeatureAttribute x) => x.Name == name) != null; i++)
					{
						name = fieldName + i;
					}
					inspectionFeatureAttribute.Name = name;
				}
			}
			return await InspectionController.Instance.CreateNewInspectionSchemaAsync(InspectionConfig);
		}
		return false;
	}
}
