/*
 * Provides view models for the popup expression list, the change event that list raises, and
 * expression builders tied to special field sources. List items create relay commands on demand,
 * forward button actions to an IExpressionsPageItemEditor, and disconnect the commands when
 * disposed. PopupExpressionChangedEventArgs carries the kind of change and, for renames, the
 * expanded old and new names, which pages such as DataPageViewModel use to rewrite their
 * references. The properties-source builders take their fields from a PopupOptionsPropertiesSource
 * and add a knowledge graph data connection to the profile data. The config-field builders switch
 * to validation fields and expression while verifying, then restore the previous values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using System;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.Threading.Tasks;
using Label = ArcGIS.Core.CIM.LabelExpressionEngine;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// Dispose sets _disposed once. Derived overrides release their resources before calling the
	/// base, so they still see it as false.
	/// </summary>
	internal abstract class ExpressionItemBase : ViewModelBase, IDisposable
	{
		protected bool _disposed = false;

		public abstract void StartEditing();

		~ExpressionItemBase()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;
			}
		}

		/// <summary>
		/// The finalizer can still run later, but by then _disposed is set, so the overrides and
		/// the base do nothing.
		/// </summary>
		public void Dispose() => Dispose(true);
	}

	internal class NewExpressionItemViewModel : ExpressionItemBase
	{
		private IExpressionsPageItemEditor _expressionEditor;

		private RelayCommand _newExpressionCmd;

		public NewExpressionItemViewModel(IExpressionsPageItemEditor expressionEditor)
		{
			_expressionEditor = expressionEditor;
		}

		/// <summary>
		/// The command is disconnected and cleared once; reading NewExpressionCmd afterwards
		/// creates a new one.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (_newExpressionCmd != null)
				{
					_newExpressionCmd.Disconnect();
					_newExpressionCmd = null;
				}
			}

			base.Dispose(disposing);
		}

		public ICommand NewExpressionCmd
		{
			get
			{
				if (_newExpressionCmd == null)
				{
					// Created on the first read, which is normally the binding.
					_newExpressionCmd = new RelayCommand(
				() => OnNewExpression(),
				() => CanNewExpression(),
				isSingleUse: true,
				isExecuteOnUIThread: true);
				}

				return _newExpressionCmd;
			}
		}

		/// <summary>
		/// The guard also applies when the method is called directly rather than through the
		/// command.
		/// </summary>
		public void OnNewExpression()
		{
			if (!CanNewExpression())
				return;

			_expressionEditor.AddNewExpression();
		}

		/// <summary>
		/// Adding a new expression is never blocked.
		/// </summary>
		public bool CanNewExpression()
		{
			return true;
		}

		/// <summary>
		/// Nothing to edit on the add-new placeholder item.
		/// </summary>
		public override void StartEditing()
		{
		}
	}

	/// <summary>
	/// An existing expression in the list. Title edits stay in _title until CommitEditingTitle
	/// writes them to the expression, and CancelEdittingTitle reverts them.
	/// </summary>
	internal class ExpressionViewModel : ExpressionItemBase
	{
		private string _displayName;
		private bool _isInEditMode;
		private bool _isFocused;
		private PopupInfoExpression _expression;
		private IExpressionsPageItemEditor _expressionEditor;

		private string _title;



		private RelayCommand _editExpressionCmd;

		private RelayCommand _removeExpressionCmd;

		public ExpressionViewModel(PopupInfoExpression expressionInfo, IExpressionsPageItemEditor expressionEditor)
		{
			_expression = expressionInfo;
			_expressionEditor = expressionEditor;
			// The displayed text comes from the expression's ToString and is refreshed by
			// OnExpressionUpdated and CommitEditingTitle.
			_displayName = expressionInfo.ToString();
			_title = _expression.Title;
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (_editExpressionCmd != null)
				{
					_editExpressionCmd.Disconnect();
					_editExpressionCmd = null;
				}

				if (_removeExpressionCmd != null)
				{
					_removeExpressionCmd.Disconnect();
					_removeExpressionCmd = null;
				}
			}

			base.Dispose(disposing);
		}

		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				// IsDisplayExpression depends on DisplayName, so it is raised as well.
				if (SetProperty(ref _displayName, value, () => DisplayName))
				{
					NotifyPropertyChanged(() => IsDisplayExpression);
				}
			}
		}

		public PopupInfoExpression PopupExpression => _expression;


		public bool IsInEditMode
		{
			get { return _isInEditMode; }
			set
			{
				SetProperty(ref _isInEditMode, value, () => IsInEditMode);
			}
		}

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, () => Title); }
		}


		public bool IsFocused
		{
			get { return _isFocused; }
			set
			{
				SetProperty(ref _isFocused, value, () => IsFocused);
			}
		}

		/// <summary>
		/// This is an exact comparison with the expression's ToString text, so it depends on that
		/// output format.
		/// </summary>
		public bool IsDisplayExpression => _displayName == "Display Expression {expression/displayExp}";
		#region  Edit Expression Command (Button)
		public ICommand EditExpressionCmd
		{
			get
			{
				if (_editExpressionCmd == null)
				{
					_editExpressionCmd = new RelayCommand(
				() => OnEditExpression(),
				() => CanEditExpression(),
				isSingleUse: true,
				isExecuteOnUIThread: true);
				}

				return _editExpressionCmd;
			}
		}

		public void OnEditExpression()
		{
			if (!CanEditExpression())
				return;

			_expressionEditor.EditExpression(this);
		}

		/// <summary>
		/// Editing is blocked while the item is in edit mode.
		/// </summary>
		public bool CanEditExpression()
		{
			return !_isInEditMode;
		}
		#endregion

		#region Remove Expression Command (Button)
		public ICommand RemoveExpressionCmd
		{
			get
			{
				if (_removeExpressionCmd == null)
				{
					_removeExpressionCmd = new RelayCommand(
				() => OnRemoveExpression(),
				() => CanRemoveExpression(),
				isSingleUse: true,
				isExecuteOnUIThread: true);
				}

				return _removeExpressionCmd;
			}
		}

		public void OnRemoveExpression()
		{
			if (!CanRemoveExpression())
				return;

			_expressionEditor.RemoveExpression(this);
		}

		public bool CanRemoveExpression()
		{
			return true;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Call this after the expression changes elsewhere, so the displayed text matches it
		/// again.
		/// </summary>
		public void OnExpressionUpdated()
		{
			DisplayName = _expression.ToString();
		}

		/// <summary>
		/// Opens the expression editor, subject to the same rule as the edit button.
		/// </summary>
		public override void StartEditing()
		{
			OnEditExpression();
		}

		/// <summary>
		/// A blank or whitespace title such as "  " resets Title to the stored title and returns
		/// false. Otherwise the expression's title and display name are updated.
		/// </summary>
		public bool CommitEditingTitle()
		{
			// don't allow a missing title
			if (string.IsNullOrWhiteSpace(_title))
			{
				CancelEdittingTitle();
				return false;
			}

			_expression.Title = _title;
			DisplayName = _expression.ToString();
			return true;
		}

		public void CancelEdittingTitle()
		{
			Title = _expression.Title;
		}
		#endregion
	}

	/// <summary>
	/// Arguments when a <see cref="PopupInfoExpression"/> is added, updated or deleted
	/// </summary>
	internal class PopupExpressionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Only Updated can mark a rename; see HasNameChange.
		/// </summary>
		public enum ExpressionChange
		{
			Added,
			Removed,
			Updated
		}

		private PopupInfoExpression _popupExpression;
		private ExpressionChange _change;

		private string _oldExpressionName;

		private string _expandedOldExpressionName;
		private string _expandedNewExpressionName;

		/// <summary>
		/// Expanded names are computed only for renames; for Added or Removed they stay null.
		/// </summary>
		internal PopupExpressionChangedEventArgs(PopupInfoExpression expression, ExpressionChange change, string oldExpressionName)
		{
			_popupExpression = expression;
			_change = change;

			_oldExpressionName = oldExpressionName;

			if (HasNameChange)
			{
				_expandedOldExpressionName = PopupInfoExpression.ExpandedExpressionName(_oldExpressionName);
				_expandedNewExpressionName = PopupInfoExpression.ExpandedExpressionName(_popupExpression.Name);
			}
		}


		public PopupInfoExpression PopupExpression => _popupExpression;
		public ExpressionChange Change => _change;

		public string OldExpressionName => _oldExpressionName;

		/// <summary>
		/// An Added change is never a rename, even when the old name given differs from the
		/// expression's name.
		/// </summary>
		public bool HasNameChange => _change == ExpressionChange.Updated && _popupExpression.Name != _oldExpressionName;

		public string ExpandedOldExpressionName => _expandedOldExpressionName;

		public string ExpandedNewExpressionName => _expandedNewExpressionName;
	}

	/// <summary>
	/// An expression builder whose fields come from a properties source instead of a layer.
	/// </summary>
	internal class PropertiesSourceExpressionViewModel : BasicExpressionViewModel
	{
		private PopupOptionsPropertiesSource _propertiesSource;

		public PropertiesSourceExpressionViewModel(PopupOptionsPropertiesSource propertiesSource, string expression, string title, List<ArcGIS.Core.CIM.LabelExpressionEngine> supportedExpressionEngines, ArcGIS.Core.CIM.LabelExpressionEngine selectedExpressionEngine)
			: base(expression, title, supportedExpressionEngines, selectedExpressionEngine, false, false, false)
		{
			_propertiesSource = propertiesSource;
			// The fields are taken once, when the object is built; setting PropertiesSource later
			// does not reload them.
			Fields = _propertiesSource.GetPropertiesAsFields();
		}

		public PopupOptionsPropertiesSource PropertiesSource
		{
			get => _propertiesSource;
			set => SetProperty(ref _propertiesSource, value);
		}

		protected override void AddProfileDataToPropertySet(INativePropertySet propSet)
		{
			base.AddProfileDataToPropertySet(propSet);

			// Additional profile data

			// knowledge graph data connection
			foreach (var v in _propertiesSource.SampleArcadeValues)
			{
				if (v.Key == PopupPropertySourceArcadeObject.KGGraphDataConnection)
				{
					var dataConnection = v.Value as CIMKnowledgeGraphDataConnection;
					if (dataConnection != null)
					{
						propSet.AddKeyValue(cKGDataConnection, CartoXSerializer.SerializeObject(dataConnection));
					}
					else
					{
						var dataConnectionString = v.Value as string;
						if (dataConnectionString != null)
						{
							propSet.AddKeyValue(cKGDataConnection, dataConnectionString);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The popup-element form of the properties-source builder. It passes null as the base's first
	/// argument and adds the same knowledge graph profile data.
	/// </summary>
	internal class PropertiesPopupElementExpressionViewModel : PopupElementExpressionViewModel
	{
		private PopupOptionsPropertiesSource _propertiesSource;

		public PropertiesPopupElementExpressionViewModel(PopupOptionsPropertiesSource propertiesSource, string expression, string title) : base(null, expression, title)
		{
			_propertiesSource = propertiesSource;
			Fields = _propertiesSource.GetPropertiesAsFields();
		}

		protected override void AddProfileDataToPropertySet(INativePropertySet propSet)
		{
			base.AddProfileDataToPropertySet(propSet);

			// Additional profile data

			// knowledge graph data connection
			foreach (var v in _propertiesSource.SampleArcadeValues)
			{
				if (v.Key == PopupPropertySourceArcadeObject.KGGraphDataConnection)
				{
					var dataConnection = v.Value as CIMKnowledgeGraphDataConnection;
					if (dataConnection != null)
					{
						propSet.AddKeyValue(cKGDataConnection, CartoXSerializer.SerializeObject(dataConnection));
					}
					else
					{
						var dataConnectionString = v.Value as string;
						if (dataConnectionString != null)
						{
							propSet.AddKeyValue(cKGDataConnection, dataConnectionString);
						}
					}
				}
			}
		}

	}

	internal class ConfigFieldSourceExpressionViewModel : BasicExpressionViewModel
	{
		private PopupData _popupData;

		public ConfigFieldSourceExpressionViewModel(PopupData popupData, string expression, string title, List<Label> supportedExpressionEngines, Label selectedExpressionEngine) : base(expression, title, supportedExpressionEngines, selectedExpressionEngine, false, false, false)
		{
			// Popup data that is not a config-field source is rejected with ArgumentException;
			// null popupData fails when IsConfigFields is read.
			if (!popupData.IsConfigFields)
				throw new ArgumentException("PopupData is not a ConfigFieldSource");

			_popupData = popupData;

			Fields = _popupData.GetConfigFields();
		}

		public PopupData PopupData
		{
			get => _popupData;
			set => SetProperty(ref _popupData, value);
		}


		/// <summary>
		/// Verification runs on the expression and fields returned by GetConfigFieldsForValidate.
		/// The finally block puts back the previous fields and expression even if the base
		/// verification throws.
		/// </summary>
		internal override async Task<bool> VerifyExpression(ServiceContracts.ITextExpressionBuilderServiceSync sync = null)
		{
			// verify against the configured fields, then restore the current state
			var currentFields = Fields;
			var currentExpression = Expression;

			(Expression, Fields) = _popupData.GetConfigFieldsForValidate(currentExpression);

			try
			{
				return await base.VerifyExpression(sync);
			}
			finally
			{
				Fields = currentFields;
				Expression = currentExpression;
			}
		}
	}

	/// <summary>
	/// The popup-element form of the config-field builder, with the same validation swap.
	/// </summary>
	internal class ConfigFieldSourcePopupElementExpressionViewModel : PopupElementExpressionViewModel
	{
		private readonly PopupData _popupData;

		public ConfigFieldSourcePopupElementExpressionViewModel(PopupData popupData, string expression, string title) : base(null, expression, title)
		{
			if (!popupData.IsConfigFields)
				throw new ArgumentException("PopupData is not a ConfigFieldSource");

			_popupData = popupData;

			Fields = _popupData.GetConfigFields();
		}

		/// <summary>
		/// This works like the other config-field VerifyExpression: the previous state is restored
		/// in finally once the awaited base call completes or fails.
		/// </summary>
		internal override async Task<bool> VerifyExpression(ServiceContracts.ITextExpressionBuilderServiceSync sync = null)
		{
			// verify against the configured fields, then restore the current state
			var currentFields = Fields;
			var currentExpression = Expression;

			(Expression, Fields) = _popupData.GetConfigFieldsForValidate(currentExpression);

			try
			{
				return await base.VerifyExpression(sync);
			}
			finally
			{
				Fields = currentFields;
				Expression = currentExpression;
			}
		}
	}
}
