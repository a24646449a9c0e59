/*
 * Builds one entity or relationship type node of the knowledge graph table of contents, covering
 * its visibility, its icon and an optional color picker menu. UpdateSymbology sets the icon and
 * HasDefaultSymbol, and changing that flag raises a notice for ColorPickerContextMenu so bindings
 * fetch the menu again. The menu is offered only for custom symbols and is built once from a XAML
 * resource dictionary. Opening it loads the type's current symbol color on the QueuedTask,
 * choosing a color writes it back through Utilities.UpdateSymbolColor, and closing it clears the
 * palette's selection. CountInfo carries a count, a data-model flag and an optional grouping
 * object.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class KnowledgeGraphTreeTypeViewModel : KnowledgeGraphTreeBaseViewModel
	{
		public virtual bool IsEditingName { get; set; }

		public virtual string TempDisplayName { get; set; } = string.Empty;

		private KnowledgeGraphTreeNodeViewModel _parent;

		private bool _inDataModel;
		private ImageSource _typeImageSource;

		/// <summary>
		/// Starts true, so no color picker is offered until UpdateSymbology finds a custom image
		/// for this type.
		/// </summary>
		private bool _hasDefaultSymbol = true;
		public bool CanSetSymbology { get; internal set; } = true;

		private ContextMenu _colorPickerContextMenu;
		protected ContextMenu _entityContextMenu;
		protected ContextMenu _relationshipContextMenu;

		public KnowledgeGraphTreeTypeViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeNodeViewModel parent, bool lazyLoadChildren = true)
		  : base(tocVM, root, parent, lazyLoadChildren)
		{
			_parent = parent;
			TocElementType = KnowledgeGraphTocElementType.Type;

			var helper = new CollectionBindingHelper();
			helper.EnableCollectionSynchronization(_children, _vmLock);
		}

		public bool InDataModel
		{
			get { return _inDataModel; }
			set
			{
				SetProperty(ref _inDataModel, value);
			}
		}

		public ImageSource TypeImageSource
		{
			get { return _typeImageSource; }
			set
			{
				SetProperty(ref _typeImageSource, value);
			}
		}

		public ContextMenu ColorPickerContextMenu
		{
			get
			{
				if (HasDefaultSymbol)
					return null;

				// The builder is async void and is not awaited; the menu field is assigned before
				// its first await, so the returned menu exists but its colors may still be
				// loading.
				MakeColorPickerContextMenuAsync();
				return _colorPickerContextMenu;
			}
		}

		public bool HasDefaultSymbol
		{
			get
			{
				return _hasDefaultSymbol;
			}
			internal set
			{
				// ColorPickerContextMenu is announced only when SetProperty reports a change, so
				// setting the same value twice raises nothing extra.
				if (SetProperty(ref _hasDefaultSymbol, value))
				{
					NotifyPropertyChanged("ColorPickerContextMenu");
				}
			}
		}

		private async void MakeColorPickerContextMenuAsync()
		{
			// Built only once, so the Opened, Closed and color-change handlers are attached only
			// once per node.
			if (_colorPickerContextMenu == null)
			{ 
				var menu = new ResourceDictionary()
				{
					Source = new Uri("pack://application:,,,/ArcGIS.Desktop.Mapping;component\\TOC\\TOCResources.xaml", UriKind.RelativeOrAbsolute)
				};

				_colorPickerContextMenu = menu["ColorPaletteContextMenu"] as ContextMenu;
				_colorPickerContextMenu.Opened += SetSelectedColor;
				_colorPickerContextMenu.Closed += ResetSelectedColor;

				// The palette is expected as the menu's first item; if it is not a ColorPalette,
				// the menu is returned without color loading or the change handler.
				var style = _colorPickerContextMenu.Items[0] as ColorPalette;
				if (style != null)
				{
					style.ColorSettings = new ColorManagementSettings(ArcGIS.Core.CIM.ColorModel.RGB);
					await style.LoadColors();
					// The change handler is attached only after the colors finish loading.
					style.SelectedColorChanged += SelectedColorChanged;
				}
			}
		}

		private async void SetSelectedColor(object sender, RoutedEventArgs e)
		{
			try
			{
				var softked = sender as ContextMenu;

				if (softked == null || softked.HasItems == false || softked.Items.Count < 1)
					return;

				var colorPalette = softked.Items[0] as ColorPalette;
				// Leaves the selection alone until the palette is loaded.
				if (colorPalette is not { IsLoaded: true })
					return;

				// Clears the selection before the await so no earlier color stays shown while the
				// current one is fetched.
				colorPalette.SelectedColor = null;

				colorPalette.SelectedColor = await GetSymbolColor();
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceError($"{nameof(SetSelectedColor)} - {ex.Message}");
			}
		}

		/// <summary>
		/// Returns null unless a 16-pixel image exists for DisplayName and the type info read on
		/// the QueuedTask is not new and has a symbol.
		/// </summary>
		private async Task<CIMColor> GetSymbolColor()
		{
			CIMColor color = null;

			if (ParentTocVM.KnowledgeGraphViewVM.QueryResultsManager.ImageSourceHelper.TryGetImageSource(DisplayName, 16, out _))
			{
				CIMKnowledgeGraphInvestigationTypeInfo typeInfo = null;
				bool isNew = false;

				await QueuedTask.Run(() =>
				{
					Utilities.GetTypeInfo(ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath, DisplayName, out isNew, out typeInfo);
				});

				if (isNew is false && typeInfo is not null && typeInfo.Symbol is not null && typeInfo.Symbol.Symbol is not null)
				{
					color = typeInfo.Symbol.Symbol.GetColor();
				}
			}

			return color;
		}

		private void ResetSelectedColor(object sender, RoutedEventArgs e)
		{
			try
			{
				var softked = sender as ContextMenu;

				if (softked == null || softked.HasItems == false || softked.Items.Count < 1)
					return;

				var style = softked.Items[0] as ColorPalette;
				if (style == null)
					return;

				style.SelectedColor = null;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceError($"{nameof(ResetSelectedColor)} - {ex.Message}");
			}
		}

		private async void SelectedColorChanged(object sender, RoutedEventArgs e)
		{
			var style = sender as ColorPalette;
			if (style == null)
				return;

			var color = style.SelectedColor;

			// The color is read on the UI thread and then written on the QueuedTask; failures are
			// only traced, so the menu gives the user no error.
			await QueuedTask.Run(() =>
			{
				try
				{
					Utilities.UpdateSymbolColor(ParentTocVM.KnowledgeGraphViewVM.InvestigationCimPath, DisplayName, color);
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError($"{nameof(SelectedColorChanged)} Failed - {ex.Message}");
				}
			});
		}

		protected override ContextMenu GetContextMenu()
		{
			// The delete state is set again each time the menu is requested, so the delete command
			// follows the node that was right-clicked.
			if (!CanDelete)
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanDeleteEntityTypeState);
			}
			else
			{
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanDeleteEntityTypeState);
			}

			// Entity types get the type menu; every other dataset value gets the relationship-type
			// menu, and both are cached after first creation.
			if (Dataset == KnowledgeGraphItemType.Entity)
			{
				if (_entityContextMenu == null)
				{
					_entityContextMenu = FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCTypeMenuID);
				}

				return _entityContextMenu;
			}

			if (_relationshipContextMenu == null)
			{
				_relationshipContextMenu = FrameworkApplication.CreateContextMenu(KnowledgeGraphConstants.KnowledgeGraphTOCRelationshipTypeMenuID);
			}

			return _relationshipContextMenu;
		}

		public override void ApplySearch(string text)
		{
			bool match = (s_culture.CompareInfo.IndexOf(this.Name, text, CompareOptions.IgnoreCase) >= 0);
			// Same rule as UpdateVisibilityAndIsBlocked, also ANDed with the name match. For
			// example, in a view other than DataModel or Provenance, a type with Count 0 stays
			// hidden even when its name matches.
			IsVisible = ((ParentTocVM.SelectedTocViewType != KnowledgeGraphTOCType.Provenance) && ((ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.DataModel) || (Count != 0)))
						& match
						&& !ParentTocVM.TocBlocked;

			if (IsVisible)
			{
				_parent.IsExpanded = true;
				_parent.IsVisible = true;
				_parent.Parent.IsExpanded = true;
			}
		}

		public override void ClearSearch()
		{
			UpdateVisibilityAndIsBlocked();
		}

		internal override void UpdateVisibilityAndIsBlocked()
		{
			IsVisible = (ParentTocVM.SelectedTocViewType != KnowledgeGraphTOCType.Provenance) 
				&& ((ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.DataModel) || (Count != 0))
				&& !ParentTocVM.TocBlocked;
			IsBroken = ParentTocVM.TocBlocked;
		}

		internal override void TocVM_TocChanged(object sender, System.EventArgs e)
		{
			UpdateVisibilityAndIsBlocked();
		}

		internal void UpdateSymbology(string type)
		{
			// Acts only when the type name equals DisplayName under an ordinal, case-sensitive
			// comparison.
			if (String.Equals(type, DisplayName))
			{
				// If any link in the chain before ImageSourceHelper is null, the result is false
				// and the default icon is used.
				if (ParentTocVM?.KnowledgeGraphViewVM?.QueryResultsManager?.ImageSourceHelper.TryGetImageSource(type, 16, out var imgSource) ?? false)
				{
					TypeImageSource = imgSource;
					HasDefaultSymbol = false;
					return;
				}

				// Fallback icons: Entity16 for entity types and Relationship16 for any other
				// dataset value, which also turns the color picker off.
				TypeImageSource = Dataset == KnowledgeGraphItemType.Entity ? Utilities.GetImage("Entity16") : Utilities.GetImage("Relationship16");
				HasDefaultSymbol = true;
			}
		}
	}

	/// <summary>
	/// Holds a type's count, whether it is in the data model, and an optional grouping object; only
	/// Count can change after construction.
	/// </summary>
	public class CountInfo
	{
		public CountInfo(long count, bool inDataModel, object obj = null)
		{
			Count = count;
			InDataModel = inDataModel;
			SpecialGroupingObject = obj;
		}

		public long Count { get; set; }
		public bool InDataModel { get; private set; }
		public object SpecialGroupingObject { get; private set; }
	}
}
