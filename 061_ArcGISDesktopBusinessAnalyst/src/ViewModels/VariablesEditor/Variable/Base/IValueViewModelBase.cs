namespace ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base
{
    /// <summary>
    /// One editable setting of the variables editor, as the editor reads and saves it.
    /// </summary>
    internal interface IValueViewModelBase
    {
        string Title { get; }
        bool HasError { get; }
        void SaveToSource();
    }
}
