/*
 * Holds the view models behind the legend arrangement and legend item panels and the small item
 * objects their lists and combo boxes bind to. LegendArrangementPanelVM reads current legend
 * settings into nullable fields in Query, raises change notifications, and writes each edited
 * setting back with WriteValue followed by CommitAsync under the update-legends operation caption.
 * Gap and indent items hold no value of their own: each reads and commits a single named property
 * through its owning panel view model. Label and description wrapping share one property per kind,
 * where a width of 0 means no wrapping and the last non-zero width is remembered in static fields.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// Binds one legend gap setting to the arrangement panel by property name; Gap reads and writes
	/// that property through the panel, and RefreshGap makes bindings read it again.
	/// </summary>
	internal class LegendGapItem : ViewModelBase, IComparable
	{
		public LegendGapItem(string caption , string tip, object vm, string gapProp)
		{
			this.Caption = caption;
			this.Tip = tip;
			this.VM = vm as LegendArrangementPanelVM;
			this.GapProp = gapProp;
		}

		public string Caption { get; private set; }
		public string Tip { get; private set; }
		public double? Gap
		{
			// Falls back to NaN when the property cannot be read from the panel.
			get { return VM.InitialValue<double?>(GapProp, double.NaN); }
			set
			{
				// Commits only when the new value differs from the current one; because NaN never
				// equals anything, a NaN current value makes any assignment commit.
				if (value != this.Gap)
					VM.Commit(GapProp, value, Properties.Resources.OperationUpdateLegends);
			}
		}
		internal void RefreshGap()
		{
			this.NotifyPropertyChanged("Gap");
		}

		private LegendArrangementPanelVM VM { get; set; }

		private string GapProp { get; set; }

		/// <summary>
		/// Orders items by caption, and places any other kind of object after this one; Equals and
		/// GetHashCode also use the caption, so two items with the same caption count as equal.
		/// </summary>
		public int CompareTo(object o)
		{
			if (!(o is LegendGapItem li))
				return 1;
			return this.Caption.CompareTo(li.Caption);
		}

		public override bool Equals(object obj)
		{
			return this.CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return this.Caption.GetHashCode();
		}
	}

	/// <summary>
	/// Arrangement panel for legends: fitting strategy, columns, column balance and width,
	/// direction, text wrapping widths, and the list of gap settings.
	/// </summary>
	internal class LegendArrangementPanelVM : MapSurroundPanelVM
	{
		private bool? _balanceColumns = null;
		private bool? _wrapLabels = null;
		private bool? _wrapDescriptions = null;
		private LegendFittingStrategy? _fittingStrategy = null;
		private double? _minFontSize = null;
		private int? _columns = null;
		private bool? _makeColumnsSameWidth = null;
		private bool? _rightToLeft = null;
		private ObservableCollection<LegendGapItem> _gaps = null;

		internal override void Create()
		{
			base.Create();
			this.ShowHelpCmd = new RelayCommand(() => OnShowHelp());
		}

		internal override void Dispose()
		{
			if (this.ShowHelpCmd != null)
			{
				this.ShowHelpCmd.Disconnect();
				this.ShowHelpCmd = null;
			}
			base.Dispose();
		}

		internal override string Caption { get { return Properties.Resources.Arrangement; } }

		/// <summary>
		/// Returns at once when no elements are attached; otherwise loads each setting, raises
		/// notifications for it and for the visibility flags that depend on it, then refreshes the
		/// gaps before the base query.
		/// </summary>
		internal override Task Query()
		{
			if (_elements == null || _elements.Length < 1)
				return Task.FromResult(0);

			_fittingStrategy = this.InitialValue<LegendFittingStrategy?>("FittingStrategy", default(LegendFittingStrategy?));
			this.NotifyPropertyChanged("FittingStrategy");

			_minFontSize = this.InitialValue<double?>("MinFontSize", default(double?));
			this.NotifyPropertyChanged("MinFontSize");
			this.NotifyPropertyChanged("IsMinFontSizeVisible");

			_columns = this.InitialValue<int?>("Columns", default(int?));
			this.NotifyPropertyChanged("Columns");
			this.NotifyPropertyChanged("IsColumnsVisible");

			_makeColumnsSameWidth = this.InitialValue<bool?>("MakeColumnsSameWidth", default(bool?));
			this.NotifyPropertyChanged("MakeColumnsSameWidth");

			_rightToLeft = this.InitialValue<bool?>("RightToLeft", default(bool?));
			this.NotifyPropertyChanged("RightToLeft");

			_balanceColumns = this.InitialValue<bool?>("BalanceColumns", default(bool?));
			this.NotifyPropertyChanged("BalanceColumns");
			this.NotifyPropertyChanged("IsBalanceColumnsEnabled");

			_labelWidth = this.InitialValue<double?>("LabelWidth", default(double?));
			// A width of 0 means wrapping is off, and a missing width leaves WrapLabels null.
			// Example: reading 0 gives WrapLabels false and shows the remembered width, 144 by
			// default; reading 200 gives WrapLabels true and remembers 200.
			_wrapLabels = !_labelWidth.HasValue ? default(bool?) : _labelWidth.Value != 0.0;
			if (!_labelWidth.HasValue || _labelWidth.Value == 0.0)
				_labelWidth = _lastLabelWidth;
			else
				_lastLabelWidth = _labelWidth.Value;
			this.NotifyPropertyChanged("WrapLabels");
			this.NotifyPropertyChanged("LabelWidth");

			_descriptionWidth = this.InitialValue<double?>("DescriptionWidth", default(double?));
			_wrapDescriptions = !_descriptionWidth.HasValue ? default(bool?) : _descriptionWidth.Value != 0.0;
			if (!_descriptionWidth.HasValue || _descriptionWidth.Value == 0.0)
				_descriptionWidth = _lastDescriptionWidth;
			else
				_lastDescriptionWidth = _descriptionWidth.Value;
			this.NotifyPropertyChanged("WrapDescriptions");
			this.NotifyPropertyChanged("DescriptionWidth");

			RefreshGaps();
			return base.Query();
		}

		/// <summary>
		/// False only for the AdjustFrame and ManualColumns strategies, and true otherwise,
		/// including when no strategy was read.
		/// </summary>
		public bool IsBalanceColumnsEnabled
		{
			get
			{
				return _fittingStrategy != LegendFittingStrategy.AdjustFrame
					&& _fittingStrategy != LegendFittingStrategy.ManualColumns;
			}
		}

		public bool? BalanceColumns
		{
			get { return _balanceColumns; }
			set
			{
				// A null from the binding is ignored, so an unknown state is never written back.
				if (value == null)
					return;

				if (SetProperty(ref _balanceColumns, value, () => BalanceColumns))
					this.CommitBalanceColumns(_balanceColumns);
			}
		}

		public RelayCommand ShowHelpCmd { get; private set; }

		internal void OnShowHelp()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120003920");
		}


		internal async Task CommitBalanceColumns(bool? balanceColumns)
		{
			if (balanceColumns == null)
				return;
			this.WriteValue("BalanceColumns", balanceColumns.Value);
			await CommitAsync(Properties.Resources.OperationUpdateLegends, false);
		}

		/// <summary>
		/// The first call builds the ten gap items, each tied to its legend property name, sorted
		/// by caption; later calls keep the same items and only re-notify each Gap so bindings read
		/// the new values.
		/// </summary>
		private void RefreshGaps()
		{
			if (_gaps == null)
			{
				List<LegendGapItem> gapItems = new List<LegendGapItem>();
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendGroupGap, Properties.Resources.LegendGroupGapTip, this, "GroupGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendHeadingGap, Properties.Resources.LegendHeadingGapTip, this, "HeadingGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendHorizontalItemGap, Properties.Resources.LegendHorizontalItemGapTip, this, "HorizontalItemGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendHorizontalPatchGap, Properties.Resources.LegendHorizontalPatchGapTip, this, "PatchGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendGroupLayerNameGap, Properties.Resources.LegendGroupLayerNameGapTip, this, "GroupLayerNameGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendLayerNameGap, Properties.Resources.LegendLayerNameGapTip, this, "LayerNameGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendTextGap, Properties.Resources.LegendTextGapTip, this, "TextGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendTitleGap, Properties.Resources.LegendTitleGapTip, this, "TitleGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendVerticalItemGap, Properties.Resources.LegendVerticalItemGapTip, this, "ItemGap"));
				gapItems.Add(new LegendGapItem(Properties.Resources.LegendVerticalPatchGap, Properties.Resources.LegendVerticalPatchGapTip, this, "ClassGap"));
				gapItems.Sort();
				_gaps = new ObservableCollection<LegendGapItem>(gapItems);
				this.NotifyPropertyChanged("Gaps");
			}
			else
			{
				foreach (var gi in _gaps)
					gi.RefreshGap();
			}
		}

		/// <summary>
		/// Starts from the width remembered by any earlier instance, because the static field is
		/// shared.
		/// </summary>
		private double? _labelWidth = _lastLabelWidth;

		public double? LabelWidth
		{
			get { return _labelWidth; }
			set
			{
				if (value == null)
					return;
				// Null and non-positive widths are ignored; a width of 0, which turns wrapping
				// off, can only be sent through WrapLabels.
				if (value.Value <= 0)
					return;

				if (SetProperty(ref _labelWidth, value, () => LabelWidth))
					this.CommitLabelWidth(value.Value);
			}
		}

		/// <summary>
		/// Remembers every non-zero width so that turning wrapping back on restores it, then writes
		/// the width and commits.
		/// </summary>
		internal async void CommitLabelWidth(double width)
		{
			if (width != 0)
				_lastLabelWidth = width;
			this.WriteValue("LabelWidth", width);
			await CommitAsync(Resources.OperationUpdateLegends, false);
		}

		public bool? WrapLabels
		{
			get { return _wrapLabels; }
			set
			{
				if (value == null)
					return;

				// Turning wrapping off writes a width of 0; turning it on writes the current
				// width, or the remembered one when none is set.
				if (SetProperty(ref _wrapLabels, value, () => WrapLabels))
					this.CommitLabelWidth(!_wrapLabels.Value ? 0 : (_labelWidth.HasValue ? _labelWidth.Value : _lastLabelWidth));
			}
		}

		private double? _descriptionWidth = _lastDescriptionWidth;

		public double? DescriptionWidth
		{
			get { return _descriptionWidth; }
			set
			{
				if (value == null)
					return;
				if (value.Value <= 0)
					return;

				// Same rules as LabelWidth, applied to the description width and its own
				// remembered value.
				if (SetProperty(ref _descriptionWidth, value, () => DescriptionWidth))
					this.CommitDescriptionWidth(value.Value);
			}
		}

		internal async void CommitDescriptionWidth(double width)
		{
			if (width != 0)
				_lastDescriptionWidth = width;
			this.WriteValue("DescriptionWidth", width);
			await CommitAsync(Resources.OperationUpdateLegends, false);
		}

		public bool? WrapDescriptions
		{
			get { return _wrapDescriptions; }
			set
			{
				if (value == null)
					return;

				if (SetProperty(ref _wrapDescriptions, value, () => WrapDescriptions))
					this.CommitDescriptionWidth(!_wrapDescriptions.Value ? 0 : (_descriptionWidth.HasValue ? _descriptionWidth.Value : _lastDescriptionWidth));
			}
		}

		public LegendFittingStrategy? FittingStrategy
		{
			get { return _fittingStrategy; }
			set
			{
				// The visibility flags depend on the strategy, so they are re-notified whenever it
				// changes.
				if (SetProperty(ref _fittingStrategy, value, () => FittingStrategy))
				{
					this.CommitFittingStrategy(_fittingStrategy);
					this.NotifyPropertyChanged("IsMinFontSizeVisible");
					this.NotifyPropertyChanged("IsColumnsVisible");
				}
			}
		}

		internal async Task CommitFittingStrategy(LegendFittingStrategy? FittingStrategy)
		{
			if (FittingStrategy == null)
				return;
			this.WriteValue("FittingStrategy", FittingStrategy.Value);
			await CommitAsync(Properties.Resources.OperationUpdateLegends, false);
		}

		public double? MinFontSize
		{
			get { return _minFontSize; }
			set
			{
				if (SetProperty(ref _minFontSize, value, () => MinFontSize))
					CommitMinFontSize(_minFontSize);
			}
		}

		internal async Task CommitMinFontSize(double? MinFontSize)
		{
			if (MinFontSize == null)
				return;
			this.WriteValue("MinFontSize", MinFontSize.Value);
			await CommitAsync(Properties.Resources.OperationUpdateLegends, false);
		}

		/// <summary>
		/// True for the AdjustFontSize, AdjustColumns and ManualColumns strategies.
		/// </summary>
		public bool IsMinFontSizeVisible
		{
			get
			{
				return _fittingStrategy == LegendFittingStrategy.AdjustFontSize
					|| _fittingStrategy == LegendFittingStrategy.AdjustColumns
					|| _fittingStrategy == LegendFittingStrategy.ManualColumns;
			}
		}

		public int? Columns
		{
			get { return _columns; }
			set
			{
				// Unlike the other settings, the commit is not made directly but handed to
				// _deColumns.Execute together with the new value.
				if (SetProperty(ref _columns, value, () => Columns))
					_deColumns.Execute(500, new Action<object>(CommitColumns), value);
			}
		}

		/// <summary>
		/// Adapts the Action&lt;object&gt; callback to the typed overload; a boxed value that is
		/// not an int becomes null and writes nothing.
		/// </summary>
		private void CommitColumns(object obj)
		{
			this.CommitColumns(obj as int?);
		}

		internal async Task CommitColumns(int? columns)
		{
			if (columns == null)
				return;
			this.WriteValue("Columns", columns.Value);
			await CommitAsync(Properties.Resources.OperationUpdateLegends, false);
		}

		/// <summary>
		/// True for the AdjustFrame, AdjustColumns and ManualColumns strategies.
		/// </summary>
		public bool IsColumnsVisible
		{
			get
			{
				return _fittingStrategy == LegendFittingStrategy.AdjustFrame
					|| _fittingStrategy == LegendFittingStrategy.AdjustColumns
					|| _fittingStrategy == LegendFittingStrategy.ManualColumns;
			}
		}

		public bool? MakeColumnsSameWidth
		{
			get { return _makeColumnsSameWidth; }
			set
			{
				if (SetProperty(ref _makeColumnsSameWidth, value, () => MakeColumnsSameWidth))
				{
					this.CommitMakeColumnsSameWidth(_makeColumnsSameWidth);
					// Gap values are re-read after this change so the gap list shows current
					// values.
					RefreshGaps();
				}
			}
		}

		internal async Task CommitMakeColumnsSameWidth(bool? flag)
		{
			if (flag == null)
				return;
			this.WriteValue("MakeColumnsSameWidth", flag.Value);
			await CommitAsync(Properties.Resources.OperationUpdateLegends, false);
		}

		public bool? RightToLeft
		{
			get { return _rightToLeft; }
			set
			{
				if (SetProperty(ref _rightToLeft, value, () => RightToLeft))
				{
					this.CommitRightToLeft(_rightToLeft);
					RefreshGaps();
				}
			}
		}

		internal async Task CommitRightToLeft(bool? flag)
		{
			if (flag == null)
				return;
			this.WriteValue("RightToLeft", flag.Value);
			await CommitAsync(Properties.Resources.OperationUpdateLegends, false);
		}

		public ObservableCollection<LegendGapItem> Gaps { get { return _gaps; } }

		private DelayedExecute _deColumns = new DelayedExecute();

		/// <summary>
		/// Static, so every instance shares the last non-zero widths that were read or committed.
		/// </summary>
		private static double _lastLabelWidth = 144.0;
		private static double _lastDescriptionWidth = 144.0;
	}

	/// <summary>
	/// Combo box entry that carries the legend item arrangement it stands for.
	/// </summary>
	internal class LegendArrangementItem : ComboBoxItem
	{
		public LegendArrangementItem(string caption, object imageSource, ArcGIS.Core.CIM.LegendItemArrangement arrangement)
			: base(caption, imageSource)
		{
			this.Arrangement = arrangement;
		}

		public ArcGIS.Core.CIM.LegendItemArrangement Arrangement { get; private set; }
	}

	/// <summary>
	/// One legend group entry in the item panel's group filter, with a caption and a visibility
	/// flag.
	/// </summary>
	internal class LegendGroupItem : ViewModelBase
	{
		private LegendItemPanelVM _parent;
		private string _text;
		private bool _isVisible;

		internal LegendGroupItem(LegendItemPanelVM parent, string text, bool isVisible)
		{
			_parent = parent;
			this.Text = text;
			// Set on the field rather than through IsVisible, so building an item does not notify
			// the parent of a filter change.
			_isVisible = isVisible;
			this.NotifyPropertyChanged("IsVisible");
		}

		public string Text
		{
			get { return _text; }
			private set { SetProperty(ref _text, value, () => Text); }
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				// Notifies the parent only when the value actually changes.
				if (SetProperty(ref _isVisible, value, () => IsVisible))
					_parent?.OnGroupFilterChanged();
			}
		}
	}

	/// <summary>
	/// Binds one legend indent setting to the item panel by property name, with the same read,
	/// commit and ordering rules as LegendGapItem.
	/// </summary>
	internal class LegendIndentItem : ViewModelBase, IComparable
	{
		public LegendIndentItem(string caption, string tip, object vm, string indentProp)
		{
			this.Caption = caption;
			this.Tip = tip;
			this.VM = vm as LegendItemPanelVM;
			this.IndentProp = indentProp;
		}

		public string Caption { get; private set; }
		public string Tip { get; private set; }
		public double? Indent
		{
			get { return VM.InitialValue<double?>(IndentProp, double.NaN); }
			set
			{
				if (value != this.Indent)
					VM.Commit(IndentProp, value, Properties.Resources.OperationUpdateLegends);
			}
		}
		internal void RefreshIndent()
		{
			this.NotifyPropertyChanged("Indent");
		}

		private LegendItemPanelVM VM { get; set; }

		private string IndentProp { get; set; }

		public int CompareTo(object o)
		{
			if (!(o is LegendIndentItem li))
				return 1;
			return this.Caption.CompareTo(li.Caption);
		}

		public override bool Equals(object obj)
		{
			return this.CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			return this.Caption.GetHashCode();
		}
	}
}
