using System.Globalization;
using seldaRex;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    /// <summary>
    /// One row of the variables page: a level variable (its field, alias and statistic) with the
    /// limits, ideal value, weight and balance of its attribute constraint as the page edits them.
    /// </summary>
    public class VariableViewModel : NamedPropertryViewModel
    {
        private BalancedItem _balanced = new BalancedItem(false);
        private string _min = string.Empty, _max = string.Empty, _ideal = string.Empty, _weight = string.Empty;

        internal VariableViewModel(string fieldName, string alias, ETDSummarizations summarization)
            : base(string.IsNullOrEmpty(alias) ? fieldName : alias)
        {
            FieldName = fieldName;
            Summarization = summarization;
        }

        public string FieldName { get; }

        public ETDSummarizations Summarization { get; }

        /// <summary>A variable without a statistic has no territory value to constrain.</summary>
        public bool CanCreateConstraint => Summarization != ETDSummarizations.esriTDSNone;

        public BalancedItem Balanced
        {
            get { return _balanced; }
            set { if (SetProperty(ref _balanced, value)) IsDirty = true; }
        }

        public string Min { get { return _min; } set { if (SetProperty(ref _min, value)) IsDirty = true; } }
        public string Max { get { return _max; } set { if (SetProperty(ref _max, value)) IsDirty = true; } }
        public string Ideal { get { return _ideal; } set { if (SetProperty(ref _ideal, value)) IsDirty = true; } }
        public string Weight { get { return _weight; } set { if (SetProperty(ref _weight, value)) IsDirty = true; } }

        public bool IsEmptyConstraint =>
            !(Balanced?.Balanced ?? false) && string.IsNullOrEmpty(Min) && string.IsNullOrEmpty(Max) &&
            string.IsNullOrEmpty(Ideal) && string.IsNullOrEmpty(Weight);

        /// <summary>Shows a saved constraint: NaN limits are blank, the weight fraction is shown as a percentage.</summary>
        internal void InitConstraint(ITDAttributeConstraint constraint)
        {
            Min = ToText(constraint.MinimumValue);
            Max = ToText(constraint.MaximumValue);
            Ideal = ToText(constraint.IdealValue);
            Weight = constraint.BalancingWeight > 0 ? ToText(constraint.BalancingWeight * 100) : string.Empty;
            Balanced = new BalancedItem(constraint.BalancingWeight > 0 && double.IsNaN(constraint.IdealValue));
        }

        private static string ToText(double value) => double.IsNaN(value) ? string.Empty : value.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>The balance column's choice, yes or no; two items with the same choice are equal.</summary>
    public class BalancedItem : System.IEquatable<BalancedItem>
    {
        public BalancedItem(bool balanced)
        {
            Balanced = balanced;
        }

        public bool Balanced { get; }

        public string Name => Balanced ? LocalResources.ActiveLevelSettingsDialogViewRes.VariablesPageBalanceColumnValue_Yes
                                       : LocalResources.ActiveLevelSettingsDialogViewRes.VariablesPageBalanceColumnValue_No;

        public bool Equals(BalancedItem other) => other != null && other.Balanced == Balanced;

        public override bool Equals(object obj) => Equals(obj as BalancedItem);

        public override int GetHashCode() => Balanced.GetHashCode();

        public override string ToString() => Name;
    }
}
