using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
	/// <summary>
	/// Base type representing one element in a layout, such as graphics and text.
	/// </summary>
	public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
	{
		#region Data Members

		// Override scope IElement members to break compile dependency on copies of
		// ArcGIS.Desktop.Mapping.dll linked against older versions of .NET API:
		string IElement.Name => Name;
		ArcGIS.Desktop.Mapping.IElementContainer IElement.Parent => _parent;

		#endregion Data Members

		#region Private static Methods

		internal async static Task<HorizontalAlignment?[]> QuerySelectedFontAlignments()
		{
			if (GetSelectedElementType() == ServiceContracts.LayoutElementType.Chart)
				return null;

			try
			{
				Element[] selElements = ElementUtil.SelectedElements?.Where((e) => HasTextStyle(e)).ToArray();
				if (selElements?.Any() != true)
				{
					return null;
				}

				List<string[]> selValues = null;
				if (!String.IsNullOrEmpty(LayoutsModule.ActiveElementView?.InlineEditElementName))
				{
					selValues = new List<string[]>() { new string[] { await QueryInlineEditingStyleAsync(
						LayoutsModule.GetSubElementPart(true, ServiceContracts.SubStyle.All),
						ServiceContracts.SubStyle.FontHorizontalAlignment) } };
				}
				else // not in-line edit layout element
				{
					selValues = await QueryStylesAsync(selElements, LayoutsModule.GetSubElementPart(true, ServiceContracts.SubStyle.All), ServiceContracts.SubStyle.FontHorizontalAlignment);
				}
				if (selValues?.Count() != selElements.Count())
				{
					return null;
				}

				List<HorizontalAlignment?> values = new List<HorizontalAlignment?>();
				for (int i = 0; i < selElements.Length; i++)
				{
					string value = selValues[i]?.FirstOrDefault();
					for (int s = 1; s < (selValues[i]?.Length ?? 0); s++)
					{
						if (selValues[i][s] != value)
						{
							value = null;
							break;
						}
					}

					HorizontalAlignment? b = null;
					if (!String.IsNullOrEmpty(value))
					{
						if (Enum.TryParse(value, out HorizontalAlignment halign))
						{
							b = halign;
						}
					}

					values.Add(b);
				}

				return values.ToArray();
			}
			catch (Exception) { }

			return null;
		}

		internal async static Task<string> QueryInlineEditingStyleAsync(string subElement, ServiceContracts.SubStyle subStyle)
		{
			return await QueuedTask.Run(() =>
				{
					return QueryInlineEditingStyle(subElement, subStyle);
				});
		}

		internal static string QueryInlineEditingStyle(string subElement, ServiceContracts.SubStyle subStyle)
		{
			LayoutUtil.EnsureCIMThread();

			try
			{
				View view = LayoutsModule.ActiveElementView;
				if (view == null)
				{
					return null;
				}
				if (String.IsNullOrEmpty(view.InlineEditElementName))
				{
					return null; // not in-line edit layout element
				}

				Element element = view.ElementContainer?.FindElement(view.InlineEditElementName, true) as Element;
				if (element == null)
				{
					return null;
				}

				string style = null;
				string[] styles = null;
				switch (subStyle)
				{
					case ServiceContracts.SubStyle.FontName: // from text font family rendering feedback process
						style = view.GetEditSketchProperty(SketchProperty.FontFamilyName) as string;
						if (style == null)
							return null;
						return style;

					case ServiceContracts.SubStyle.FontStyle: // from text font style rendering feedback process
						style = view.GetEditSketchProperty(SketchProperty.FontStyleName) as string;
						if (style == null)
							return null;
						return style;

					case ServiceContracts.SubStyle.FontVariationSettings: // from text font style rendering feedback process
						style = view.GetEditSketchProperty(SketchProperty.FontVariationSettings) as string;
						if (style == null)
							return null;
						return style;

					case ServiceContracts.SubStyle.Size:
					case ServiceContracts.SubStyle.TextSize: // from text font size rendering feedback process
						style = (view.GetEditSketchProperty(SketchProperty.FontSize) as double?)?.ToString();
						if (style == null)
							return null;
						return style;

					case ServiceContracts.SubStyle.TextColor: // from text font rendering color name only feedback process
						style = view.GetEditSketchProperty(SketchProperty.Color) as string;
						if (style == null)
							return null;
						return style;

					default: // element style from model side
					         // -> exception means no style
						string subElementInfo = $"{subElement}{subStyle.ToString()}";
					    if (element.StyleCache.TryGetValue(subElementInfo, out styles) && styles != null && styles.Length > 0)
						{
							return styles.FirstOrDefault();
						}

						try
						{
							styles = LayoutsModule.ElementService.QueryElementStyle(Project.Current.GetID(), ((element._host as IElementContainerInternal).URI), 
								element.Name, subElement, subStyle);
							element.StyleCache.AddOrUpdate(subElementInfo, styles, (k, v) => styles);
							return styles.FirstOrDefault();
						}
						catch (Exception e) // no resource
						{
							EventLog.Write(EventLog.EventType.Error, $"LayoutService.QueryElementStyle({Project.Current.GetID().ToString()}, {(element._host as IElementContainerInternal)?.URI}, {element.Name}, {subElement}, {subStyle.ToString()}): {e.Message}");
							return null; // empty string or null, i.e. mixed or unknown values
						}
				}
			}
			catch (Exception) { }

			return null;
		}

		internal static FontInfos QueryInlineEditingFonts(string subElement)
		{
			LayoutUtil.EnsureCIMThread();

			View view = LayoutsModule.ActiveElementView;
			if (view == null)
			{
				return null;
			}
			if (String.IsNullOrEmpty(view.InlineEditElementName))
			{
				return null; // not in-line edit layout element
			}

			Element element = view.ElementContainer?.FindElement(view.InlineEditElementName, true) as Element;
			if (element == null)
			{
				return null;
			}

			var selFonts = view.QueryEditSketchSelectedFonts();
			if (selFonts?.Item1 != null)
			{
				var variations = FontFamilyComboBoxUtil.DeserializeFontVariations(selFonts.Item4).ToArray();
				return new FontInfos(selFonts.Item1, selFonts.Item2, selFonts.Item3, variations);
			}

			// just a safety code: after text font combo item changing worked, query the style from this
			//   element (instead of list of elements in current selection)
			//   may return null if the element has not changed its style yet, e.g.
			//     import image and edit its size right away
			return GetFontInfos(new Element[] { element }, subElement);
		}

		internal static async Task<CIMObject> QueryStyleAsObjectAsync(View view, Element[] elements, 
			ServiceContracts.SubStyle subStyle, bool isText = false, string? subElementPart = null)
		{
			string style = await QueryStyleAsync(view, elements, subStyle, isText, subElementPart);
			if (String.IsNullOrEmpty(style))
			{
				return null;
			}
			return XmlUtil.DeserializeCIMObject(style);
		}

		internal static async Task<double?> QueryStyleAsDoubleAsync(View view, Element[] elements, 
			ServiceContracts.SubStyle subStyle, bool isText = false, string? subElementPart = null)
		{
			string value = await QueryStyleAsync(view, elements, subStyle, isText, subElementPart);
			if (String.IsNullOrEmpty(value))
			{
				return null;
			}
			if (!Double.TryParse(value, out double num))
			{
				return null;
			}
			return num;
		}

		internal static Task<string> QueryStyleAsync(
			ServiceContracts.SubStyle subStyle, bool isText = false, string? subElement = null)
		{
			if (!String.IsNullOrEmpty(LayoutsModule.ActiveElementView?.InlineEditElementName))
			{
				return QueryInlineEditingStyleAsync(subElement, subStyle);
			}
			return QueryStyleAsync(LayoutsModule.ActiveElementView, ElementUtil.SelectedElements, subStyle, isText, subElement);
		}

		internal static async Task<string> QueryStyleAsync(View view, Element[] elements,
			ServiceContracts.SubStyle subStyle, bool isText = false, string? subElement = null)
		{
			if (!String.IsNullOrEmpty(LayoutsModule.ActiveElementView?.InlineEditElementName))
			{
				return await QueryInlineEditingStyleAsync(subElement, subStyle);
			}
			if (elements?.Any() != true)
			{
				return null;
			}

			// sub element could be TitleBackground
			if (subElement == null)
			{
				subElement = LayoutsModule.GetSubElementPart(isText, subStyle);
			}

			// no cache data or not cache data, query it now
			List<string[]> queriedStyles = await QueryStylesAsync(elements, subElement, subStyle);
			if (queriedStyles?.Count() != elements?.Count())
			{
				// mixed null and not-null results
				return null;
			}

			string style = null;
			var styleFilter = ArcGIS.Desktop.Internal.Layouts.LayoutStyleUtil.GetStyleFilter(subStyle);
			for (int i = 0; i < elements.Count(); i++)
			{
				if (queriedStyles[i] != null)
				{
					foreach (string s in queriedStyles[i])
					{
						if (String.IsNullOrEmpty(s))
						{
							continue;
						}
						if (style == null)
						{
							style = s;
						}
						else if (!ArcGIS.Desktop.Internal.Layouts.LayoutStyleUtil.XmlCompare(s, style, styleFilter))
						{
							style = String.Empty;
							break;
						}
					}
				}

				if (style != null && style.Length == 0)
				{
					break;
				}
			}

			return style;
		}

		internal static Task<List<string[]>> QueryStylesAsync(
			Element[] elements, string subElement, ServiceContracts.SubStyle subStyle = ServiceContracts.SubStyle.All)
		{
			return QueuedTask.Run(() =>
				{
					return QueryStyles(elements, subElement, subStyle);
				});
		}

		internal static List<string[]> QueryStyles(
			Element[] elements, string subElement, ServiceContracts.SubStyle subStyle = ServiceContracts.SubStyle.All)
		{
			LayoutUtil.EnsureCIMThread();

			if (Project.Current == null)
			{
				return null;
			}

			int projectID = Project.Current.GetID();

			if (!String.IsNullOrEmpty(LayoutsModule.ActiveElementView?.InlineEditElementName))
			{
				string style = QueryInlineEditingStyle(subElement, subStyle);
				if (style == null)
				{
					return null;
				}
				else
				{
					var list = new List<string[]> { new string[] { style } };
					return list;
				}
			}

			string[] needsQuery = new string[0];
			List<string[]> styles = new List<string[]>(elements.Count());
			for (int i = 0; i < elements.Count(); i++)
			{
				string elementEntry = subElement + subStyle.ToString();
				string[] s;
				if (elements[i].StyleCache.TryGetValue(elementEntry, out s) &&
					s != null && s.Length > 0)
				{
					styles.Add(s);
				}
				else
				{
					styles.Add(needsQuery);
				}
			}

			if (styles.Any((s) => s == needsQuery))
			{
				for (int i = 0; i < elements.Count(); i++)
				{
					if (styles[i] == needsQuery)
					{
						try
						{
							styles[i] = LayoutsModule.ElementService.QueryElementStyle(projectID, ((elements[i]._host as IElementContainerInternal).URI), elements[i].Name, subElement, subStyle);
						}
						catch (Exception e) // no resource
						{
							EventLog.Write(EventLog.EventType.Error, $"LayoutService.QueryElementStyle({projectID.ToString()}, {(elements[i]._host as IElementContainerInternal)?.URI}, {elements[i].Name}, {subElement}, {subStyle.ToString()}): {e.Message}");
							styles[i] = null; // empty string or null, i.e. mixed or unknown values
						}

						string elementEntry = subElement + subStyle.ToString();
						if (styles[i] != null)
						{
							elements[i].StyleCache.AddOrUpdate(elementEntry, styles[i], (k, v) => styles[i]);
						}
					}
				}
			}

			return styles;
		}

		internal static Task ApplyStyleAsync(string styleXml,
			ServiceContracts.SubStyle subStyle = ServiceContracts.SubStyle.All, bool isText = false, string? subElementPart = null)
		{
			View view = LayoutsModule.ActiveElementView;
			Element[] elements = ElementUtil.SelectedElements?.ToArray();
			return ApplyStyleAsync(view, elements, styleXml, subStyle, isText, subElementPart);
		}

		internal static Task ApplyStyleAsync(View view, Element[] elements, string styleXml,
			ServiceContracts.SubStyle subStyle, bool isText = false, string? subElementPart = null)
		{
			return QueuedTask.Run(() =>
				{
					ApplyStyle(view, elements, new string[] { styleXml }, subStyle, isText, subElementPart);
				});
		}

		internal static void ApplyStyle(View view, Element[] elements, string[] styleXmls,
			ServiceContracts.SubStyle subStyle, bool isText = false, string? subElementPart = null)
		{
			LayoutUtil.EnsureCIMThread();

			if (elements?.Any() != true)
			{
				return; // nothing to do
			}
			if (view?.ElementContainer == null || elements?.Any() != true)
			{
				return;
			}

			if (!string.IsNullOrEmpty(LayoutsModule.ActiveElementView?.InlineEditElementName))
			{
				ApplyInlineElementStyle(subStyle, styleXmls?.FirstOrDefault());
				return;
			}

			// sub element could be TitleBackground
			if (subElementPart == null)
			{
				subElementPart = LayoutsModule.GetSubElementPart(isText, subStyle);
			}

			ApplyElementStyleOperation op = new ApplyElementStyleOperation(Project.Current.GetID(),
				view.ElementContainerInternal?.URI, elements.Select((e) => e.Name).ToArray(),
				styleXmls, subElementPart, subStyle);
			view.ElementContainerInternal.OperationManager.Do(op);
		}

		internal static void ApplyInlineElementStyle(ServiceContracts.SubStyle subStyle, string styleXml)
		{
			LayoutUtil.EnsureCIMThread();

			if (String.IsNullOrEmpty(styleXml))
			{
				return;
			}

			View view = LayoutsModule.ActiveElementView;
			if (view?.ElementContainer == null || String.IsNullOrEmpty(view.InlineEditElementName))
			{
				return; // not in-line edit layout element
			}

			Element element = view.ElementContainerInternal.SelectedElement as Element;
			if (element == null)
			{
				return;
			}

			try
			{
				switch (subStyle)
				{
					case ServiceContracts.SubStyle.All: // from charset select dialog
						CIMTextSymbol style = (XmlUtil.DeserializeCIMObject(styleXml) as CIMSymbolReference)?.Symbol as CIMTextSymbol;
						if (style == null)
						{
							return;
						}
						view.BeginEditSketchProperty(SketchProperty.FontFamilyName);
						view.SetEditSketchProperty(SketchProperty.FontFamilyName, style.FontFamilyName, true);
						view.BeginEditSketchProperty(SketchProperty.FontStyleName);
						view.SetEditSketchProperty(SketchProperty.FontStyleName, style.FontStyleName, true);
						string vs = null;
						if (style.FontVariationSettings != null)
						{
							vs = XmlUtil.SerializeCartoXObject(style.FontVariationSettings);
						}
						view.BeginEditSketchProperty(SketchProperty.FontVariationSettings);
						view.SetEditSketchProperty(SketchProperty.FontVariationSettings, vs, true);
						break;

					case ServiceContracts.SubStyle.FontName: // from text font combo rendering feedback process
						view.BeginEditSketchProperty(SketchProperty.FontFamilyName);
						view.SetEditSketchProperty(SketchProperty.FontFamilyName, styleXml, true);
						break;

					case ServiceContracts.SubStyle.FontStyle: // from text font combo rendering feedback process
						view.BeginEditSketchProperty(SketchProperty.FontStyleName);
						view.SetEditSketchProperty(SketchProperty.FontStyleName, styleXml, true);
						break;

					case ServiceContracts.SubStyle.FontVariationSettings: // from text font combo rendering feedback process
						view.BeginEditSketchProperty(SketchProperty.FontVariationSettings);
						view.SetEditSketchProperty(SketchProperty.FontVariationSettings, styleXml, true);
						break;

					case ServiceContracts.SubStyle.Size:
					case ServiceContracts.SubStyle.TextSize: // from text size rendering feedback process
						double? size = Double.Parse(styleXml);

						if (size == -1)
						{
							// scale to fit not support
							view.BeginEditSketchProperty(SketchProperty.AutoSizeMode);
							view.SetEditSketchProperty(SketchProperty.AutoSizeMode, 1d, true);
						}
						else if (size == -2)
						{
							// scale to fit not support
							view.BeginEditSketchProperty(SketchProperty.AutoSizeMode);
							view.SetEditSketchProperty(SketchProperty.AutoSizeMode, -1d, true);
						}
						else
						{
							view.BeginEditSketchProperty(SketchProperty.FontSize);
							view.SetEditSketchProperty(SketchProperty.FontSize, size, true);
						}
						break;

					case ServiceContracts.SubStyle.TextColor: // from text font rendering color name only feedback process
						view.BeginEditSketchProperty(SketchProperty.Color);
						view.SetEditSketchProperty(SketchProperty.Color, styleXml, true);
						break;

					default:
						break;
				}
			}
			catch (Exception) { } // should have no side-effect for in-line editing

			Utilities.NonAwaitScheduleUIThread(new System.Action(() =>
				{
					ElementEvent.Publish(new ElementEventArgs(ElementEventHint.PropertyChanged,
						view.ElementContainer, new IElement[] { element }));
				}), DispatcherPriority.Normal);
		}

#endregion Private Static Methods

#region Private Methods

		internal void ClearCachedStyle(string subElement, ServiceContracts.SubStyle subStyle)
		{
			string[] styles;
			string subElementInfo = $"{subElement}{subStyle.ToString()}";
			StyleCache.TryRemove(subElementInfo, out styles);
		}

		protected virtual Task<object> GetStyleAsync()
		{
			return Task.FromResult<object>(null);
		}

		protected virtual StyleItemType GetStyleType()
		{
			return StyleItemType.PointSymbol;
		}

		internal virtual bool CanSaveAsStyle => true;

		internal async void SaveAsStyle()
		{
			object item = await GetStyleAsync();
			if (item == null)
			{
				return;
			}

			CIMElement cimElement = item as CIMElement;
			if (cimElement != null)
			{
				cimElement.Locked = false;
				cimElement.Visible = true;
			}

			string styleXml = await StyleUtil.SerializeStyleItem(item);
			if (String.IsNullOrEmpty(styleXml))
			{
				return;
			}

			await Utilities.StartOnUIThread(() =>
			{
				DialogManager.ShowDialog(new SaveSymbolAsViewModel(new StyleItemInternal(GetStyleType(), styleXml) { Name = this.Name }));
			});
		}

		#endregion Private Methods

		#region IComparable

		/// <summary>Compares the current instance with another object of the same type and returns an integer that indicates whether 
		///the current instance precedes, follows, or occurs in the same position in the sort order as the other object.</summary>
		/// <param name="o">An object to compare with this instance.</param>
		/// <returns>Less than zero if this instance precedes <paramref name="o"/> in the sort order. Zero if this instance occurs in the same 
		/// position in the sort order as <paramref name="o"/>. Greater than zero if this instance follows <paramref name="o"/> in the sort order.</returns>
		public int CompareTo(object o)
		{
			if (o == null)
			{
				return 1;
			}

			// Get the element being compared against and if it is not an Element, then return 1
			Element otherElement = o as Element;
			if (otherElement == null)
			{
				return 1;
			}
			// return the comparison between the local name and the other element name 
			return Name.CompareTo(otherElement.Name);
		}

		/// <summary>Determines whether the specified object is equal to the current object.</summary>
		/// <param name="obj">The object to compare with the current object. </param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			int compare = CompareTo(obj);
			return (compare == 0);
		}

		/// <summary>Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hash table.</summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode()
		{
			return Name.GetHashCode();
		}

		#endregion IComparable

		#region IElementInternal

		/// <summary>
		/// True if the element can be edited.
		/// </summary>
		bool IElementInternal.IsEditable =>
			this.IsLocked == true ? false : this.ElementType switch // locked
			{
				// editable:
				ServiceContracts.LayoutElementType.Line => true,
				ServiceContracts.LayoutElementType.BezierCurve => true,
				ServiceContracts.LayoutElementType.OpenLasso => true,
				ServiceContracts.LayoutElementType.Polygon => true,
				ServiceContracts.LayoutElementType.Rectangle => true,
				ServiceContracts.LayoutElementType.Circle => true,
				ServiceContracts.LayoutElementType.Ellipse => true,
				ServiceContracts.LayoutElementType.Lasso => true,
				ServiceContracts.LayoutElementType.Triangle => true,
				ServiceContracts.LayoutElementType.RightTriangle => true,
				ServiceContracts.LayoutElementType.Cross => true,
				ServiceContracts.LayoutElementType.X => true,
				ServiceContracts.LayoutElementType.RoundedRectangle => true,
				ServiceContracts.LayoutElementType.Arc => true,
				ServiceContracts.LayoutElementType.HalfCircle => true,
				ServiceContracts.LayoutElementType.Cloud => true,
				ServiceContracts.LayoutElementType.OneSidedLinearArrow => true,
				ServiceContracts.LayoutElementType.TwoSidedLinearArrow => true,
				ServiceContracts.LayoutElementType.OneSidedCurvedArrow => true,
				ServiceContracts.LayoutElementType.TwoSidedCurvedArrow => true,
				ServiceContracts.LayoutElementType.OneSidedBlockArrow => true,
				ServiceContracts.LayoutElementType.TwoSidedBlockArrow => true,
				ServiceContracts.LayoutElementType.SplinedText => true,
				ServiceContracts.LayoutElementType.PolygonParagraph => true,
				ServiceContracts.LayoutElementType.RectangleParagraph => true,
				ServiceContracts.LayoutElementType.CircleParagraph => true,
				ServiceContracts.LayoutElementType.EllipseParagraph => true,
				ServiceContracts.LayoutElementType.PolygonMapFrame => true,
				ServiceContracts.LayoutElementType.RectangleMapFrame => true,
				ServiceContracts.LayoutElementType.CircleMapFrame => true,
				ServiceContracts.LayoutElementType.EllipseMapFrame => true,
				ServiceContracts.LayoutElementType.LassoMapFrame => true,

				// no:
				ServiceContracts.LayoutElementType.PointText => false,
				ServiceContracts.LayoutElementType.Picture => false,
				_ => false
			};

		#endregion IElementInternal
	}
}
