namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// An <see cref="EvaluatorViewModelBase"/> implementation for the <see cref="CustomEvaluator"/>
	/// class.
	/// </summary>
	public sealed class CustomEvaluatorViewModel : EvaluatorViewModelBase
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CustomEvaluatorViewModel"/> object.
		/// </summary>
		internal CustomEvaluatorViewModel(CustomEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent, false, null)
		{
			// No async loading happens, so it is marked initialized at once.
			this.IsInitialized = true;
		}

		/// <summary>
		/// Gets the localized type name of the evaluator.
		/// </summary>
		public override string LocalizedTypeName
		{
			get { return Res.TravelAttributesPropertyPageViewRes.Evaluator_Custom_TypeName; }
		}

		/// <summary>
		/// Updates the display name and display description properties of the view model.
		/// </summary>
		public override void UpdateDisplayValue()
		{
			// The display value is the model's internal name, with no extra formatting.
			this.DisplayValue = this.EvaluatorModel.InternalDisplayName;
			// The description format takes one argument, the display value set just above, so the
			// order of these two lines matters.
			this.DisplayDescription = string.Format(Res.TravelAttributesPropertyPageViewRes.Evaluator_Custom_TypeDescriptionFormat1Arg, this.DisplayValue);
		}
	}
}
