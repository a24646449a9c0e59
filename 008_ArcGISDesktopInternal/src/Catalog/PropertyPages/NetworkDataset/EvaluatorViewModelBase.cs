using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Base of the view models that edit one evaluator model (<see cref="EvaluatorBase"/>) of an
	/// evaluator assignment. The derived view models set <see cref="IsInitialized"/> once they have
	/// loaded their model; edits made before that do not count as modifications.
	/// </summary>
	public abstract partial class EvaluatorViewModelBase : ViewModelBase
	{
		private bool _isInitialized;
		private bool _isModified;
		private string _displayValue = string.Empty;
		private string _displayDescription = string.Empty;

		protected EvaluatorViewModelBase(EvaluatorBase evaluatorModel, EvaluatorAssignmentViewModel parent)
			: this(evaluatorModel, parent, false, null)
		{
		}

		/// <param name="evaluatorModel">The model that the view model edits.</param>
		/// <param name="parent">The assignment that holds the evaluator.</param>
		/// <param name="isModified">Whether the view model starts out as modified (a model made anew rather than read from the schema).</param>
		/// <param name="eargsTemp">A property change to pass on to the parent once the view model stands; null for none.</param>
		protected EvaluatorViewModelBase(EvaluatorBase evaluatorModel, EvaluatorAssignmentViewModel parent, bool isModified, System.ComponentModel.PropertyChangedEventArgs eargsTemp)
		{
			EvaluatorModel = evaluatorModel;
			Parent = parent;
			_isModified = isModified;
			if (eargsTemp != null)
				parent?.NotifyEvaluatorChanged(eargsTemp.PropertyName);
		}

		/// <summary>
		/// The evaluator model edited by this view model.
		/// </summary>
		public EvaluatorBase EvaluatorModel { get; }

		/// <summary>
		/// The assignment that holds the evaluator.
		/// </summary>
		public EvaluatorAssignmentViewModel Parent { get; }

		public EvaluatorType EvaluatorType => EvaluatorModel?.EvaluatorType ?? EvaluatorType.None;

		/// <summary>
		/// Set by the derived view models when their model is loaded. Setting it refreshes the
		/// display value.
		/// </summary>
		public bool IsInitialized
		{
			get => _isInitialized;
			protected set
			{
				if (SetProperty(ref _isInitialized, value, () => IsInitialized) && value)
					UpdateDisplayValue();
			}
		}

		/// <summary>
		/// Whether the evaluator was edited since it was loaded.
		/// </summary>
		public bool IsModified
		{
			get => _isModified;
			set => SetProperty(ref _isModified, value, () => IsModified);
		}

		/// <summary>
		/// Friendly type name of the evaluator, the cell value of the evaluator type column.
		/// </summary>
		public abstract string LocalizedTypeName { get; }

		/// <summary>
		/// The value shown for the evaluator in the evaluator grid.
		/// </summary>
		public string DisplayValue
		{
			get => _displayValue;
			set => SetProperty(ref _displayValue, value ?? string.Empty, () => DisplayValue);
		}

		/// <summary>
		/// The longer description shown for the evaluator (the grid's tooltip).
		/// </summary>
		public string DisplayDescription
		{
			get => _displayDescription;
			set => SetProperty(ref _displayDescription, value ?? string.Empty, () => DisplayDescription);
		}

		/// <summary>
		/// Updates <see cref="DisplayValue"/> and <see cref="DisplayDescription"/>; by default both
		/// are the localized type name.
		/// </summary>
		public virtual void UpdateDisplayValue()
		{
			DisplayValue = LocalizedTypeName;
			DisplayDescription = LocalizedTypeName;
		}

		/// <summary>
		/// A warning to show for the evaluator; empty when there is none.
		/// </summary>
		public virtual string GetWarningMessage()
		{
			return string.Empty;
		}

		/// <summary>
		/// Names of the network attributes whose values the evaluator reads.
		/// </summary>
		public virtual IEnumerable<string> DependsOnAttributeNames => Enumerable.Empty<string>();

		/// <summary>
		/// Renames a network attribute that the evaluator reads.
		/// </summary>
		public virtual void SubstituteDependsOnAttributeName(string fromName, string toName)
		{
		}

		/// <summary>
		/// Names of the general parameters whose values the evaluator reads.
		/// </summary>
		public virtual IEnumerable<string> DependsOnGeneralParameterNames => Enumerable.Empty<string>();

		/// <summary>
		/// Renames a general parameter that the evaluator reads.
		/// </summary>
		public virtual void SubstituteDependsOnGeneralParameterName(string fromName, string toName)
		{
		}

		/// <summary>
		/// Whether a parameter of the given variant type may be read by the evaluator.
		/// </summary>
		internal virtual bool SupportsUsageOfParameterOfVarType(VarEnum varType)
		{
			return false;
		}

		/// <summary>
		/// Marks the view model modified once it is initialized, refreshes the display value and
		/// tells the parent assignment.
		/// </summary>
		protected void OnEvaluatorModelChanged(string propertyName)
		{
			if (!IsInitialized)
				return;
			IsModified = true;
			UpdateDisplayValue();
			Parent?.NotifyEvaluatorChanged(propertyName);
		}
	}

	/// <summary>
	/// Base of the field script and element script evaluator view models: the script's
	/// expression, pre-logic and language, read from and written to the script evaluator model.
	/// </summary>
	public abstract partial class ScriptEvaluatorViewModelBase : EvaluatorViewModelBase
	{
		protected ScriptEvaluatorViewModelBase(ScriptEvaluatorBase evaluatorModel, EvaluatorAssignmentViewModel parent)
			: base(evaluatorModel, parent)
		{
		}

		public ScriptEvaluatorBase ScriptEvaluatorModel => EvaluatorModel as ScriptEvaluatorBase;

		public string Expression
		{
			get => ScriptEvaluatorModel?.Expression ?? string.Empty;
			set
			{
				var model = ScriptEvaluatorModel;
				if (model == null || string.Equals(model.Expression, value, StringComparison.Ordinal))
					return;
				model.Expression = value;
				NotifyPropertyChanged(nameof(Expression));
				OnEvaluatorModelChanged(nameof(Expression));
			}
		}

		public string PreLogic
		{
			get => ScriptEvaluatorModel?.PreLogic ?? string.Empty;
			set
			{
				var model = ScriptEvaluatorModel;
				if (model == null || string.Equals(model.PreLogic, value, StringComparison.Ordinal))
					return;
				model.PreLogic = value;
				NotifyPropertyChanged(nameof(PreLogic));
				OnEvaluatorModelChanged(nameof(PreLogic));
			}
		}

		public ScriptingLanguageType LanguageType
		{
			get => ScriptEvaluatorModel?.LanguageType ?? ScriptEvaluatorBase.ScriptingLanguageSerializeNameToType(ScriptEvaluatorBase.DefaultLanguage);
			set
			{
				var model = ScriptEvaluatorModel;
				if (model == null || model.LanguageType == value)
					return;
				model.LanguageType = value;
				NotifyPropertyChanged(nameof(LanguageType));
				OnEvaluatorModelChanged(nameof(LanguageType));
			}
		}

		/// <summary>
		/// The display value of a script is its expression.
		/// </summary>
		public override void UpdateDisplayValue()
		{
			DisplayValue = Expression;
			DisplayDescription = string.IsNullOrWhiteSpace(PreLogic) ? Expression : PreLogic + Environment.NewLine + Expression;
		}

		/// <summary>
		/// Scripts written in a language whose support has ended are reported.
		/// </summary>
		public override string GetWarningMessage()
		{
			return ScriptEvaluatorBase.QueryScriptingLanguageLifeCycleSupportStatus(LanguageType) == ScriptingLanguageLifeCycleSupportStatus.None
				? NetworkDatasetSchemaProps.QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlagStatusMessage(EvaluatorBase.GetQueryValueUsageEnumValue(EvaluatorType))
				: string.Empty;
		}
	}
}
