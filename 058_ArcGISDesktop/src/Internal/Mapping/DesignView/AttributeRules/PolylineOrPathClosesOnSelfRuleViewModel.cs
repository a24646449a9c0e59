/*
 * Holds the editable state of a rule that checks whether a polyline or path closes on itself, and
 * exposes it to the design view. The first four constructors build a new rule with default
 * settings. The two constructors that take an existing rule read the stored search goal back from
 * its check parameters. Setting SearchGoal writes the goal into CheckParameters and picks the
 * matching error number and message. A PropertyChanged handler marks an unmodified rule as
 * Modified. PaneLoadedCommand runs InitializeAsync, which loads the rule's Arcade expression once
 * per instance.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal class PolylineOrPathClosesOnSelfRuleViewModel : BaseReviewerAttributeRuleViewModel
	{
		private string _scriptExpression;
		private PolylineOrPathClosesOnSelfRuleSearchGoal _searchGoal;
		/// <summary>
		/// The keys are looked up by position: index 1 holds the search goal and index 2 holds the
		/// rule type. Reordering the array changes which key each constructor and the SearchGoal
		/// setter writes.
		/// </summary>
		private string[] _checkParameterKeys = new string[]
		{
			"InputFilters",
			"searchgoal",
			"ReviewerRuleType"
		};
		private RelayCommand _paneLoadedCmd;
		/// <summary>
		/// These are the severity choices offered to the view, from 1 to 5.
		/// </summary>
		private List<int> _severityList = new List<int>()
		{
			1,
			2,
			3,
			4,
			5
		};
		/// <summary>
		/// This is set only after InitializeAsync has replaced the expression. Until then, each
		/// pane load repeats the expression check.
		/// </summary>
		private bool _isInitialized;

		public bool IsInitialized
		{
			get
			{
				return _isInitialized;
			}
			set
			{
				SetProperty(ref _isInitialized, value, () => IsInitialized);
			}
		}

		public ICommand PaneLoadedCommand
		{
			get
			{
				return _paneLoadedCmd;
			}
		}

		public PolylineOrPathClosesOnSelfRuleSearchGoal SearchGoal
		{
			get
			{
				return _searchGoal;
			}
			set
			{
				// The parameter and error are rewritten only when SetProperty reports a change.
				// The goal is stored as lowercase enum text, so Closed is written as "closed". The
				// constructors that load an existing rule parse that text back without regard to
				// case.
				if (SetProperty(ref _searchGoal, value, () => SearchGoal))
				{
					if (CheckParameters.Parameters.ContainsKey(_checkParameterKeys[1]))
					{
						CheckParameters.Parameters[_checkParameterKeys[1]] = value.ToString().ToLower();
					}
					else
					{
						CheckParameters.Parameters.Add(_checkParameterKeys[1], value.ToString().ToLower());
					}
					SetRuleError();
				}
			}
		}

		public bool NameIsEmpty
		{
			get
			{
				return string.IsNullOrEmpty(this.Name);
			}
			// The assigned value is ignored. Setting the property only tells bindings to re-read
			// NameIsEmpty and IsRuleValid.
			set
			{
				this.NotifyPropertyChanged("NameIsEmpty");
				this.NotifyPropertyChanged("IsRuleValid");
			}
		}

		public List<int> SeverityList
		{
			get
			{
				return _severityList;
			}
			set
			{
				SetProperty(ref _severityList, value, () => SeverityList);
			}
		}

		/// <summary>
		/// This constructor is for a new rule with no rule type, so the category is fixed at -1
		/// rather than derived from a type.
		/// </summary>
		public PolylineOrPathClosesOnSelfRuleViewModel(WorkspaceViewModel parentWorkspace, string key) : base(parentWorkspace, key)
		{
			this.EditState = DesignViewEditState.New;
			base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
			this.Name = LocalResources.ReviewerViewRes.NewPolylineOrPathClosesOnSelfRuleName;
			base.Exclude = false;
			base.Batch = false;
			base.AttributeRuleCategory = -1L;
			// Assigning through the property rather than the field makes the setter write the
			// search goal parameter and the error, as long as Closed differs from the field's
			// current value.
			this.SearchGoal = PolylineOrPathClosesOnSelfRuleSearchGoal.Closed;

			if (CheckParameters.Parameters.ContainsKey(_checkParameterKeys[2]))
			{
				CheckParameters.Parameters[_checkParameterKeys[2]] = (int)ReviewerRuleType.PolylineOrPathClosesOnSelfRule;
			}
			else
			{
				CheckParameters.Parameters.Add(_checkParameterKeys[2], (int)ReviewerRuleType.PolylineOrPathClosesOnSelfRule);
			}
			
			_paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => { return true; }, true, true);
		}

		public PolylineOrPathClosesOnSelfRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key) : base(type, parentWorkspace, key)
		{
			this.EditState = DesignViewEditState.New;
			base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
			this.Name = LocalResources.ReviewerViewRes.NewPolylineOrPathClosesOnSelfRuleName;
			base.Exclude = false;
			base.Batch = false;
			// The category follows the rule type: Constraint gives 6, Validation gives 9, and any
			// other type gives -1.
			base.AttributeRuleCategory = type == AttributeRuleType.Constraint ? 6 : type == AttributeRuleType.Validation ? 9 : -1;
			if (CheckParameters.Parameters.ContainsKey(_checkParameterKeys[2]))
			{
				CheckParameters.Parameters[_checkParameterKeys[2]] = (int)ReviewerRuleType.PolylineOrPathClosesOnSelfRule;
			}
			else
			{
				CheckParameters.Parameters.Add(_checkParameterKeys[2], (int)ReviewerRuleType.PolylineOrPathClosesOnSelfRule);
			}
			
			_paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => { return true; }, true, true);
			this.SearchGoal = PolylineOrPathClosesOnSelfRuleSearchGoal.Closed;
		}

		/// <summary>
		/// This is the non-composite form. It forwards false and an empty composite name to the
		/// full constructor.
		/// </summary>
		public PolylineOrPathClosesOnSelfRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, WorkspaceViewModel parentWorkspace, string key) :
			this(type, reviewerRuleType, false, string.Empty, parentWorkspace, key)
		{
		}

		public PolylineOrPathClosesOnSelfRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, bool isCompositeRule, string compositeRuleName, WorkspaceViewModel parentWorkspace, string key) : base(type, isCompositeRule, compositeRuleName, parentWorkspace, key)
		{
			this.EditState = DesignViewEditState.New;
			// The caller's reviewer rule type is stored first, because the check parameter below
			// is written from this property rather than from a fixed value.
			this.ReviewerRuleType = reviewerRuleType;
			base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
			this.Name = LocalResources.ReviewerViewRes.NewPolylineOrPathClosesOnSelfRuleName;
			base.Exclude = false;
			base.Batch = false;
			base.AttributeRuleCategory = type == AttributeRuleType.Constraint ? 6 : type == AttributeRuleType.Validation ? 9 : -1;
			if (CheckParameters.Parameters.ContainsKey(_checkParameterKeys[2]))
			{
				CheckParameters.Parameters[_checkParameterKeys[2]] = (int)this.ReviewerRuleType;
			}
			else
			{
				CheckParameters.Parameters.Add(_checkParameterKeys[2], (int)this.ReviewerRuleType);
			}
			
			this.SearchGoal = PolylineOrPathClosesOnSelfRuleSearchGoal.Closed;
			_paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => { return true; }, true, true);
		}

		/// <summary>
		/// This constructor loads an existing rule. The search goal is written to the field
		/// directly, so CheckParameters, the error number and the message keep whatever the loaded
		/// rule already holds. If the key is absent, the field keeps its default value.
		/// </summary>
		public PolylineOrPathClosesOnSelfRuleViewModel(IAttributeRuleInterop interop, WorkspaceViewModel parentWorkspace, string key) : base(interop, parentWorkspace, key)
		{
			// Category
			base.AttributeRuleCategory = this.Type == AttributeRuleType.Constraint ? 6 : this.Type == AttributeRuleType.Validation ? 9 : -1;

			INativePropertySet nativePropertySet = interop.GetCheckParameters();
			if (nativePropertySet != null && nativePropertySet.ContainsKey(_checkParameterKeys[1]))
			{
				string searchGoal = nativePropertySet.GetValue(_checkParameterKeys[1]) != null ? (nativePropertySet.GetValue(_checkParameterKeys[1])).ToString() : "";
				if (!string.IsNullOrEmpty(searchGoal))
				{
					// The parse ignores case, so stored "unclosed" becomes Unclosed. Text that
					// names no member of the enum makes Enum.Parse throw.
					this._searchGoal = (PolylineOrPathClosesOnSelfRuleSearchGoal)Enum.Parse(typeof(PolylineOrPathClosesOnSelfRuleSearchGoal), searchGoal, true);
				}
				else
				{
					this._searchGoal = PolylineOrPathClosesOnSelfRuleSearchGoal.None;
				}
			}

			_paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => { return true; }, true, true);
			// The handler is attached after every constructor assignment, so the category and
			// search goal set above do not pass through OnPropertyChanged.
			base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
		}

		//AttributeRule
		public PolylineOrPathClosesOnSelfRuleViewModel(AttributeRule attributeRule, WorkspaceViewModel parentWorkspace, string key) : base(attributeRule, parentWorkspace, key)
		{
			// Category
			base.AttributeRuleCategory = this.Type == AttributeRuleType.Constraint ? 6 : this.Type == AttributeRuleType.Validation ? 9 : -1;

			INativePropertySet nativePropertySet = attributeRule.CheckParameters;
			if (nativePropertySet != null && nativePropertySet.ContainsKey(_checkParameterKeys[1]))
			{
				string searchGoal = nativePropertySet.GetValue(_checkParameterKeys[1]) != null ? (nativePropertySet.GetValue(_checkParameterKeys[1])).ToString() : "";
				if (!string.IsNullOrEmpty(searchGoal))
				{
					this._searchGoal = (PolylineOrPathClosesOnSelfRuleSearchGoal)Enum.Parse(typeof(PolylineOrPathClosesOnSelfRuleSearchGoal), searchGoal, true);
				}
				else
				{
					this._searchGoal = PolylineOrPathClosesOnSelfRuleSearchGoal.None;
				}
			}

			_paneLoadedCmd = new RelayCommand(async () => await InitializeAsync(), () => { return true; }, true, true);
			base.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
		}

		/// <summary>
		/// The handler skips base-class properties except Name, Filter, Insert, Update and Delete.
		/// Every other property it receives goes on to the edit-state check. Limit and trigger
		/// changes also tell bindings to re-check IsRuleValid.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ((!e.PropertyName.Equals("Name") &&
					!e.PropertyName.Equals("Filter") &&
					!e.PropertyName.Equals("Insert") &&
					!e.PropertyName.Equals("Update") &&
					!e.PropertyName.Equals("Delete")) &&
				this.IsBaseProperty(e.PropertyName))
			{
				return;
			}
			switch (e.PropertyName)
			{
				case "Name":
					this.NotifyPropertyChanged("NameIsEmpty");
					// A name change refreshes NameIsEmpty and marks the rule Modified.
					break;
				case "UpperLimit":
				case "LowerLimit":
				case "ValueLimit":
					this.NotifyPropertyChanged("IsRuleValid");
					break;
				case "Insert":
				case "Update":
				case "Delete":
				case "Filter":
					this.NotifyPropertyChanged("IsRuleValid");
					break;
			}
			// Only Unmodified moves to Modified. New stays New, so editing a rule that has not
			// been saved keeps it marked as new.
			if (this.EditState == DesignViewEditState.Unmodified)
			{
				this.EditState = DesignViewEditState.Modified;
			}
		}

		/// <summary>
		/// Closed gives error 185 and Unclosed gives 396. Any other goal, such as the None set for
		/// an empty stored value, falls back to 185 with the generic message.
		/// </summary>
		private void SetRuleError()
		{
			if (this.SearchGoal == PolylineOrPathClosesOnSelfRuleSearchGoal.Closed)
			{
				ErrorNumber = 185L;
				ErrorMessage = LocalResources.ReviewerViewRes.PolylineOrPathClosesOnSelfClosed;
			}
			else if (this.SearchGoal == PolylineOrPathClosesOnSelfRuleSearchGoal.Unclosed)
			{
				ErrorNumber = 396L;
				ErrorMessage = LocalResources.ReviewerViewRes.PolylineOrPathClosesOnSelfUnClosed;
			}
			else
			{
				ErrorNumber = 185L;
				ErrorMessage = LocalResources.ReviewerViewRes.PolylineOrPathClosesOnSelfRuleErrorMessage;
			}
		}

		/// <summary>
		/// The script is fetched only while _scriptExpression is empty and is then cached. Later
		/// pane loads reuse it without calling DesignViewUtil again.
		/// </summary>
		private async Task InitializeAsync()
		{
			if (!IsInitialized)
			{
				if (string.IsNullOrEmpty(_scriptExpression)) _scriptExpression = await DesignViewUtil.GetReviewerArcadeScriptExpressionAsync(ArcGIS.Desktop.Internal.Mapping.ReviewerRuleType.PolylineOrPathClosesOnSelfRule, Type);
				// The comparison uses the current culture and ignores case. When the expression
				// already matches the script, nothing is assigned and IsInitialized stays false.
				if (String.Compare(this.Expression, _scriptExpression, StringComparison.CurrentCultureIgnoreCase) != 0)
				{
					Expression = _scriptExpression;
					IsInitialized = true;
				}
			}
		}
	}
}
