/*
 * Models the sections of a layout-based report: an abstract section that is a group element
 * holding child layout elements, and concrete report, report header, report footer and page header
 * sections. The base class keeps a hidden overlay element whose name carries a fixed prefix and
 * which is expected as the last CIM child. Init and placement changes strip the overlay out of the
 * CIM, and GetFullCIMElement appends a copy again on a separate CIM copy for serialization.
 * Selection calls go through the host container, limited to elements found inside the section and
 * merged with the existing selection. ReportSection also rebuilds its data source from CIM, finds
 * group header/footer pairs and reorders its children to follow the CIM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Core;
using ArcGIS.Desktop;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal;
using ServiceContracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Reports
{
	public abstract partial class ReportSectionElement : GroupElement
	{
		/// <summary>
		/// The report that this section belongs to
		/// </summary>
		protected Report _report;

		/// <summary>
		/// The overlay element created from CIM (kept out of Elements collection)
		/// </summary>
		protected Element _overlayElement;

		/// <summary>
		/// The report must be non-null because its Layout is read before the body runs; the base
		/// group element is attached to that layout.
		/// </summary>
		internal ReportSectionElement(IElementContainer container, Report report)
			: base(container, report.Layout)
		{
			_report = report;
		}

		/// <summary>
		/// Names are collected first because the host unselects by name; when there is no host
		/// nothing happens.
		/// </summary>
		public virtual void ClearElementSelection()
		{
			// Get a list of all the elements that are currently selected.
			var selectedElements = this.GetSelectedElements();
			var selectedElementNames = new List<string>();
			foreach (var elem in selectedElements)
				selectedElementNames.Add(elem.Name);
			// Clear the elements in the selection
			_host?.UnselectElements(selectedElementNames.ToArray(), true, true);
		}

		/// <summary>
		/// Starts from the host's whole selection and keeps only the elements that FindElement
		/// (searching nested children too) locates inside this section. The host's own instance is
		/// returned, not the copy found in the section. No host or no selection gives an empty
		/// list.
		/// </summary>
		public virtual IReadOnlyList<Element> GetSelectedElements()
		{
			var selection = (_host as IElementContainer)?.GetSelectedElements()?.Cast<Element>().ToList()
			?? new List<Element>();
			var result = new List<Element>();
			foreach (var elem in selection)
			{
				var containerElem = FindElement(elem.Name, true);
				if (containerElem != null)
					result.Add(elem);
			}
			return result;
		}

		/// <summary>
		/// Adds this section's top-level element names to whatever is already selected on the host,
		/// so the existing selection is extended rather than replaced. A name already selected can
		/// appear twice in the array passed to the host.
		/// </summary>
		public virtual void SelectAllElements()
		{
			if (Elements.Count == 0 || _host == null) return;

			var elementsToSelect = Elements
				.Select(e => e.Name).ToList();
			if (_host.GetSelectedElements() != null)
			{
				foreach (var elem in _host.GetSelectedElements())
					elementsToSelect.Add(elem.Name);
			}
			_host.SelectElements(elementsToSelect.ToArray(), true, true);
		}

		/// <summary>
		/// A null list means "select nothing" and clears the section's selection; an empty list
		/// selects nothing new but keeps the current selection.
		/// </summary>
		public virtual void SelectElements(IReadOnlyList<Element> elements)
		{
			if (elements == null)
			{
				ClearElementSelection();
				return;
			}
			if (_host == null) return;

			// Names of elements not found anywhere in this section are dropped. For example, if
			// the request is A and Z but only A is in the section, only A is added to the names
			// already selected.
			var elementsToSelect = elements
				.Select(e => e.Name)
				.Where(se => this.FindElement(se, true) != null)
				.ToList();
			if (_host.GetSelectedElements() != null)
			{
				foreach (var elem in _host.GetSelectedElements())
					elementsToSelect.Add(elem.Name);
			}
			_host.SelectElements(elementsToSelect.ToArray(), true, true);
		}

		/// <summary>
		/// Zooms the active layout view to the elements that GetSelectedElements returns for this
		/// section. It returns false when nothing in the section is selected or there is no active
		/// layout view.
		/// </summary>
		public virtual bool ZoomToSelectedElements()
		{
			Interop.ThrowOnWrongThread();
			IReadOnlyList<Element> elements = GetSelectedElements();
			if (elements == null || !elements.Any())
				return false;
			return LayoutsModule.ActiveLayoutView?.ToLayoutView()?.ZoomToElements(elements) ?? false;
		}

		/// <summary>
		/// Gets the overlay element for restricting selection to section boundary.
		/// </summary>
		internal Element OverlayElement => _overlayElement;

		/// <summary>
		/// When the container has no children yet, base.Init builds them. Otherwise existing
		/// children are reused by name and re-initialized in place. Only children with no matching
		/// name are created through the factory.
		/// </summary>
		internal override void Init(CIMElement cimElement)
		{
			CIMGroupElement sectionElement = cimElement as CIMGroupElement;
			if (sectionElement == null) return;

			// Extract overlay element from CIM into _overlayElement (not in Elements collection)
			UpdateOverlayElement(sectionElement);

			if (((IElementContainer)this).GetElements()?.Any() != true)
			{
				base.Init(cimElement);
			}
			else
			{
				CIMElement = cimElement;
				Name = cimElement.Name;
				IsVisible = cimElement.Visible;
				IsLocked = cimElement.Locked;

				this.NotifyPropertyChanged("ToolTip");

				// Cache them in a dictionary for easier lookup
				var elementMap = new Dictionary<string, Element>();
				// When two children share a name, the later one wins in the map.
				foreach (var child in ((IElementContainer)this).GetElements())
					elementMap[child.Name] = child as Element;

				bool createdNewElement = false;
				var elements = new List<Element>();
				foreach (var childElementCIM in sectionElement.Elements)
				{
					Element elem = null;
					if (elementMap.TryGetValue(childElementCIM.Name, out elem))
					{
						elem.Init(childElementCIM);
					}
					else
					{
						// Factory results of null are skipped, so such CIM children never show up
						// in the collection.
						elem = ElementFactoryInternal.Create(childElementCIM, this, _report.Layout);
						if (elem == null)
							continue;
						createdNewElement = true;
					}

					elements.Add(elem);
				}

				// The collection is cleared and refilled only when a child was created or the
				// count changed. Example: existing A, B, C and CIM A, B gives 2 against 3, so it
				// is rebuilt as A, B. The same names in a new order cause no rebuild.
				if (createdNewElement || elements.Count != ((IElementContainer)this).GetElements().Count())
				{
					// The clear and refill run inside an AutoSuspendNotification scope on this
					// collection.
					using (var sp = new AutoSuspendNotification(this as ISuspendableObservableCollection))
					{
						((IElementContainer)this).ClearElements();

						if (elements.Count > 0)
						{
							foreach (var elem in elements)
								((IElementContainer)this).InsertElement(elem, -1);
						}
					}
				}
			}

			//IsAspectRatioDisabled
			var allElements = ((IElementContainer)this).GetFlattenedElements().Cast<Element>();
			// The section is aspect-ratio-disabled if any descendant is. With no descendants, the
			// current value is left as it is.
			if (allElements != null && allElements.Any())
			{
				IsAspectRatioDisabled = allElements.Any(item => item.IsAspectRatioDisabled);
			}

			PlacementChanged();
		}

		/// <summary>
		/// Extracts overlay element from CIM Elements array and stores it in _overlayElement.
		/// The overlay element is excluded from the Elements collection so it won't appear in UI.
		/// </summary>
		private void UpdateOverlayElement(CIMGroupElement sectionElement)
		{
			// Only the last CIM child is checked. Example: [text, picture, overlay] stores the
			// overlay in _overlayElement and leaves [text, picture]. An overlay in any other
			// position stays in Elements.
			if (sectionElement == null) return;

			var lastElementIndex = sectionElement.Elements?.Length > 0 ? sectionElement.Elements.Length - 1 : -1;
			if (lastElementIndex != -1 && IsSectionOverlayName(sectionElement.Elements[lastElementIndex].Name))
			{
				// Store overlay element (not added to Elements collection)
				_overlayElement = ElementFactoryInternal.Create(
					sectionElement.Elements[lastElementIndex], this, _report.Layout);

				// Remove overlay from CIM elements so it doesn't appear in Elements collection
				var elementsList = new List<CIMElement>(sectionElement.Elements);
				// This changes the array on the given CIM object itself, so its caller sees the
				// shortened list.
				elementsList.RemoveAt(lastElementIndex);
				sectionElement.Elements = elementsList.ToArray();
			}
		}

		internal override void OnPlacementChanged(ICIMPayload payload, bool sizeChanged)
		{
			base.OnPlacementChanged(payload, sizeChanged);
			// Runs after the base update, which may have put a CIM containing the overlay back in
			// place, so the overlay is removed again.
			UpdateOverlayElement(CIMElement as CIMGroupElement);
		}

		/// <summary>
		/// Builds a copy with an XML round trip, so adding the overlay does not change the live
		/// CIMElement. Returns null when there is no CIM or it is not a report section element.
		/// </summary>
		internal CIMReportSectionElement GetFullCIMElement()
		{
			Interop.ThrowOnWrongThread();

			if (CIMElement != null)
			{
				var cim = XmlUtil.DeserializeCIMObject(XmlUtil.ToXml<CIMElement>(CIMElement)) as CIMReportSectionElement;
				if (cim != null)
				{
					// Include overlay in CIM for serialization
					if (_overlayElement?.CIMElement != null && !HasSectionOverlay(cim.Elements))
					{
						// The overlay is also copied and appended last, the position
						// UpdateOverlayElement checks when the CIM is read back.
						var overlayCim = XmlUtil.DeserializeCIMObject(
							XmlUtil.ToXml(_overlayElement.CIMElement)) as CIMElement;
						var elementsList = cim.Elements?.ToList() ?? new List<CIMElement>();
						elementsList.Add(overlayCim);
						cim.Elements = elementsList.ToArray();
					}
					return cim;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a new list each call; with no CIM or no field properties it is empty.
		/// </summary>
		internal List<CIMReportElementFieldProperties> GetCIMReportElementFieldProperties()
		{
			if ((CIMElement as CIMReportSectionElement)?.ElementFieldProperties != null)
				return (CIMElement as CIMReportSectionElement).ElementFieldProperties.ToList();
			return new List<CIMReportElementFieldProperties>();
		}

		internal List<CIMReportElementFieldProperties> GetCIMReportElementFieldProperties(string elementName)
		{
			// Keeps properties whose Element equals the given name by ordinal string equality; a
			// null name matches only entries with a null Element.
			return GetCIMReportElementFieldProperties().Where(prop => prop.Element == elementName).ToList();
		}

		#region static

		/// <summary>
		/// Without an argument it checks the active layout view. True if any selected element is a
		/// ReportSectionElement of any subclass.
		/// </summary>
		internal static bool IsReportSectionElementSelected(ArcGIS.Desktop.Internal.Layouts.LayoutViewInternal layoutView = null)
		{
			if (layoutView == null)
				layoutView = LayoutsModule.ActiveLayoutView;
			var selection = layoutView?.Layout?.SelectedElements;
			if (selection != null)
			{
				foreach (var ee in selection)
				{
					if (ee is ReportSectionElement)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Walks up through Parent until a section is found. An element that is itself a section is
		/// returned as is. Null comes back for a null element, a parent that is not an Element, or
		/// reaching the top with no section.
		/// </summary>
		internal static ReportSectionElement FindContainerReportSectionElement(Element element)
		{
			var reportElem = element as ReportSectionElement;
			if (reportElem == null)
			{
				if (element?.Parent != null)
				{
					//search from Parent
					reportElem = element.Parent as Element as ReportSectionElement;
					if (reportElem == null)
						return FindContainerReportSectionElement(element.Parent as Element);
				}
			}
			return reportElem;
		}

		/// <summary>
		/// Determines if the given element is a section overlay element.
		/// </summary>
		internal static bool IsSectionOverlay(Element element)
		{
			return IsSectionOverlayName(element?.Name);
		}

		/// <summary>
		/// Determines if the given element name is a section overlay element name.
		/// </summary>
		internal static bool IsSectionOverlayName(string elementName)
		{
			// Null, empty or whitespace names are never overlays; otherwise only the fixed prefix
			// is compared, case-sensitively.
			return !string.IsNullOrWhiteSpace(elementName) &&
				elementName.StartsWith("B87AAA1453E248EDAFE0469C585C76E0-");
		}

		/// <summary>
		/// Determines if the given list of CIM elements contains a section overlay.
		/// </summary>
		internal static bool HasSectionOverlay(IEnumerable<CIMElement> elements)
		{
			// A null sequence gives false, and so does a sequence with no name carrying the
			// overlay prefix.
			return elements?.Where(e => IsSectionOverlayName(e.Name)).FirstOrDefault() != null;
		}

		/// <summary>
		/// The array is built on the first read and the same instance is returned on every read
		/// after that.
		/// </summary>
		internal static Type[] ReportSectionTypes
		{
			get
			{
				if (_reportSectionTypes == null)
				{
					_reportSectionTypes = new Type[]
				{
					typeof(ReportHeader),
					typeof(ReportFooter),
					typeof(ReportPageHeader),
					typeof(ReportPageFooter),
					typeof(ReportGroupHeader),
					typeof(ReportGroupFooter),
					typeof(ReportDetails),
					typeof(ReportRelateSection),
					typeof(ReportLayoutPageSection)
				};
				}
				return _reportSectionTypes;
			}
		}

		/// <summary>
		/// Backing field for ReportSectionTypes; it stays null until the first get.
		/// </summary>
		private static Type[] _reportSectionTypes;

		#endregion static
	}

	/// <summary>
	/// The main report body section. Beyond the base behaviour it carries the report data source,
	/// built from the CIM, and the expression list.
	/// </summary>
	public class ReportSection : ReportSectionElement
	{
		private ReportDataSource _dataSource;

		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportSection";

		internal ReportSection(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = "Report16";

			ElementType = LayoutElementType.ReportSection;
		}

		public ReportDataSource DataSource
		{
			get { return _dataSource; }
			internal set
			{
				this.SetProperty(ref _dataSource, value);
			}
		}

		/// <summary>
		/// Looks for exactly two top-level elements that report being group elements for the field.
		/// They may come header-then-footer or footer-then-header. Any other count or pairing
		/// returns default, with both parts null.
		/// </summary>
		public (ReportGroupHeader header, ReportGroupFooter footer) FindGroupSections(string fieldName)
		{
			ReportGroupHeader header = null;
			ReportGroupFooter footer = null;

			var groupElements = Elements.Where(e => e.IsGroupElement(fieldName))?.ToArray();
			if (groupElements != null && groupElements.Length == 2)
			{
				header = groupElements[0] as ReportGroupHeader;
				// Example: with [footer, header], the header cast at index 0 gives null, so footer
				// comes from index 0 and header from index 1.
				footer = groupElements[0] as ReportGroupFooter;
				if (header != null)
					footer = groupElements[1] as ReportGroupFooter;
				else if (footer != null)
					header = groupElements[1] as ReportGroupHeader;
				if (header != null && footer != null)
					return (header, footer);
			}
			return default;
		}

		/// <summary>
		/// Returns a copy of the CIM expressions, or an empty list when the CIM has none.
		/// </summary>
		public List<CIMExpressionInfo> GetCIMExpressionInfos()
		{
			if ((CIMElement as CIMReportSection)?.Expressions != null)
				return (CIMElement as CIMReportSection).Expressions.ToList();
			return new List<CIMExpressionInfo>();
		}

		internal override string Category => ReportRes.CategoryReport;

		/// <summary>
		/// Children are set up first by base.Init. The data source is then resolved: from the map
		/// member URI, else from a data connection, else null.
		/// </summary>
		internal override void Init(CIMElement cimElement)
		{
			base.Init(cimElement);
			ReportDataSource dataSource = null;
			var cimDataSource = (cimElement as CIMReportSection)?.DataSource;
			if (cimDataSource != null)
			{
				string mapMemberUri = cimDataSource.MapMemberURI;
				if (!string.IsNullOrEmpty(mapMemberUri))
				{
					// A different URI, or no current source, builds a new source. The same URI
					// keeps the existing instance and updates its query, selection flag and fields
					// in place.
					if (_dataSource?.MapMember?.URI != mapMemberUri)
					{
						MapMember mm = null;
						try
						{
							// Any exception from the lookup is swallowed, leaving the map member
							// null while the source is still created with the CIM's query and
							// fields.
							mm = LayoutsModule.MappingInternal.GetMapMember(mapMemberUri);
						}
						catch { }
						dataSource = new ReportDataSource(
										mapMember: mm,
										dataConnection: null,
										definitionQuery: cimDataSource.DefinitionQuery,
										useSelectionSet: cimDataSource.UseSelectionSet,
										fields: cimDataSource.Fields);
					}
					else
					{
						//Update _dataSource
						dataSource = _dataSource;
						dataSource.Update(cimDataSource.DefinitionQuery, cimDataSource.UseSelectionSet, cimDataSource.Fields);
					}
				}
				else if (cimDataSource?.DataConnection != null)
				{
					dataSource = new ReportDataSource(
									mapMember: null,
									dataConnection: cimDataSource.DataConnection,
									definitionQuery: cimDataSource.DefinitionQuery,
									useSelectionSet: cimDataSource.UseSelectionSet,
									fields: cimDataSource.Fields);
				}
			}
			// Also runs when the CIM has no data source, which clears DataSource to null.
			DataSource = dataSource;
		}

		/// <summary>
		/// Searches top-level children. Relate sections are searched through their own
		/// FindOverlayElement, stopping at the first hit. Other sections match on their stored
		/// overlay's name. A relate section's own OverlayElement is not compared here, and an empty
		/// name returns null.
		/// </summary>
		internal Element FindOverlayElement(string elementName)
		{
			Element overlayElement = null;
			if (!string.IsNullOrEmpty(elementName))
			{
				foreach (var item in Elements)
				{
					if (item is ReportRelateSection rr)
					{
						overlayElement = rr.FindOverlayElement(elementName);
						if (overlayElement == null)
							continue;
						break;
					}
					else if (item is ReportSectionElement rs && rs.OverlayElement?.Name == elementName)
					{
						return rs.OverlayElement;
					}
				}
			}
			return overlayElement;
		}

		/// <summary>
		/// Copies the fields from the CIM data source, or returns an empty list when there is none.
		/// </summary>
		internal List<CIMReportField> GetCIMReportFields()
		{
			if ((CIMElement as CIMReportSection)?.DataSource?.Fields != null)
				return (CIMElement as CIMReportSection).DataSource.Fields.ToList();
			return new List<CIMReportField>();
		}

		/// <summary>
		/// Syncs the Elements order from CIM, preserving existing ReportRelateSection elements.
		/// This is called during sync to ensure ReportRelateSections remain in place while
		/// regular elements may be reordered by the CIM.
		/// </summary>
		internal void SyncSectionOrderFromCIM()
		{
			var container = this as IElementContainer;
			var allElements = container?.GetElements()?.Cast<Element>()?.ToList();
			var cimSection = CIMElement as CIMReportSection;
			if (container == null || cimSection == null)
				return;

			// Cache existing elements by CIM for reuse (preserves ReportRelateSections)
			var elementMap = new Dictionary<CIMElement, Element>();
			// Children are keyed by their CIM object, so ones the CIM still refers to are reused.
			// Relate sections are first synced recursively in place.
			foreach (var item in allElements)
			{
				if (item?.CIMElement != null)
				{
					// If this is a ReportRelateSection, update it in place
					if (item is ReportRelateSection rr)
						rr.SyncSectionOrderFromCIM();
					elementMap[item.CIMElement] = item;
				}
			}

			// Clear and rebuild in CIM order
			allElements.Clear();
			if (cimSection.Elements != null)
			{
				foreach (var cimElement in cimSection.Elements)
				{
					Element elem = null;
					// Try to reuse existing element
					if (!elementMap.TryGetValue(cimElement, out elem) || elem == null)
					{
						// Create new element
						elem = ElementFactoryInternal.Create(cimElement, container, _report.Layout);
					}
					if (elem != null)
						allElements.Add(elem);
				}
			}

			// Insert elements back into the container in new order
			if (container != null)
			{
				// Clearing and reinserting makes the container order match cimSection.Elements
				// exactly. Children absent from the CIM are not reinserted.
				container.ClearElements();
				foreach (var elem in allElements)
					container.InsertElement(elem, -1);
			}
		}

		/// <summary>
		/// Any failure in lookup or construction is swallowed and leaves DataSource null. The CIM's
		/// data source is replaced either way, so the next Init reads the new one.
		/// </summary>
		internal void OnReportDataSourceChanged(CIMReportDataSource cimDataSource)
		{
			ReportDataSource dataSource = null;
			try
			{
				dataSource = new ReportDataSource(
									mapMember: LayoutsModule.MappingInternal.GetMapMember(cimDataSource.MapMemberURI),
									dataConnection: cimDataSource.DataConnection,
									definitionQuery: cimDataSource.DefinitionQuery,
									useSelectionSet: cimDataSource.UseSelectionSet,
									fields: cimDataSource.Fields);
			}
			catch { }
			DataSource = dataSource;

			if (CIMElement is CIMReportSection cimSection)
				cimSection.DataSource = cimDataSource;
		}

		internal void OnReportExpressionsChanged(string[] expressionsXml)
		{
			// A null array leaves the expressions untouched; an empty array clears them.
			if (expressionsXml == null)
				return;

			var cimExpressions = new List<CIMExpressionInfo>();
			for (int c = 0; c < expressionsXml.Length; c++)
			{
				// Each string is parsed in turn. If the CIM is not a report section, the parsed
				// list is thrown away.
				var cimExpression = XmlUtil.DeserializeXMLEx<CIMExpressionInfo>(expressionsXml[c], false);
				cimExpressions.Add(cimExpression);
			}

			if (CIMElement is not CIMReportSection cimSection)
				return;

			// The whole expression array is replaced, not merged.
			cimSection.Expressions = cimExpressions.ToArray();
		}

		#region static

		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportSection;
			}
		}

		internal static string CaptionFormat
		{
			get
			{
				// Puts the localized section caption into the localized name format.
				return string.Format(ReportRes.FormatNameFmt, ReportSection.CaptionElement);
			}
		}

		internal static string CaptionForSubElement
		{
			get { return ReportSection.CaptionElement; }
		}

		internal static string ConditionElement
		{
			get { return "esri_reports_reportSectionCondition"; }
		}

		internal static string ConditionSubElement
		{
			get { return "esri_reports_subElementReportSectionCondition"; }
		}

		#endregion static

		#region Context Menus

		/// <summary>
		/// Report templates get their own context menu id; other reports use the regular one.
		/// </summary>
		internal string ContextMenuId
		{
			get
			{
				if (_report.IsTemplate)
					return "esri_reportTemplates_reportSectionContextMenu";
				return "esri_reports_reportSectionContextMenu";
			}
		}
		#endregion Context Menus
	}

	/// <summary>
	/// Report header section; it adds only its icon, element type, category and static caption,
	/// condition and menu ids to the base.
	/// </summary>
	public class ReportHeader : ReportSectionElement
	{
		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportHeader";

		internal ReportHeader(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = "ReportHeader16";

			ElementType = LayoutElementType.ReportHeader;
		}

		internal override string Category => ReportRes.CategoryReportHeader;

		#region static

		internal static string CaptionElement
		{
			get { return ReportRes.ReportHeader; }
		}

		internal static string CaptionFormat
		{
			get
			{
				return string.Format(ReportRes.FormatNameFmt, ReportHeader.CaptionElement);
			}
		}

		internal static string CaptionForSubElement
		{
			get { return ReportHeader.CaptionElement; }
		}

		internal static string ConditionElement
		{
			get { return "esri_reports_reportHeaderCondition"; }
		}

		internal static string ConditionSubElement
		{
			get { return "esri_reports_subElementReportHeaderCondition"; }
		}

		internal static string ContextMenuId
		{
			get { return "esri_reports_reportHeaderContextMenu"; }
		}
		#endregion static
	}

	/// <summary>
	/// Report footer section with the same shape as ReportHeader but footer icon, type and ids.
	/// </summary>
	public class ReportFooter : ReportSectionElement
	{
		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportFooter";

		internal ReportFooter(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = "ReportFooter16";

			ElementType = LayoutElementType.ReportFooter;
		}

		internal override string Category => ReportRes.CategoryReportFooter;

		#region static

		internal static string CaptionElement
		{
			get { return ReportRes.ReportFooter; }
		}

		internal static string CaptionFormat
		{
			get
			{
				return string.Format(ReportRes.FormatNameFmt, ReportFooter.CaptionElement);
			}
		}

		internal static string CaptionForSubElement
		{
			get { return ReportFooter.CaptionElement; }
		}

		internal static string ConditionElement
		{
			get { return "esri_reports_reportFooterCondition"; }
		}

		internal static string ConditionSubElement
		{
			get { return "esri_reports_subElementReportFooterCondition"; }
		}

		internal static string ContextMenuId
		{
			get { return "esri_reports_reportFooterContextMenu"; }
		}
		#endregion static
	}

	/// <summary>
	/// Page header section, again adding only icon, element type, category and static ids to the
	/// base.
	/// </summary>
	public class ReportPageHeader : ReportSectionElement
	{
		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportPageHeader";

		internal ReportPageHeader(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = "PageHeader16";

			ElementType = LayoutElementType.ReportPageHeader;
		}

		internal override string Category => ReportRes.CategoryPageHeader;

		#region static

		internal static string CaptionElement
		{
			get { return ReportRes.ReportPageHeader; }
		}

		internal static string CaptionFormat
		{
			get
			{
				return string.Format(ReportRes.FormatNameFmt, ReportPageHeader.CaptionElement);
			}
		}

		internal static string CaptionForSubElement
		{
			get { return ReportPageHeader.CaptionElement; }
		}

		internal static string ConditionElement
		{
			get { return "esri_reports_reportPageHeaderCondition"; }
		}

		internal static string ConditionSubElement
		{
			get { return "esri_reports_subElementReportPageHeaderCondition"; }
		}

		internal static string ContextMenuId
		{
			get { return "esri_reports_reportPageHeaderContextMenu"; }
		}
		#endregion static
	}
}
