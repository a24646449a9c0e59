using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// One evaluator assignment of a travel attribute (an attribute on a source, in one direction,
	/// or an element type's default), holding the view model of its evaluator.
	/// </summary>
	public sealed partial class EvaluatorAssignmentViewModel : ViewModelBase
	{
		private EvaluatorViewModelBase _evaluator;

		/// <summary>
		/// The view model of the assigned evaluator.
		/// </summary>
		public EvaluatorViewModelBase Evaluator
		{
			get => _evaluator;
			set => SetProperty(ref _evaluator, value, () => Evaluator);
		}

		/// <summary>
		/// The category of the assignment's evaluator, or of its reference to another assignment.
		/// </summary>
		public EvaluatorAssignmentCategoryDescriptor CategoryDescriptor
			=> _evaluator?.EvaluatorModel == null ? null : EvaluatorAssignmentCategoryDescriptorFactory.Find(_evaluator.EvaluatorModel.GuidValue);

		/// <summary>
		/// Raised when the assigned evaluator's values change, with the name of the changed value.
		/// </summary>
		public event PropertyChangedEventHandler EvaluatorChanged;

		internal void NotifyEvaluatorChanged(string propertyName)
		{
			EvaluatorChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			NotifyPropertyChanged(nameof(CategoryDescriptor));
		}
	}
}
