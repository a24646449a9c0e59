namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The evaluator's own dialog: the data prepared before it opens, the edits made while it is
	/// open (held back from the parent assignment where the view model delays them) and the
	/// error message shown for the evaluator.
	/// </summary>
	public abstract partial class EvaluatorViewModelBase
	{
		private bool _isInDialog;

		/// <summary>
		/// The evaluator model edited by this view model.
		/// </summary>
		protected EvaluatorBase Model => EvaluatorModel;

		/// <summary>
		/// Whether the evaluator is edited in a dialog of its own.
		/// </summary>
		public bool HasEvaluatorDialog { get; protected set; }

		/// <summary>
		/// Whether the evaluator was edited since its dialog opened.
		/// </summary>
		public bool DialogModified { get; private set; }

		/// <summary>
		/// Whether edits made in the dialog reach the parent assignment only when the dialog closes.
		/// </summary>
		internal virtual bool DelayPropagateDialogEdits => false;

		/// <summary>
		/// Called before the evaluator's dialog opens.
		/// </summary>
		internal virtual void PrepareDialogData()
		{
			DialogModified = false;
			_isInDialog = HasEvaluatorDialog;
		}

		/// <summary>
		/// Called when the evaluator's dialog closes; passes on the held-back edits and tells
		/// whether the dialog changed the evaluator.
		/// </summary>
		internal virtual bool PostDialogEdit()
		{
			_isInDialog = false;
			if (DialogModified && DelayPropagateDialogEdits)
				OnEvaluatorModelChanged(nameof(EvaluatorModel));
			return DialogModified;
		}

		/// <summary>
		/// An error to show for the evaluator; empty when there is none.
		/// </summary>
		public virtual string GetErrorMessage()
		{
			return string.Empty;
		}

		/// <summary>
		/// Marks the evaluator edited; inside a dialog that delays its edits only the dialog's flag is set.
		/// </summary>
		protected void SetModified()
		{
			if (_isInDialog)
			{
				DialogModified = true;
				if (DelayPropagateDialogEdits)
					return;
			}
			OnEvaluatorModelChanged(nameof(EvaluatorModel));
		}
	}
}
