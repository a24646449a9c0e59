/*
 * Backs a dialog where the user confirms datum transformations for one map. The view model listens
 * to its TransformationPickerProperties and copies the picker's IsModified flag into _isModified
 * each time that flag changes. OnOK rebuilds the map definition's datum transform arrays from the
 * selected transformations only when something was modified. It then hands the updated definition
 * to the mapping module and sets DialogResult to true.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.ConfirmTransformation
{
  internal class ConfirmTransformationViewModel : ViewModelBase
  {
    /// <summary>
    /// Copied from the picker's IsModified on each change notification, so it is only as current as
    /// the last notification from the attached picker.
    /// </summary>
    private bool _isModified = false;
    private bool? _dialogResult;
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    private Visibility _messageVisibility;
    public Visibility MessageVisibility
    {
      get { return _messageVisibility; }
      set { SetProperty(ref _messageVisibility, value, () => MessageVisibility); }
    }

    private TransformationPickerProperties _transformationPickerProperties;
    public TransformationPickerProperties TransformationPickerProperties
    {
      get { return _transformationPickerProperties; }
      set
      {
        // Detach from the old picker before replacing it and attach to the new one afterwards, so
        // only the current instance can update _isModified.
        if (TransformationPickerProperties != null)
          TransformationPickerProperties.PropertyChanged -= TransformationPickerProperties_PropertyChanged;
        SetProperty(ref _transformationPickerProperties, value, () => TransformationPickerProperties);
        if (TransformationPickerProperties != null)
          TransformationPickerProperties.PropertyChanged += TransformationPickerProperties_PropertyChanged;
      }
    }

    private void TransformationPickerProperties_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsModified")
        _isModified = TransformationPickerProperties.IsModified;
    }

    /// <summary>
    /// DialogResult is set only after the awaited update has finished, so any binding to it sees
    /// the map definition already written.
    /// </summary>
    public async void OnOK()
    {
      if (_isModified)
        await UpdateCIMTransforms();
      DialogResult = true;
    }

    private async Task UpdateCIMTransforms()
    {
      // The project ID is read on the calling thread and captured for the UpdateMapDefinitions
      // call inside the queued task.
      int projectID = Project.Current.GetID();
      await QueuedTask.Run(() =>
        {
          List<CIMDatumTransform> datumTransforms = new List<CIMDatumTransform>();
          List<CompositeHVDatumTransformation> compositeHVDatumTransformations = new List<CompositeHVDatumTransformation>();
          // Entries with no selected transformation or with null or empty XML are skipped. The
          // query is deferred, so each loop below evaluates it again.
          var selectedTransformations = TransformationPickerProperties.CoordinateSystemsWithTransform.Where(p => p.SelectedTransformation != null && !(string.IsNullOrEmpty(p.SelectedTransformation.DatumTransformationXml))).Select(p => p.SelectedTransformation);
          foreach (Transform transform in selectedTransformations.Where(p => p.IsHVDatumTransformation == false))
          {
            var cimDatumTransform = XmlUtil.DeserializeXMLEx<CIMDatumTransform>(transform.DatumTransformationXml, false);
            // XML that deserializes to null is dropped rather than stored as an empty entry.
            if (cimDatumTransform != null)
              datumTransforms.Add(cimDatumTransform);
          }
          foreach (Transform transform in selectedTransformations.Where(p => p.IsHVDatumTransformation == true))
          {
            CompositeHVDatumTransformation compHV = CompositeHVDatumTransformation.CreateFromXml(transform.DatumTransformationXml);
            if (compHV != null)
              compositeHVDatumTransformations.Add(compHV);
          }

          // Both arrays replace the previous ones wholesale. If nothing is selected, the map
          // definition ends up with two empty arrays.
          TransformationPickerProperties.CimMapDefinition.DatumTransforms = datumTransforms.ToArray();
          TransformationPickerProperties.CimMapDefinition.HVDatumTransforms = compositeHVDatumTransformations.ToArray();

          MappingModule.Current.UpdateMapDefinitions(projectID, new string[] { TransformationPickerProperties.MapPath }, new CIMMap[] { TransformationPickerProperties.CimMapDefinition }, new MapUpdateHint[] { MapUpdateHint.Other });
        });
    }
  }
}
