using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using SubStyle = ServiceContracts.SubStyle;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
#if GLOSSARY_TABLE_STYLE_BUTTON
	internal class DefaultGlossaryTableStyleButton : GlossaryTableStyleButton
	{
		private DefaultGlossaryTableStyleButton() : base(isSymbol: true)
		{ }

		public override bool IsEnabled()
		{
			return true;
		}

		/// <summary>
		/// Reads through a null-conditional operator, but the setter does not use one, so it needs
		/// InsertDefaults to be set.
		/// </summary>
		protected override string DefaultStyle
		{
			get { return LayoutsModule.InsertDefaults?.DefaultGlossaryTableStyleXml; }
			set { LayoutsModule.InsertDefaults.DefaultGlossaryTableStyleXml = value; }
		}

		protected override void SetCurrentTool()
		{
			FrameworkApplication.CurrentTool = "esri_layouts_newGlossaryTableTool";
		}
	}

#endif

	internal abstract class StyleComboBoxBase : DoubleComboBoxBase, IDisposable
	{
		protected bool _isText;
		protected SubStyle _subStyle;

		/// <summary>
		/// Corner rounding is a unitless fraction, so it gets no display units and is limited to
		/// the 0-to-1 range. Every other sub-style shows in the current symbol display unit.
		/// </summary>
		public StyleComboBoxBase(SubStyle subStyle) :
			base(SubStyle.CornerRounding == subStyle
				? null
				: DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Linear),
				SubStyle.CornerRounding == subStyle
				? null
				: DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit,
				SubStyle.CornerRounding == subStyle ? Attributes.RangeFrom0To1 : Attributes.None)
		{
			_subStyle = subStyle;
			ElementEvent.Subscribe(OnElementEvent);
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			DefaultSymbol2DUnitChangedEvent.Subscribe(OnSymbolUnitsChanged);
		}

		/// <summary>
		/// Unsubscribes the handlers registered in the constructor. Without this, a disposed box
		/// would keep reacting to events.
		/// </summary>
		public virtual void Dispose()
		{
			DefaultSymbol2DUnitChangedEvent.Unsubscribe(OnSymbolUnitsChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
		}

		/// <summary>
		/// Rebuilds the units and the list when the display unit changes, then copies the
		/// reformatted value back into the visible text. Without that last step the box would keep
		/// showing the old unit.
		/// </summary>
		private void OnSymbolUnitsChanged(UnitChangedEventArgs args)
		{
			if (SubStyle.CornerRounding == _subStyle)
				return;

			var variableUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Linear);
			var unit = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;

			DoubleTextVM.SetUnits(variableUnit, unit);
			Clear();
			Fill();

			Text = DoubleTextVM.Text;
		}

		/// <summary>
		/// The event handlers below are synchronous, so this wraps RefreshAsync as a
		/// fire-and-forget call. Any exception it throws is not observed by the caller.
		/// </summary>
		private async void Refresh()
		{
			await RefreshAsync();
		}

		private void OnElementEvent(ElementEventArgs args)
		{
			if (args?.Hint == ElementEventHint.StyleChanged)
				this.Refresh();
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			Refresh();
		}

		protected override void Fill()
		{
			foreach (var v in FontSizeButtonBase.DefaultSizeStrings)
				Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(v));
		}

		public override async Task<double> QueryAsync()
		{
			double val = double.NaN;

			// NaN is returned when disabled, so the box shows no value.
			if (!IsEnabled())
				return val;

			try
			{
				string s = await Element.QueryStyleAsync(_subStyle, _isText, null);
				// An empty string leaves NaN, which stands for no value. A string that does not
				// parse becomes 0. It parses with the current culture, which matches the culture
				// val.ToString() uses in ApplyAsync.
				if (!string.IsNullOrEmpty(s) && !double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
					val = 0;
			}
			catch {}

			return val;
		}

		public override async Task ApplyAsync(double val)
		{
			await Element.ApplyStyleAsync(val.ToString(), _subStyle, _isText, null);
		}
	}

	internal class SymbolSizeComboBox : StyleComboBoxBase
	{
		public SymbolSizeComboBox() : base(SubStyle.Size)
		{
			ElementEvent.Subscribe(OnElementEvent);
		}

		/// <summary>
		/// The base class unsubscribes its own handler first, then this removes the handler the
		/// subclass added.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			ElementEvent.Unsubscribe(OnElementEvent);
		}

		/// <summary>
		/// This handler runs alongside the base handler, which covers StyleChanged. Here the cached
		/// size is cleared first, so the refresh reads the new size rather than the stale one.
		/// </summary>
		private async void OnElementEvent(ElementEventArgs args)
		{
			if (args?.Hint == ElementEventHint.PropertyChanged || args?.Hint == ElementEventHint.ModifiedElementInvalidated || args?.Hint == ElementEventHint.ModifiedElementUpdated)
			{
				// There is nothing to clear or refresh when the event names no elements.
				if (!(args?.Elements?.Any() ?? false))
					return;

				foreach (Element element in args.Elements)
					element?.ClearCachedStyle("", SubStyle.Size);

				await RefreshAsync();
			}
		}

		public override bool IsEnabled()
		{
			return Element.IsSubStyleEnabled(SubStyle.Size);
		}
	}

	internal class SymbolWidthComboBox : StyleComboBoxBase
	{
		public SymbolWidthComboBox() : base(SubStyle.Width)
		{
			ElementEvent.Subscribe(OnElementEvent);
		}

		public override void Dispose()
		{
			base.Dispose();
			ElementEvent.Unsubscribe(OnElementEvent);
		}

		/// <summary>
		/// PropertyChanged and StyleChanged can alter the width of the element itself or of its
		/// border. Both cached widths are cleared before the refresh, so the box does not show a
		/// stale value.
		/// </summary>
		private async void OnElementEvent(ElementEventArgs args)
		{
			if (args?.Hint == ElementEventHint.PropertyChanged || args?.Hint == ElementEventHint.StyleChanged)
			{
				if (!(args?.Elements?.Any() ?? false))
					return;

				foreach (Element element in args.Elements)
				{
					element?.ClearCachedStyle("", SubStyle.Width);
					element?.ClearCachedStyle("border", SubStyle.Width);
				}

				await RefreshAsync();
			}
		}

		/// <summary>
		/// Each width is shown with the current symbol unit, for example 0.5 formatted with the
		/// Spacer resource and the unit abbreviation. The list starts at 0 so that no width can be
		/// picked.
		/// </summary>
		protected override void Fill()
		{
			var widthUnit = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;
			IEnumerable<double> widths = new double[] {
											0, .1, .2, .25, .3, .4,
											.5, .6, .7, .75, .8, .9,
											1, 1.25, 1.5, 1.75, 2, 2.5,
											3, 3.5, 4, 4.5, 5, 6,
											7, 8, 9, 10, 12, 15,
											18, 20, 22, 24
											};

			foreach (double width in widths)
			{
				string sWidth = string.Format(Properties.Resources.Spacer, width.ToString(), (widthUnit as DisplayUnit).AbbreviationName);
				Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(sWidth));
			}
		}

		public override bool IsEnabled()
		{
			return Element.IsSubStyleEnabled(SubStyle.Width);
		}
	}

	internal class CornerRoundingComboBoxBase : StyleComboBoxBase
	{
		public CornerRoundingComboBoxBase()
			: base(SubStyle.CornerRounding)
		{}

		/// <summary>
		/// Offers whole percentages from 0 to 95 in steps of 5. The base is built with a 0-to-1
		/// range, so a pick of 25 is held as 0.25.
		/// </summary>
		protected override void Fill()
		{
			for (int i = 0; i < 100; i += 5)
				Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(i.ToString()));
		}

		public override Task ApplyAsync(double val)
		{
			// Scales the 0-to-1 value back to a percentage before applying it, so 0.25 is written
			// as "25".
			return base.ApplyAsync(val * 100.0);
		}
	}

	internal class GapComboBoxBase : StyleComboBoxBase
	{
		public GapComboBoxBase(SubStyle subStyle)
			: base(subStyle)
		{ }

		protected override void Fill()
		{
			foreach (var pt in DoubleEditAttributes.DefaultPointSizeListWithZero)
				Add(new ArcGIS.Desktop.Framework.Contracts.ComboBoxItem(pt.ToString()));
		}
	}

	// Background

	internal class BackgroundGapXComboBox : GapComboBoxBase
	{
		public BackgroundGapXComboBox()
			: base(SubStyle.GapX)
		{ }

		/// <summary>
		/// Only enabled while the selected sub-element is the background part. The border and
		/// shadow boxes below follow the same rule for their own parts.
		/// </summary>
		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "background";
		}
	}

	internal class BackgroundGapYComboBox : GapComboBoxBase
	{
		public BackgroundGapYComboBox()
			: base(SubStyle.GapY)
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "background";
		}
	}

	internal class BackgroundCornerRoundingComboBox : CornerRoundingComboBoxBase
	{
		private BackgroundCornerRoundingComboBox()
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "background";
		}
	}

	// Border

	internal class BorderGapXComboBox : GapComboBoxBase
	{
		public BorderGapXComboBox()
			: base(SubStyle.GapX)
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "border";
		}
	}

	internal class BorderGapYComboBox : GapComboBoxBase
	{
		public BorderGapYComboBox()
			: base(SubStyle.GapY)
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "border";
		}
	}

	internal class BorderCornerRoundingComboBox : CornerRoundingComboBoxBase
	{
		public BorderCornerRoundingComboBox()
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "border";
		}
	}

	// Shadow

	internal class ShadowOffsetXComboBox : GapComboBoxBase
	{
		/// <summary>
		/// The shadow offsets reuse the gap sub-styles, GapX here and GapY below.
		/// </summary>
		public ShadowOffsetXComboBox()
			: base(SubStyle.GapX)
		{}

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "shadow";
		}
	}

	internal class ShadowOffsetYComboBox : GapComboBoxBase
	{
		public ShadowOffsetYComboBox()
			: base(SubStyle.GapY)
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "shadow";
		}
	}

	internal class ShadowCornerRoundingComboBox : CornerRoundingComboBoxBase
	{
		public ShadowCornerRoundingComboBox()
		{ }

		public override bool IsEnabled()
		{
			return LayoutsModule.SubElement != null && LayoutsModule.SubElement.Part == "shadow";
		}
	}
}
