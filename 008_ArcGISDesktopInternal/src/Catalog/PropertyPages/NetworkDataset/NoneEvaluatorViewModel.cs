namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class NoneEvaluatorViewModel : EvaluatorViewModelBase
    {
        /// <summary>
        /// Nothing to load, so the view model is ready as soon as it is built.
        /// </summary>
        internal NoneEvaluatorViewModel(NoneEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent) : base(evaluatorModel, parent)
        {
            IsInitialized = true;
        }

        // The following properties are expected to be specialized by subclasses to return non-empty values ...
        public override string LocalizedTypeName
        {
            get { return string.Empty; }
        }
    }
}
