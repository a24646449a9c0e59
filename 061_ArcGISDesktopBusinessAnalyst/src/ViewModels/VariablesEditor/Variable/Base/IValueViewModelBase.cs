namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base
{
    /// <summary>
    /// One editable setting of the variables editor (nothing in the part calls it through this interface yet).
    /// </summary>
    internal interface IValueViewModelBase
    {
    }
}
