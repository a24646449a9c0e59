/*
 * Exposes the chosen list item's display text for a grid and requires DisplayValue to have a
 * value.
 */
namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  internal class LinkedRecordFieldValueList : AuxRecordFieldValueList
  {
    public object GridDisplayValue
    {
      get
      {
        return DisplayValue.Value.Value;
      }
    }
  }
}
