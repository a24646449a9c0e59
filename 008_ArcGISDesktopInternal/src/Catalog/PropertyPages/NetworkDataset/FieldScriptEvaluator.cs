/*
 * Holds the field script evaluator model and its view model. The model passes the FieldScript type
 * to the shared script base. The view model only supplies its localized type name and marks itself
 * initialized, and adds no dependency scanning of its own.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class FieldScriptEvaluator : ScriptEvaluatorBase
    {
        internal FieldScriptEvaluator() : base(PropertyPages.NetworkDataset.EvaluatorType.FieldScript)
        { }
    }

    public sealed class FieldScriptEvaluatorViewModel : ScriptEvaluatorViewModelBase
    {
        internal FieldScriptEvaluatorViewModel(FieldScriptEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent) : base(evaluatorModel, parent)
        {
            IsInitialized = true;
        }

        // The following properties are expected to be specialized by subclasses to return non-empty values ...
        public override string LocalizedTypeName
        {
            get { return TravelAttributesPropertyPageViewRes.Evaluator_FieldScript_TypeName; }
        }
    }
}
