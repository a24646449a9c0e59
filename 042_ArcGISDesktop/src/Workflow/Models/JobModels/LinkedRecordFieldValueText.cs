/*
 * Gives a grid the stored text converted by EsriFieldTypeConverter into an object of the field's
 * DataType.
 */
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  internal class LinkedRecordFieldValueText : AuxRecordFieldValueText
  {
    public object GridDisplayValue
    {
      get
      {
        return EsriFieldTypeConverter.StringToObject(PropValue, DataType);
      }
    }
  }
}
