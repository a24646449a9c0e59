/*
 * Wraps a related-report section, which has its own data source, relate name, expressions and
 * nested child sections. Init and OnReportRelatedDataSourceChanged turn the CIM data source into a
 * ReportDataSource, leaving it null when the map member cannot be resolved.
 * SyncSectionOrderFromCIM rebuilds the child list to follow the CIM element order, recursing into
 * nested relate sections. FindOverlayElement searches the same nesting depth-first, and the CIM
 * getters return fresh lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Reports
{
	public class ReportRelateSection : ReportSectionElement
	{
		private string _relateName = string.Empty;
		/// <summary>
		/// Null until Init or a data source change succeeds; stays null when the map member lookup
		/// throws.
		/// </summary>
		private ReportDataSource _dataSource;

		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportRelateSection";

		internal ReportRelateSection(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = @"RelatedReport16";
			ElementType = LayoutElementType.ReportRelateSection;
		}
		public ReportDataSource DataSource
		{
			get
			{
				return _dataSource;
			}
			internal set
			{
				SetProperty(ref _dataSource, value, nameof(DataSource));
			}
		}
		public string RelateName
		{
			get
			{
				return _relateName;
			}
			internal set
			{
				SetProperty(ref _relateName, value, nameof(RelateName));
			}
		}

		/// <summary>
		/// Returns (null, null) unless exactly two child elements match the field and they are one
		/// header and one footer, in either order. For example, [footer, header] yields (header,
		/// footer), while [header, header] yields (null, null).
		/// </summary>
		public (ReportGroupHeader, ReportGroupFooter) FindGroupSections(string fieldName)
		{
			(ReportGroupHeader reportGroupHeader, ReportGroupFooter reportGroupFooter) groupSections = (null, null);
			Element[] groupElements = Elements.Where(e => e.IsGroupElement(fieldName)).ToArray();
			if (groupElements != null && groupElements.Length == 2)
			{
				ReportGroupHeader reportGroupHeader = groupElements[0] as ReportGroupHeader;
				ReportGroupFooter reportGroupFooter = groupElements[0] as ReportGroupFooter;
				if (reportGroupHeader != null)
					reportGroupFooter = groupElements[1] as ReportGroupFooter;
				else if (reportGroupFooter != null)
					reportGroupHeader = groupElements[1] as ReportGroupHeader;
				if (reportGroupHeader != null && reportGroupFooter != null)
				{
					groupSections = (reportGroupHeader, reportGroupFooter);
				}
			}
			return groupSections;
		}

		public override void SelectAllElements()
		{
			if (GetFlattenedElements().Count() == 0)
				return;
			List<string> selectedNames = new List<string>();
			//Select the elements for the relate section.
			foreach (IElement iElement in GetFlattenedElements())
			{
				// Nested section containers are skipped, so only content elements are added by
				// name.
				if (!(iElement is ReportSectionElement))
					selectedNames.Add(iElement.Name);
			}
			//Select the original selected layout elements.
			foreach (IElement iElement in _host?.GetSelectedElements() ?? Enumerable.Empty<IElement>())
			{
				selectedNames.Add(iElement.Name);
			}
			// Passes the combined names, section content first and then the host's prior
			// selection, in one call; with no host, nothing is selected.
			_host?.SelectElements(selectedNames.ToArray(), true, true);
		}
		/// <summary>
		/// Returns a new list over the CIM expressions, or an empty list when the CIM is not a
		/// related section or has none. The list can be changed without resizing the CIM array.
		/// </summary>
		public List<CIMExpressionInfo> GetCIMExpressionInfos()
		{
			if ((this.CIMElement as CIMRelatedReportSection)?.Expressions is not null)
			{
				return (this.CIMElement as CIMRelatedReportSection).Expressions.ToList<CIMExpressionInfo>();
			}
			return new List<CIMExpressionInfo>();
		}

		internal override string Category
		{
			get
			{
				return ReportRes.CategoryReport;
			}
		}
		internal override void Init(CIMElement cimElement)
		{
			base.Init(cimElement);
			ReportDataSource rds = null;
			// A null here, from a missing or differently typed CIM definition, leaves DataSource
			// null.
			CIMReportDataSource cimDataSource = (this.CIMElement as CIMRelatedReportSection)?.DataSource;
			if (cimDataSource is not null)
			{
				string mapMemberURI = cimDataSource.MapMemberURI;
				if (!string.IsNullOrEmpty(mapMemberURI))
				{
					//If _datasource has not changed we must do a refresh, otherwise just rebuild a new _dataSource from CIM.
					if (this._dataSource?.MapMember?.URI != mapMemberURI)
					{
						// A failed lookup or constructor is swallowed, so rds stays null and
						// DataSource is cleared.
						try
						{
							//map mamber might not be loaded and have been since deleted.
							rds = new ReportDataSource(LayoutsModule.MappingInternal.GetMapMember(mapMemberURI),
								cimDataSource.DataConnection, cimDataSource.DefinitionQuery,
								cimDataSource.UseSelectionSet, cimDataSource.Fields);
						}
						catch
						{
						}
					}
					else
					{
						// Reuses the existing instance and updates its query, selection flag and
						// fields in place.
						rds = this._dataSource;
						rds.Update(cimDataSource.DefinitionQuery, cimDataSource.UseSelectionSet, cimDataSource.Fields);
					}
				}
				else if (cimDataSource.DataConnection is not null)
				{
					rds = new ReportDataSource(null,
						cimDataSource.DataConnection, cimDataSource.DefinitionQuery,
						cimDataSource.UseSelectionSet, cimDataSource.Fields);
				}
			}
			DataSource = rds;
			//RelateName is not mandatory
			RelateName = (this.CIMElement as CIMRelatedReportSection)?.RelateName;
		}
		/// <summary>
		/// Searches depth-first: nested relate sections are searched through their own children
		/// before later siblings, and the first overlay whose name matches wins. A null or empty
		/// name returns null.
		/// </summary>
		internal Element FindOverlayElement(string elementName)
		{
			Element element = null;
			if (!string.IsNullOrEmpty(elementName))
			{
				foreach (Element childElement in this.Elements)
				{
					if (childElement is ReportRelateSection)
					{
						element = (childElement as ReportRelateSection).FindOverlayElement(elementName);
						if (element is not null)
						{
							break;
						}
					}
					else if ((childElement as ReportSectionElement)?.OverlayElement?.Name == elementName)
					{
						element = (childElement as ReportSectionElement).OverlayElement;
						break;
					}
				}
			}
			return element;
		}
		/// <summary>
		/// Like GetCIMExpressionInfos, returns a new list of the CIM data source fields, empty when
		/// the section, data source or field array is missing.
		/// </summary>
		internal List<CIMReportField> GetCIMReportFields()
		{
			if ((this.CIMElement as CIMRelatedReportSection)?.DataSource?.Fields is not null)
			{
				return (this.CIMElement as CIMRelatedReportSection).DataSource.Fields.ToList<CIMReportField>();
			}
			return new List<CIMReportField>();
		}

		internal void SyncSectionOrderFromCIM()
		{
			IElementContainer iec = this;
			// The copy keeps the child wrappers available after the container is cleared below.
			var relateSecesssesssses = ((IElementContainer)this).GetElements().Cast<Element>().ToList<Element>();//Make a copy
			CIMRelatedReportSection relateSection = (this.CIMElement as CIMRelatedReportSection);
			if ((iec is not null) && (relateSection is not null))
			{
				Dictionary<CIMElement, Element> currentElements = new();
				foreach (Element e in relateSecesssesssses)
				{
					if (e?.CIMElement is not null)
					{
						if (e is ReportRelateSection)
							(e as ReportRelateSection).SyncSectionOrderFromCIM();

						// Keyed by CIM element so existing wrappers are reused; if two children
						// share one CIM element, the later one wins.
						currentElements[e.CIMElement] = e;
					}
				}
				relateSecesssesssses.Clear();
				if (relateSection.Elements is not null)
				{
					foreach (CIMElement cimEl in relateSection.Elements)
					{
						Element ele = null;
						// CIM elements with no existing wrapper get a new one from the factory,
						// and children whose CIM element is no longer listed are dropped. For
						// example, children A, B, C with CIM order C, A, D become C, A and a new
						// D.
						if (!(currentElements.TryGetValue(cimEl, out ele)) || ele is null)
						{
							ele = ElementFactoryInternal.Create(cimEl, (IElementContainer)this, _report.Layout);
						}
						if (ele is not null)
						{
							relateSecesssesssses.Add(ele);
						}
					}
				}
				if (iec is not null)
				{
					iec.ClearElements();
					foreach (var l in relateSecesssesssses)
					{
						iec.InsertElement(l, -1);
					}
				}
			}
		}
		/// <summary>
		/// Sets DataSource, the CIM section's data source and RelateName together. A null
		/// cimDataSource or a failed map member lookup is caught, leaving DataSource null while the
		/// CIM still receives the argument.
		/// </summary>
		internal void OnReportRelatedDataSourceChanged(CIMReportDataSource cimDataSource, string relateName)
		{
			ReportDataSource rds = null;
			try
			{
				//map mamber might not be loaded and have been since deleted.
				rds = new ReportDataSource(LayoutsModule.MappingInternal.GetMapMember(cimDataSource.MapMemberURI),
					cimDataSource.DataConnection, cimDataSource.DefinitionQuery,
					cimDataSource.UseSelectionSet, cimDataSource.Fields);

			}
			catch
			{
			}
			DataSource = rds;
			if (this.CIMElement is CIMReportSection reportSection)
				reportSection.DataSource = cimDataSource;
			RelateName = relateName;
		}
		internal void OnReportExpressionsChanged(string[] expressionsXml)
		{
			// A null array leaves the existing expressions unchanged, whereas an empty array
			// replaces them with none.
			if (expressionsXml is null)
				return;
			List<CIMExpressionInfo> list = new List<CIMExpressionInfo>();
			for (int i = 0; i < expressionsXml.Length; i++)
			{
				CIMExpressionInfo cimExpressionInfos = XmlUtil.DeserializeXMLEx<CIMExpressionInfo>(expressionsXml[i], false);
				list.Add(cimExpressionInfos);
			}
			// Deserialization runs before this check, so its results are discarded when the CIM is
			// not a related section.
			if ((this.CIMElement as CIMRelatedReportSection) is null)
				return;
			(this.CIMElement as CIMRelatedReportSection).Expressions = list.ToArray();
		}
		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportRelateSection;
			}
		}
		internal static string CaptionFormat
		{
			get
			{
				return string.Format(ReportRes.FormatNameFmt, CaptionElement);
			}
		}
		internal static string CaptionForSubElement
		{
			get
			{
				return CaptionElement;
			}
		}
		internal static string ConditionElement
		{
			get
			{
				return @"esri_reports_reportRelateSectionCondition";
			}
		}
		internal static string ConditionSubElement
		{
			get
			{
				return @"esri_reports_subElementReportRelateSectionCondition";
			}
		}
		internal static string ContextMenuId
		{
			get
			{
				return @"esri_reports_reportRelateSectionContextMenu";
			}
		}
	}
}
