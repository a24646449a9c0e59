/*
 * Drives the regular expression check rule. After base initialization it reads the selected
 * layer's data connection, opens its table and passes the names of its string fields to a
 * RegularExpressionFieldsViewModel, which parses the stored "searchgoal" parameter into per-field
 * expressions. Loading repeats whenever SelectedMapLayer changes. When the fields view model has
 * validated edited expressions, it calls OnFieldExpressionsValidated, which writes the joined
 * expressions back to "searchgoal". HasError combines the base rule's errors with those of the
 * field expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class RegularExpressionCheckViewModel : BaseCheckViewModel
    {
        private RegularExpressionFieldsViewModel _fieldsViewModel;
        /// <summary>
        /// Built once and shared by all instances; it combines the basic run-data-check filter with
        /// RegularExpressionMapMemberFilter.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var filter = new RunDataCheckBasicFilter();
            filter.AddRuleResourceFilter(new RegularExpressionMapMemberFilter());

            return filter;
        }

        public RegularExpressionCheckViewModel(RunDataCheckRule rule, Mapping.MapViewInternal mapView)
            : base(rule, rule.RuleType, mapView)
        {
            // InitializeAsync starts without being awaited, so the constructor returns before the
            // fields are loaded; HasError is raised at once so listeners read the current state.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

            NotifyPropertyChanged(() => this.HasError);
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);

            if (null != SelectedMapLayer)
            {
                await LoadFields();
            }

            // The handler is attached only after the first load, so a layer set during base
            // initialization is loaded once, by the call above.
            PropertyChanged += SelectedMapLayerPropertyChanged;
            SetInitialized();
        }

        private async void SelectedMapLayerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SelectedMapLayer") && null != SelectedMapLayer)
            {
                await LoadFields();
            }
        }

        private async Task LoadFields()
        {
            ArcGIS.Core.CIM.CIMDataConnection layerConnection = null;
            // GetDataConnection runs inside QueuedTask.Run, and its result is captured into the
            // local for use after the await.
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() => layerConnection = SelectedMapLayer.GetDataConnection());
            if (null != layerConnection)
            {
                var mapMemberTable =
                    await Desktop.Internal.Core.ItemInfoHelper.GetTableFromDataConnectionAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(layerConnection));
                // Keeps string fields only; when editor tracking is on, the editor and creator
                // fields are dropped by case-insensitive name comparison, because && binds tighter
                // than ||.
                var stringFields =
                     mapMemberTable?.Fields?.FieldArray.Where(x => x.Type == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString).Where(x => !mapMemberTable.EditorTrackingEnabled || string.Compare(mapMemberTable.EditorFieldName, x.Name, true) != 0
                                                                                                && string.Compare(mapMemberTable.CreatorFieldName, x.Name, true) != 0).ToArray();

                // A missing table or field array gives an empty list, which leaves
                // AllExpressionsEmpty true.
                FieldsViewModel.Initialize(stringFields?.Select(x => x.Name).ToArray() ?? Array.Empty<string>());
                FieldsViewModel.ParseSearchGoal(CheckParameters.GetValueOrDefault("searchgoal"));

                // Parsed expressions are not marked modified, so this validation sets their states
                // but does not write searchgoal back.
                if (FieldsViewModel.AllExpressionsEmpty == false)
                {
                    await FieldsViewModel.ValidateFieldExpressions();
                }

                NotifyPropertyChanged(() => this.FieldsViewModel);
                NotifyPropertyChanged(() => this.HasError);
            }
        }

        public RegularExpressionFieldsViewModel FieldsViewModel
        {
            get { return _fieldsViewModel ?? (_fieldsViewModel = new RegularExpressionFieldsViewModel(this)); }
        }

        public override bool HasError
        {
            get { return base.HasError || FieldsViewModel.HasError; }
        }

        public override string this[string columnName]
        {
            get
            {
                if (columnName == Desktop.Internal.Mapping.Utilities.GetPropertyName(() => FieldsViewModel))
                {
                    // Reports "Required" when no field has an expression.
                    return FieldsViewModel.AllExpressionsEmpty ? "Required" : base[columnName];
                }

                return base[columnName];
            }
        }

        public void OnFieldExpressionsValidated()
        {
            CheckParameters["searchgoal"] = FieldsViewModel.JoinFieldExpressions();
            NotifyPropertyChanged(() => this.FieldsViewModel);
            NotifyPropertyChanged(() => this.HasError);
        }

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
    }
}
