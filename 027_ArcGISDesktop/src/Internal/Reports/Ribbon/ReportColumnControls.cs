/*
 * Provides three ribbon controls that act on the active report's details section, re-fetched
 * through ReportUtilities.GetLayoutAndActiveCIMSection on every call. The combo box mirrors and
 * changes the section's column direction, mapping item captions to Down or Across, and sends
 * changes as an operation through the layout's OperationManager. The check box adds or removes
 * page guides at the column boundaries. It caches the column count, gap and guide positions it
 * last computed so it can find those guides later, remove them, and regenerate them when column
 * settings change. The button re-adds column guides for the current settings. Each control's
 * _ignoreUpdate flag stops it reacting to changes it is making itself.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Reports.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
	internal class ReportColumnDirectionComboBox : ArcGIS.Desktop.Framework.Contracts.ComboBox
	{
		/// <summary>
		/// True while Refresh sets SelectedItem, so the selection change it triggers does not start
		/// an operation.
		/// </summary>
		protected bool _ignoreUpdate;

		private bool _initialized;

		public ReportColumnDirectionComboBox()
		{
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			ElementEvent.Subscribe(OnElementEvent);
		}

		~ReportColumnDirectionComboBox()
		{
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
		}

		#region Initialization
		/// <summary>
		/// Items are later identified only by caption text, so captions must match those used in
		/// GetColumnDirection.
		/// </summary>
		protected void Fill()
		{
			Clear();
			Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem($"{ReportRes.ColumnDirectionDownItemCaption}", "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/AttachmentDirectionDown16.png", $"{ReportRes.ColumnDirectionDownItemTooltip}"));
			Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem($"{ReportRes.ColumnDirectionAcrossItemCaption}", "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/AttachmentDirectionAcross16.png", $"{ReportRes.ColumnDirectionAcrossItemTooltip}"));
		}

		public virtual void Initialize()
		{
			_initialized = true;

			Fill();
			Refresh();
		}

		/// <summary>
		/// Filling and the first sync with the document wait until the first OnUpdate rather than
		/// running in the constructor.
		/// </summary>
		protected override void OnUpdate()
		{
			if (!_initialized)
				Initialize();
		}
		#endregion

		#region Event Handlers
		private void Refresh()
		{
			// Item2 is the active section; any section other than report details leaves the
			// current selection untouched.
			if (!(ReportUtilities.GetLayoutAndActiveCIMSection().Item2 is CIMReportDetails reportDetailContent))
				return;

			_ignoreUpdate = true;

			// Synchronize direction in combo with document
			var columnDirection = reportDetailContent.ColumnDirection;
			foreach (var item in ItemCollection.Cast<ArcGIS.Desktop.Framework.Contracts.ComboBoxItem>())
			{
				if (GetColumnDirection(item.Text) == columnDirection)
				{
					this.SelectedItem = item;
					break;
				}
			}

			_ignoreUpdate = false;
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			this.Refresh();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			// Only property changes refresh; other element hints are ignored.
			if (args?.Hint == ElementEventHint.PropertyChanged)
				this.Refresh();
		}
		#endregion

		#region Change Column Direction Operation
		internal async Task ApplyAsync(ArcGIS.Desktop.Framework.Contracts.ComboBoxItem directionItem)
		{
			// Skips selections made by Refresh, and null items.
			if (_ignoreUpdate || directionItem is null)
				return;

			var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null || cimReportSectionElement is null)
				return;

			if ((cimReportSectionElement as CIMReportDetails) is CIMReportDetails reportDetailsElement)
			{
				// Reselecting the direction the document already has does nothing.
				if (GetColumnDirection(directionItem.Text) != reportDetailsElement.ColumnDirection)
				{
					// Columns and gap are passed through unchanged, so only the direction differs
					// from the current section.
					var op = new ReportChangeColumnSettingsOperation(layout, cimReportSectionElement.Name, reportDetailsElement.Columns, reportDetailsElement.ColumnGap, GetColumnDirection(directionItem.Text), false);
					await layout.OperationManager.DoAsync(op);
				}
			}
		}
		#endregion

		#region Overrides

		protected override void OnSelectionChange(ArcGIS.Desktop.Framework.Contracts.ComboBoxItem item)
		{
			// The selection override is synchronous, so the apply runs without being awaited.
			Util.NonAwaitCall(() => ApplyAsync(item));
		}

		#endregion Overrides

		/// <summary>
		/// Any caption other than the Across caption, including null, maps to Down.
		/// </summary>
		private static ColumnDirection GetColumnDirection(string directionString)
		{
			if (directionString == ReportRes.ColumnDirectionAcrossItemCaption)
				return ColumnDirection.Across;
			return ColumnDirection.Down;
		}
	}

	internal class ReportShowGuidesCheckBox : ArcGIS.Desktop.Framework.Contracts.CheckBox, IDisposable
	{
		internal bool _initialized;
		internal bool _ignoreUpdate;

		internal bool _showGuides;
		/// <summary>
		/// Until Initialize reads a details section these stay at 1 column and 0 gap, and they keep
		/// their last values when the active section is something else.
		/// </summary>
		internal int _numColumns = 1;
		internal double _spacing;
		/// <summary>
		/// Guide positions computed for the cached column settings; used to decide IsChecked and to
		/// find the old guides to remove after column settings change.
		/// </summary>
		internal List<double> _guidePos = [];

		public ReportShowGuidesCheckBox()
		{
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			ElementEvent.Subscribe(OnElementEvent);
			LayoutEvent.Subscribe(OnLayoutEvent);

			ReportSectionChangedEvent.Subscribe(OnReportColumnChange);
		}

		public void Dispose()
		{
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
			LayoutEvent.Unsubscribe(OnLayoutEvent);

			ReportSectionChangedEvent.Unsubscribe(OnReportColumnChange);
		}

		protected override void OnUpdate()
		{
			if (!_initialized)
				Initialize();

			// Enabled is recomputed on every update, while Initialize runs only when _initialized
			// is false.
			Enabled = IsEnabled();
		}

		internal virtual void Initialize()
		{
			// Returning before _initialized is set means a call during an edit is retried on the
			// next OnUpdate.
			if (_ignoreUpdate)
				return;

			_initialized = true;

			try
			{
				var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

				if (cimReportSectionElement is CIMReportDetails reportDetails)
				{
					_numColumns = reportDetails.Columns;
					_spacing = reportDetails.ColumnGap;
				}

				// With no layout, a width of 0 and a null unit are passed.
				_guidePos = ReportUtilities.GenerateColumnGuides(layout?.Page?.Width ?? 0.0, (layout?.DisplayUnit as LinearDisplayUnit)?.LinearUnit, _numColumns, _spacing);

				// Checked when the page already holds guides at the computed positions.
				IsChecked = ReportUtilities.HasColumnGuide(layout?.Page?.Guides, _guidePos);
			}
			catch { }
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			// In test mode, selection and property events do not refresh the check box.
			if (FrameworkApplication.TestMode)
				return;

			// Refresh
			Initialize();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			if (args?.Hint == ElementEventHint.PropertyChanged)
				OnElementSelectionChanged(null);
		}

		private void OnLayoutEvent(LayoutEventArgs args)
		{
			// Reacts only to page changes that report an old page; clearing _initialized makes the
			// next OnUpdate recompute guides for the new page size.
			if (_ignoreUpdate || args?.OldPage is null || args?.Hint != LayoutEventHint.PageChanged)
				return;

			var (layout, _) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null)
				return;

			_initialized = false;
		}

		private async void OnReportColumnChange(ReportSectionChangedEventArgs args)
		{
			if (args is null || _ignoreUpdate || args.ReportEventHint != ReportEventHint.ColumnSettingsChanged)
				return;

			var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null || cimReportSectionElement is not CIMReportDetails reportDetailsElement)
				return;

			// Guides are moved only if the old column guides are still on the page, so if the user
			// turned them off none reappear.
			if (!ReportUtilities.HasColumnGuide(layout.Page?.Guides, _guidePos))
				return;
			// Nothing to do when columns and gap match the cached values.
			if (_numColumns == reportDetailsElement.Columns && _spacing == reportDetailsElement.ColumnGap)
				return;

			// turn off changed notification
			_ignoreUpdate = true;
			// Update the column guides
			await QueuedTask.Run(() =>
			{
				// Old guides are removed using the cached _guidePos, which still reflects the
				// previous settings, before guides for the new settings are added; e.g. going from
				// 2 to 3 columns swaps the 2-column guides for 3-column ones.
				var tempGuides = ReportUtilities.RemoveColumnGuides(layout.Page.Guides, _guidePos);
				var newGuides = ReportUtilities.AddColumnGuides(layout, [.. tempGuides], reportDetailsElement.Columns, reportDetailsElement.ColumnGap);

				// The page is cloned and its guides replaced, then applied with the Guides update
				// hint.
				var newPage = Util.Clone(layout.Page);
				newPage.Guides = newGuides?.ToArray();
				layout.SetPage(newPage, ServiceContracts.PageUpdateHint.Guides, false);
			});

			// turn on changed notification
			_ignoreUpdate = false;

			// Recomputes the cache and IsChecked from the new column settings.
			Initialize();
		}

		protected override async void OnClick()
		{
			if (_ignoreUpdate)
				return;

			// A null IsChecked is treated as unchecked.
			var showGuides = IsChecked ?? false;
			await ApplyAsync(showGuides);
		}

		internal virtual async Task ApplyAsync(bool showGuides)
		{
			var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null || cimReportSectionElement is not CIMReportDetails reportDetailsElement)
				return;

			// turn off changed notification
			_ignoreUpdate = true;

			// Turn the Show Guide on or off
			await QueuedTask.Run(() =>
			{
				var newGuides = showGuides ?
					ReportUtilities.AddColumnGuides(layout, layout.Page.Guides, reportDetailsElement.Columns, reportDetailsElement.ColumnGap) :
					ReportUtilities.RemoveColumnGuides(layout.Page.Guides, _guidePos);

				// The page is replaced only when the guide count changes, so adding guides already
				// present or removing absent ones leaves it untouched.
				if (newGuides != null && layout.Page.Guides?.Length != newGuides.Count)
				{
					var newPage = Util.Clone(layout.Page);
					newPage.Guides = newGuides.ToArray();
					layout.SetPage(newPage, ServiceContracts.PageUpdateHint.Guides, false);
				}
			});

			// turn on changed notification
			_ignoreUpdate = false;

			// Re-syncs IsChecked and the cached positions with the page as it now is.
			Initialize();
		}

		internal static bool IsEnabled()
		{
			var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null || cimReportSectionElement is not CIMReportDetails reportDetailsElement)
				return false;

			// Guides between columns only exist with more than one column.
			return reportDetailsElement.Columns > 1;
		}
	}

	internal class ReportUpdateColumnGuidesButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		protected override void OnUpdate()
		{
			Enabled = IsEnabled();
		}

		internal static bool IsEnabled()
		{
			var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null || cimReportSectionElement is not CIMReportDetails reportDetailsElement)
				return false;

			// Expected guide positions for the current column settings.
			var docGuideList = ReportUtilities.GenerateColumnGuides(layout?.Page?.Width ?? 0.0, (layout.DisplayUnit as LinearDisplayUnit)?.LinearUnit, reportDetailsElement.Columns,
					reportDetailsElement.ColumnGap);
			// Enabled only with more than one column, when adding guides yields a non-empty list,
			// and when the page already contains the expected guides.
			if (reportDetailsElement.Columns > 1)
			{
				var tempGuideList = ReportUtilities.AddColumnGuides(layout, layout.Page?.Guides, reportDetailsElement.Columns, reportDetailsElement.ColumnGap);
				if (tempGuideList.Count > 0)
					return ReportUtilities.HasColumnGuide(layout.Page?.Guides, docGuideList);
			}
			return false;
		}

		protected override async void OnClick()
		{
			await UpdateAsync();
		}

		internal static async Task UpdateAsync()
		{
			var (layout, cimReportSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();
			if (layout is null || cimReportSectionElement is not CIMReportDetails reportDetailsElement)
				return;

			// The new guide list is computed before the queued task, from the page as it is now.
			var newGuides = ReportUtilities.AddColumnGuides(layout, layout.Page.Guides, reportDetailsElement.Columns, reportDetailsElement.ColumnGap);

			// Update the column guides
			if (newGuides != null)
			{
				await QueuedTask.Run(async () =>
				{
					var newPage = await Util.CloneCIMObjectAsync(layout.Page);
					// All of the page's guides are replaced by the returned list.
					newPage.Guides = [.. newGuides];
					layout.SetPage(newPage, ServiceContracts.PageUpdateHint.Guides, false);
				});
			}
		}
	}
}
