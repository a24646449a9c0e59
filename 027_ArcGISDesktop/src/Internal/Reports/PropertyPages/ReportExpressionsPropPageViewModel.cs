/*
 * Shows and edits the named Arcade expressions of one report section or related report section as
 * a property page, and writes them back on commit. InitializeAsync loads the section's expression
 * infos into two parallel lists: editable items and a fixed snapshot of the originals. New and
 * edit go through ShowExpressionEditor, which opens the expression builder popup and adds or
 * replaces an item; this page acts as the builder's name validator. Removal writes null into the
 * item's slot rather than shrinking the list, so each index still matches the snapshot.
 * CommitAsync uses that alignment to pair old and new display names for renamed expressions before
 * saving the full list on the worker thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ReportRes = ArcGIS.Desktop.Internal.Reports.LocalResources.ReportRes;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
	#region ReportExpressionsPropPage ViewModel
	internal class ReportExpressionsPropPageViewModel : ArcGIS.Desktop.Internal.Layouts.PropertyPages.BasePageViewModel, IExpressionNameValidator
	{
		#region Private Variables

		/// <summary>
		/// Characters that IsValidName rejects in an expression name.
		/// </summary>
		internal static char[] ExpressionInvalidChars = new[] { ' ', ',', '{', '}', '/', '\\', '[', ']', '(', ')', ':', ';' };
		private Report _report;
		private ArcGIS.Desktop.Layouts.Layout _layout;
		private ReportSectionElement _reportSectionElement;
		private ReportRelateSection _relateSection;
		private ReportSection _reportSection;
		private ReportDataSource _reportDataSource;
		private ObservableCollection<ReportExpressionItem> _expressions = new ObservableCollection<ReportExpressionItem>();
		private ReportExpressionItem _selectedExpression;
		private RelayCommand _newExpressionCmd;
		private RelayCommand _editSelectedCmd;
		private RelayCommand _removeSelectedCmd;
		private RelayCommand _helpCmd;
		/// <summary>
		/// Name of the item currently open in the editor, or empty for a new one, so IsValidName
		/// can accept a name that was left unchanged.
		/// </summary>
		private string _currentExpressionName = string.Empty;

		// Store the original list of items that are supplied to this page when it is shown
		// to handle external updates
		private List<PopupInfoExpression> _originalExpressions = new List<PopupInfoExpression>();

		#endregion

		#region Ctor/Dtor

		/// <summary>
		/// Disconnects the three lazily created commands; each is null-checked because its getter
		/// runs only if something bound to it.
		/// </summary>
		~ReportExpressionsPropPageViewModel()
		{
			if (_newExpressionCmd != null)
			{
				_newExpressionCmd.Disconnect();
				_newExpressionCmd = null;
			}

			if (_editSelectedCmd != null)
			{
				_editSelectedCmd.Disconnect();
				_editSelectedCmd = null;
			}

			if (_removeSelectedCmd != null)
			{
				_removeSelectedCmd.Disconnect();
				_removeSelectedCmd = null;
			}
		}

		#endregion

		#region Properties

		public ObservableCollection<ReportExpressionItem> Expressions
		{
			get { return _expressions; }

			set
			{
				SetProperty(ref _expressions, value);
			}
		}

		public ReportExpressionItem SelectedExpression
		{
			get { return _selectedExpression; }

			set
			{
				SetProperty(ref _selectedExpression, value);
			}
		}

		public bool HasItems
		{
			// Null entries left by RemoveExpression and unnamed items do not count.
			get { return Expressions.Where(e => !string.IsNullOrEmpty(e?.Name)).Count() > 0; }
		}

		#endregion

		#region Overrides

		protected override async Task InitializeAsync()
		{
			await base.InitializeAsync();

			// Data[0] must be a Report that has a Layout, otherwise initialization throws.
			_report = Data[0] as Report;
			_layout = _report?.Layout;

			if (_report == null || _layout == null)
			{
				throw new ArgumentException();
			}

			// Data[1] is optional and is tried against each section type; if it is neither kind of
			// section, no expressions load and _reportDataSource stays null, so New and Edit do
			// nothing.
			if (Data.Length > 1)
			{
				_reportSectionElement = Data[1] as ReportSectionElement;
				_relateSection = Data[1] as ReportRelateSection;
				_reportSection = Data[1] as ReportSection;
			}

			var infos = new List<CIMExpressionInfo>();
			if (_reportSection != null)
			{
				_reportDataSource = _reportSection.DataSource;
				infos = _reportSection.GetCIMExpressionInfos();
			}
			else if (_relateSection != null)
			{
				_reportDataSource = _relateSection.DataSource;
				infos = _relateSection.GetCIMExpressionInfos();
			}

			// Both lists are filled in the same order, so index i refers to the same expression in
			// each; CommitAsync's rename detection depends on this.
			foreach (CIMExpressionInfo exp in infos)
			{
				_expressions.Add(new ReportExpressionItem(exp, this));
				_originalExpressions.Add(new PopupInfoExpression(exp));
			}

			// Notify expressions have changed
			NotifyPropertyChanged(() => Expressions);
			NotifyPropertyChanged(() => HasItems);
		}

		protected override async Task CommitAsync()
		{
			// Only process the commit when something has changed
			if (!IsModified)
			{
				return;
			}

			var curReport = _report;
			// Uses the plain section's name when there is one, otherwise the relate section's
			// name.
			string sectionName = _reportSection != null ? _reportSection.Name : _relateSection.Name;
			var expressions = new List<CIMExpressionInfo>();
			// Skips null slots, so removed expressions are left out of the saved list.
			foreach (ReportExpressionItem expItem in _expressions.Where(e => e != null))
			{
				expressions.Add(expItem.ExpressionDefinition);
			}
			var originalExpressionNames = new List<string>();
			var renamedExpressionNames = new List<string>();
			// Only original indices are compared, so newly appended items are never reported as
			// renames. Example: originals [A, B], B edited to C and D added gives [A, C, D]; only
			// i = 1 differs, yielding old names [B] and new names [C].
			for (int i = 0; i < _originalExpressions.Count; i++)
			{
				if (_expressions[i] != null && _originalExpressions[i].DisplayName != _expressions[i].DisplayName)
				{
					originalExpressionNames.Add(_originalExpressions[i].DisplayName);
					renamedExpressionNames.Add(_expressions[i].DisplayName);
				}
			}

			if (!string.IsNullOrEmpty(sectionName))
			{
				// The report update runs on the QueuedTask worker thread.
				await QueuedTask.Run(() => curReport.SetExpressions(expressions, sectionName, originalExpressionNames, renamedExpressionNames));
			}

			await base.CommitAsync();
		}
		#endregion

		#region New Command
		public System.Windows.Input.ICommand NewExpressionCmd
		{
			get
			{
				return _newExpressionCmd ?? (_newExpressionCmd = new RelayCommand(() => OnNewExpression(), canExecute: true));
			}
		}

		public void OnNewExpression()
		{
			if (_reportDataSource == null)
			{
				return;
			}

			// A null item tells the editor to create a new expression.
			ShowExpressionEditor(null);
		}

		#endregion

		#region Edit Command
		public System.Windows.Input.ICommand EditSelectedCmd
		{
			get
			{
				return _editSelectedCmd ?? (_editSelectedCmd = new RelayCommand(() => OnEditSelected(), canExecute: true));
			}
		}

		public void OnEditSelected()
		{
			if (_reportDataSource == null)
			{
				return;
			}

			ShowExpressionEditor(_selectedExpression);
		}
		#endregion

		#region Remove Command
		public System.Windows.Input.ICommand RemoveSelectedCmd
		{
			get
			{
				return _removeSelectedCmd ?? (_removeSelectedCmd = new RelayCommand(() => OnRemoveSelected(), canExecute: true));
			}
		}

		public void OnRemoveSelected()
		{
			// A null selection is ignored by RemoveExpression.
			RemoveExpression(_selectedExpression);
		}

		/// <summary>
		/// Removes the given expression from the collection of expressions
		/// </summary>
		/// <param name="item">The expression item to be removed</param>
		public void RemoveExpression(ReportExpressionItem item)
		{
			if (item == null)
			{
				return;
			}

			// Clears the backing field directly; the change notification is raised below.
			if (item == SelectedExpression)
			{
				_selectedExpression = null;
			}

			// Overwrites the slot with null instead of removing it, keeping indices aligned with
			// _originalExpressions.
			int i = _expressions.IndexOf(item);
			_expressions[i] = null;

			IsModified = true;

			// Notify expressions have changed
			NotifyPropertyChanged("Expressions");
			NotifyPropertyChanged("SelectedExpression");
			NotifyPropertyChanged("HasItems");
		}

		#endregion

		#region Help Command
		public System.Windows.Input.ICommand HelpCmd
		{
			get
			{
				return _helpCmd ?? (_helpCmd = new RelayCommand(() =>
				{
					FrameworkApplication.ShowHelpTopic("120004891");
				}, () => { return true; }, refreshOnPropChange: false, async: false));
			}
		}
		#endregion

		#region Helper Functions

		/// <summary>
		/// Displays the popup dialog for creating an expression
		/// </summary>
		/// <param name="expression">The expression to update</param>
		public void ShowExpressionEditor(ReportExpressionItem expression)
		{
			if (!CanShowExpression(expression))
			{
				return;
			}

			// Records the name being edited for the validator to compare against.
			_currentExpressionName = (expression == null) ? string.Empty : expression.Name;

			var shape = ExpressionReturnType.String;
			string title = null;
			string exp = null;
			string name = null;

			// This is a new expression
			if (expression == null)
			{
				exp = string.Empty;
				title = null;
				name = GetNewExpressionName();
			}
			else
			{
				exp = expression.Expression;
				title = expression.Title;
				shape = expression.ReturnType;
				name = expression.Name;
			}

			BasicExpressionViewModel vm = null;
			// A map member is preferred over a data connection; with neither, no editor is shown.
			if (_reportDataSource.MapMember != null)
			{
				vm = new BasicExpressionViewModel(_reportDataSource.MapMember, exp, title,
					new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, false, false, false);
			}
			else if (_reportDataSource.DataConnection != null)
			{
				vm = new BasicExpressionViewModel(_reportDataSource.DataConnection, exp, title,
					new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, false, false, false);
			}

			if (vm == null)
			{
				return;
			}

			// Only Arcade is offered, the name field is shown, and names typed in it are checked
			// by this page's IsValidName.
			vm.ExpressionType = ServiceContracts.ExpressionType.Report;
			vm.ExpressionReturnType = shape;
			vm.ShowName = true;
			vm.Name = name;
			vm.NameValidator = this;

			vm.IsFeatureReductionTable = false;

			ExpressionBuilderPopupViewModel dlg = new ExpressionBuilderPopupViewModel(vm);
			DialogManager.ShowDialog(dlg);

			// A cancelled or closed dialog leaves the list unchanged.
			if (!dlg.DialogResult.GetValueOrDefault())
			{
				return;
			}

			// A new item is always built from the editor's values and then added or swapped in.
			ReportExpressionItem item = new ReportExpressionItem(new CIMExpressionInfo
			{
				Expression = vm.Expression,
				Name = vm.Name,
				Title = vm.Title,
				ReturnType = vm.ExpressionReturnType
			}, this);

			// Add or modify
			if (expression == null)
			{
				_expressions.Add(item);
			}
			else
			{
				// In-place replacement keeps the index, so CommitAsync can see a changed display
				// name as a rename.
				int i = _expressions.IndexOf(expression);
				_expressions[i] = item;
			}

			IsModified = true;
			SelectedExpression = item;

			// Notify expressions have changed
			NotifyPropertyChanged("Expressions");
			NotifyPropertyChanged("HasItems");
		}

		/// <summary>
		/// Determines if the expession can be shown.
		/// </summary>
		/// <param name="expression">The expression to check if it can be shown</param>
		private bool CanShowExpression(ReportExpressionItem expression)
		{
			// Cannot show without a data source
			if (_reportDataSource == null)
			{
				return false;
			}

			// New expression
			if (expression == null)
			{
				return true;
			}

			return expression.ExpressionDefinition != null;
		}

		/// <summary>
		/// Gets a new expression name
		/// </summary>
		/// <returns>A valid name for a new expression</returns>
		private string GetNewExpressionName()
		{
			// Default candidate is the prefix followed by "0", returned when no named items exist.
			string newName = ReportRes.ReportExpressionPageNamePrefix + "0";

			var names = Expressions?.Select(e => e?.Name).Where(n => !string.IsNullOrEmpty(n)).ToList();
			if (names.Count > 0)
			{
				// If the count is greater than zero, the last name added is assigned to lastString
				string lastString = names.Last();
				if (string.IsNullOrEmpty(lastString))
				{
					return newName;
				}

				// Increments the number after the prefix by 1
				string numExpString = lastString.Length > 10 ? lastString.Remove(0, 10) : null;
				int numExp = 0;
				if (!int.TryParse(numExpString, out numExp))
				{
					// When parsing fails, numExp is 0 and candidates start at the prefix plus "0",
					// then "1", "2" and so on, until none matches an existing name.
					while (Expressions.Where(ex => ex?.Name == newName).Count() != 0)
					{
						newName = $"{ReportRes.ReportExpressionPageNamePrefix}{++numExp}";
					}
				}
				else
				{
					// In this branch the incremented number is not checked against the other
					// names.
					newName = $"{ReportRes.ReportExpressionPageNamePrefix}{++numExp}";
				}
			}

			return newName;
		}

		/// <summary>
		/// Validates the name for a report expression
		/// </summary>
		/// <param name="name">The name to be validated.</param>
		/// <param name="error">The validation error message. Empty string if IsValidName returns true.</param>
		/// <returns>True if the name is valid, otherwise false.</returns>
		bool IExpressionNameValidator.IsValidName(string name, ref string error)
		{
			error = string.Empty;

			// Lets an edited expression keep its own name even though that name is already in the
			// list.
			if (name == _currentExpressionName && !string.IsNullOrWhiteSpace(name))
			{
				return true;
			}

			//Check that the name is not null or whitespace.
			if (string.IsNullOrWhiteSpace(name))
			{
				error = ReportRes.ReportExpressionPageNameEmptyError;
			}
			//Check the new name for invalid characters.
			else if (name.IndexOfAny(ExpressionInvalidChars) >= 0)
			{
				error = ReportRes.ReportExpressionPageNameInvalidCharsError;
			}
			//Check the name against other fields.
			else
			{
				// The duplicate check ignores case, so "Total" clashes with "total"; null slots
				// never match a non-null name.
				var field = Expressions.FirstOrDefault(exp => string.Compare(exp?.Name, name, true) == 0);
				if (field != null)
				{
					error = ReportRes.ReportExpressionPageNameDuplicateError;
				}
			}
			// The name is valid only when none of the checks set an error message.
			return error == string.Empty;
		}

		#endregion
	}
	#endregion
}
