namespace ArcGIS.Desktop.NationalImagery.Mensuration
{
    /// <summary>
    /// One tool of the mensuration panel: its id and whether its toggle is checked.
    /// </summary>
    internal sealed class MensurationToolViewModel : Framework.Contracts.ViewModelBase
    {
        private bool _isChecked;

        public MensurationToolViewModel(string toolId)
        {
            ToolId = toolId;
        }

        public string ToolId { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
    }
}
