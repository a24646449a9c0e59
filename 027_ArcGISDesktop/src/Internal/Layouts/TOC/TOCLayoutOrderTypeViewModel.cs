/*
 * Builds the type-order table-of-contents view: one expanded category node per element Category,
 * ordered by category string, each holding item view models for that category's elements sorted by
 * name. LoadChildren rebuilds from scratch and ignores re-entrant calls via _isLoading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	internal class TOCLayoutOrderTypeViewModel : TOCLayoutOrderViewModelBase
	{
		private bool _isLoading;

		public TOCLayoutOrderTypeViewModel(LayoutViewInternal layoutView) : base(layoutView) { }

		public override string Caption
		{
			get
			{
				return Resources.TypeOrder;
			}
		}

		/// <summary>
		/// Load Children
		/// </summary>
		internal override void LoadChildren()
		{
			if (_isLoading)
				return;
			_isLoading = true;

			LayoutUtil.EnsureGUIThread(true);
			try
			{
				// clean up first
				DisposeAndClearChildren();

				// categorize elements
				Dictionary<string, List<Element>> typeElements = new Dictionary<string, List<Element>>();
				foreach (Element elem in ((IElementContainer)_layout).GetElements())
				{
					// A null Category makes the dictionary throw; the catch logs it, and the view
					// stays empty because children were already cleared.
					string category = elem.Category;
					if (!typeElements.ContainsKey(category))
						typeElements.Add(category, new List<Element>());
					typeElements[category].Add(elem);
				}

				var catTypes = typeElements.Keys?.ToList();
				if (catTypes == null || (!catTypes.Any()))
				{
					// An empty layout returns here, so the flag must be reset by hand; the
					// selection restore at the end does not run in this case.
					_isLoading = false;
					return;
				}

				// Category names use List.Sort's default string comparison, while the elements
				// inside each category are sorted by name through Util.NaturalSort.
				catTypes.Sort();
				foreach (var key in typeElements.Keys.ToList())
				{
					typeElements[key] = Util.NaturalSort<Element>(typeElements[key], (e) => e.Name);
				}

				// Build the Catgeory/child elements hierarchy
				foreach (var catType in catTypes)
				{
					var catVM = new TOCCategoryViewModel(catType, Root, this);
					catVM.Parent = this;
					catVM.IsExpanded = true;
					var elements = typeElements[catType];
					foreach (var itm in elements)
					{
						var elemVM = ElementItemViewModelFactory.Create(itm, LayoutViewInternal, Root, this);
						if (elemVM != null)
						{
							elemVM.Parent = catVM;
							catVM.Children.Add(elemVM);
						}
					}
					// A category whose elements all yield null from the factory is dropped rather
					// than shown empty.
					if (catVM.Children.Count > 0)
						Children.Add(catVM);
				}
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, "TOCLayoutOrderTypeViewModel.LoadChildren: " + ex.Message, false);
			}

			// restore selection after loading...
			LayoutViewInternal?.Layout?.SetTOCSelection();
			_isLoading = false;
		}
	}
}
