/*
 * Creates report elements inside report sections through a single shared instance. The static
 * Create overloads turn a CIM element into the matching section wrapper, and CalcNewElementPoint
 * picks a default insert point. Each public creation method ensures the CIM thread, runs
 * ValidateElementCreation, applies its own section-type rules, builds a polygon from the envelope
 * and passes it to the layout element factory. A null or wrongly typed result becomes an
 * InvalidOperationException. Text elements go through CreateTextElement, which temporarily swaps
 * the layout module's global insert defaults.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal;
using Geometry = ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Reports
{
	public sealed class ReportElementFactory : IReportElementFactory
	{
		#region Statics

		/// <summary>
		/// Created eagerly. The private constructor stops any other instance from being made, so
		/// callers reach it only through Instance.
		/// </summary>
		private static readonly ReportElementFactory _instance = new ReportElementFactory();

		private ReportElementFactory() { }

		public static IReportElementFactory Instance => _instance;

		#endregion Statics

		#region IReportElementFactory implementation.

		/// <summary>
		/// Having a null container does not mean the parent of the element will be the report, rather the element will not be attached to any hosting volatile report.
		/// </summary>
		internal static Layouts.Element Create(CIMElement cimElement, IElementContainer container, Layouts.Layout layout)
		{
			// The report is found from the layout; a null layout or a layout with no report yields
			// a null report, so Create returns null.
			return Create(cimElement, container, layout?.FindReport());
		}

		/// <summary>
		/// Matches on the exact runtime type, so a subclass of a listed CIM type is not recognized.
		/// Unrecognized types, a null element or a null report all return null.
		/// </summary>
		internal static Layouts.Element Create(CIMElement cimElement, IElementContainer container, Report report)
		{
			Layouts.Element element = null;
			if (cimElement != null && report != null)
			{
				Type cimType = cimElement.GetType();
				if (cimType == typeof(CIMReportSection))
					element = new ReportSection(container, report);
				else if (cimType == typeof(CIMReportPageHeader))
					element = new ReportPageHeader(container, report);
				else if (cimType == typeof(CIMReportHeader))
					element = new ReportHeader(container, report);
				else if (cimType == typeof(CIMReportFooter))
					element = new ReportFooter(container, report);
				else if (cimType == typeof(CIMReportPageFooter))
					element = new ReportPageFooter(container, report);
				else if (cimType == typeof(CIMGroupHeader))
					element = new ReportGroupHeader(container, report);
				else if (cimType == typeof(CIMGroupFooter))
					element = new ReportGroupFooter(container, report);
				else if (cimType == typeof(CIMReportDetails))
					element = new ReportDetails(container, report);

				else if (cimType == typeof(CIMRelatedReportSection))
					element = new ReportRelateSection(container, report);
				else if (cimType == typeof(CIMReportLayoutPageSection))
					element = new ReportLayoutPageSection(container, report);
			}
			return element;
		}

		internal static ArcGIS.Core.Internal.CIM.Point CalcNewElementPoint(Layouts.Layout layout)
		{
			// Runs before any service query, so a call from the wrong thread fails before
			// placement is requested.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

			Report report = layout.FindReport();
			if (report != null && report.ActiveSection != null)
			{
				try
				{
					// Placement of the active section. With left 1, width 6, bottom 2 and height
					// 3, the point is X = 1 + 3 = 4 and Y = 2 + 1.5 = 3.5.
					ServiceContracts.Placement p = Layouts.LayoutsModule.ElementService.QueryElementPlacement(
						Project.Current.GetID(), report.URI, report.ActiveSection.Name, ServiceContracts.ElementPlacementOptions.Simple, 0, false);

					// Calculate point in middle of current report display.
					return new PointN()
					{
						X = p.left + (p.width / 2.0),
						Y = p.bottom + (p.height / 2.0)
					};
				}
				catch { }
			}

			// Reached when there is no report or active section, or when the placement query threw
			// and the empty catch swallowed the error.
			return Layouts.ElementFactoryInternal.CalcNewElementPointImpl(layout);
		}

		/// <inheritdoc />
		public Layouts.GraphicElement CreateRectangleParagraphGraphicElement(IElementContainer elementContainer, Geometry.Envelope envelope, string text = null) =>
			CreateRectangleParagraphGraphicElement(elementContainer, envelope, text, textSymbol: null);

		/// <inheritdoc />
		public Layouts.GraphicElement CreateRectangleParagraphGraphicElement(IElementContainer elementContainer, Geometry.Envelope envelope, string text = null, CIMTextSymbol textSymbol = null)
		{
			// Validation supplies both the target section and the layout that hosts it; the text
			// path needs the layout as well.
			LayoutUtil.EnsureCIMThread();
			var tuple = ValidateElementCreation(elementContainer, envelope);

			var reportSection = tuple.Item1;
			var layout = tuple.Item2;

			// Create the element using inner type to avoid duplicate setting creation.
			return CreateTextElement(reportSection, layout, envelope, text, textSymbol);
		}

		/// <inheritdoc />
		public Layouts.GraphicElement CreateDynamicPictureGraphicElement(IElementContainer elementContainer, Geometry.Envelope envelope, string arcadeExpression)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);
			var reportSection = tuple.Item1;

			// Dynamic pictures bind to per-record values, so only the details section accepts
			// them.
			if (reportSection is not ReportDetails)
				throw new InvalidOperationException("Dynamic picture element only valid in details section.");

			// Create the geometry.

			var polygon = PolygonBuilderEx.CreatePolygon(envelope);
			// The arcade expression goes through EncodeXml before being placed inside the quoted
			// attribute of the dyn tag.
			var dynXml = $"<dyn type=\"report\" property=\"{ReportTextProperties.Value.ToText()}\" arcade=\"{arcadeExpression.EncodeXml()}\"/>";

			// Create the picture graphic.

			var pictureGraphic = Layouts.ElementFactoryInternal.CreateElement(reportSection, ServiceContracts.LayoutElementType.Picture, null, polygon.ToXml(), dynXml) as Layouts.GraphicElement;
			// The as-cast yields null both when creation returns nothing and when it returns a
			// different element type.
			if (pictureGraphic == null)
				throw new InvalidOperationException("Failed to create picture graphic.");

			return pictureGraphic;
		}

		/// <inheritdoc />
		public Layouts.GraphicElement CreateDynamicPictureGraphicElement(IElementContainer elementContainer, Geometry.Envelope envelope, CIMReportField reportField)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);
			var reportSection = tuple.Item1;

			// Checked after validation, so an invalid section or an out-of-bounds envelope is
			// reported first.
			if (reportField == null)
				throw new ArgumentNullException("reportField is null");

			if (reportSection is not ReportDetails)
				throw new InvalidOperationException("Dynamic picture element only valid in details section.");

			// Create the geometry.

			var polygon = PolygonBuilderEx.CreatePolygon(envelope);
			// Dynamic text bound to the field's value by field name, used as the picture source.
			var t = new ReportDynamicText(ReportTextProperties.Value, reportField.Name);

			// Create the picture graphic.

			var pictureGraphic = Layouts.ElementFactoryInternal.CreateElement(reportSection, ServiceContracts.LayoutElementType.Picture, null, polygon.ToXml(), t.DynamicText) as Layouts.GraphicElement;
			if (pictureGraphic == null)
				throw new InvalidOperationException("Failed to create picture graphic.");

			return pictureGraphic;
		}

		/// <inheritdoc />
		public Layouts.AttachmentFrame CreateAttachmentFrame(IElementContainer elementContainer, Geometry.Envelope envelope)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);
			var reportSection = tuple.Item1;
			// Same restriction as dynamic pictures: attachments exist per record, so only details
			// is allowed.
			if (reportSection is not ReportDetails)
				throw new InvalidOperationException("Attachment element only valid in details section.");

			// Create the geometry.

			var polygon = PolygonBuilderEx.CreatePolygon(envelope);

			// Create the attachment frame.

			var attachmentFrame = Layouts.ElementFactoryInternal.CreateElement(reportSection, ServiceContracts.LayoutElementType.Attachment, null, polygon.ToXml()) as Layouts.AttachmentFrame;
			if (attachmentFrame == null)
				throw new InvalidOperationException("Failed to create attachment frame.");

			return attachmentFrame;
		}

		/// <inheritdoc />
		public Layouts.ChartFrame CreateChartFrame(IElementContainer elementContainer, Geometry.Envelope envelope, MapMember mapMember, string chartName)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);

			var reportSection = tuple.Item1;
			// Details and the page header and footer are rejected; any other section that passes
			// validation can hold a chart.
			if (reportSection is ReportDetails || reportSection is ReportPageHeader || reportSection is ReportPageFooter)
				throw new InvalidOperationException("Cannot add chart to this section type.");

			// Create the geometry.

			var polygon = PolygonBuilderEx.CreatePolygon(envelope);
			// The map member URI is null when no map member is given.
			var chartFrameInfo = new Layouts.ChartFrameInfo(
				null, mapMember?.URI, chartName);

			// Create the chart frame.

			var chartFrame = Layouts.ElementFactoryInternal.CreateElement(reportSection, ServiceContracts.LayoutElementType.Chart, null, polygon.ToXml(), chartFrameInfo) as Layouts.ChartFrame;
			if (chartFrame == null)
				throw new InvalidOperationException("Failed to create chart frame.");

			return chartFrame;
		}

		/// <inheritdoc />
		public Layouts.MapFrame CreateMapFrame(IElementContainer elementContainer, Geometry.Envelope envelope, Map map, string mapFrameName)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);

			var reportSection = tuple.Item1;
			// Unlike charts, map frames are also allowed in the details section; only the page
			// header and footer are rejected.
			if (reportSection is ReportPageHeader || reportSection is ReportPageFooter)
				throw new InvalidOperationException("Cannot add map frame to this section type.");

			// Create the geometry.

			var polygon = PolygonBuilderEx.CreatePolygon(envelope);

			// Create the map frame.

			var mapFrame = Layouts.ElementFactoryInternal.CreateElement(reportSection, ServiceContracts.LayoutElementType.RectangleMapFrame, mapFrameName, polygon.ToXml(), map) as Layouts.MapFrame;
			if (mapFrame == null)
				throw new InvalidOperationException("Failed to create map frame.");

			return mapFrame;
		}

		/// <inheritdoc />
		public Layouts.GraphicElement CreateFieldStatisticTextElement(IElementContainer elementContainer, Geometry.Envelope envelope, ReportFieldStatistic reportFieldStatistic, CIMTextSymbol textSymbol = null)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);
			var reportSection = tuple.Item1;
			var layout = tuple.Item2;

			// Statistic text follows the chart rule: not allowed in details or the page header and
			// footer.
			if (reportSection is ReportDetails || reportSection is ReportPageHeader || reportSection is ReportPageFooter)
				throw new InvalidOperationException("Cannot add element to this section type.");

			// Set the element field properties for textual statistic content.

			var cimNumericFormat = new CIMNumericFormat()
			{
				RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals,
				RoundingValue = 6,
				ShowPlusSign = false,
				UseSeparator = false,
				ZeroPad = false,
			};

			// Field properties are registered on the section before the element exists. The format
			// rounds to 6 decimals with no separator, plus sign or zero padding. The same Element
			// value is used by CreateFieldValueTextElement.
			ReportUtilities.SetNewElementFieldProperties(new CIMReportElementFieldProperties
			{
				Element = "37A3D19A-276F-4F66-B3EF-68939818EB3D",
				Field = reportFieldStatistic.Field,
				Format = cimNumericFormat,
				Statistic = reportFieldStatistic.Statistic
			}, reportSection);

			// Create the element using inner type to avoid duplicate setting creation.

			var t = new ReportDynamicText(reportFieldStatistic.Statistic.ToReportTextProperties(), reportFieldStatistic.Field);
			// The dynamic text names both the statistic, converted to text properties, and the
			// field.
			return CreateTextElement(reportSection, layout, envelope, t.DynamicText, textSymbol);
		}

		/// <inheritdoc />
		public Layouts.GraphicElement CreateFieldValueTextElement(IElementContainer elementContainer, Geometry.Envelope envelope, CIMReportField reportField, CIMTextSymbol textSymbol = null)
		{
			LayoutUtil.EnsureCIMThread();

			var tuple = ValidateElementCreation(elementContainer, envelope);

			var reportSection = tuple.Item1;
			var layout = tuple.Item2;

			// Set the element field properties for textual statistic content.

			var cimNumericFormat = new CIMNumericFormat()
			{
				RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals,
				RoundingValue = 6,
				ShowPlusSign = false,
				UseSeparator = false,
				ZeroPad = false,
			};

			// Same registration as the statistic path, but with NoStatistics so the element shows
			// the raw field value.
			ReportUtilities.SetNewElementFieldProperties(new CIMReportElementFieldProperties
			{
				Element = "37A3D19A-276F-4F66-B3EF-68939818EB3D",
				Field = reportField.Name,
				Format = cimNumericFormat,
				Statistic = ArcGIS.Core.CIM.FieldStatisticsFlag.NoStatistics
			}, reportSection);

			// Create the element using inner type to avoid duplicate setting creation.

			var t = new ReportDynamicText(ReportTextProperties.Value, reportField.Name);
			return CreateTextElement(reportSection, layout, envelope, t.DynamicText, textSymbol);
		}

		/// <summary>
		/// The layout module reads its insert defaults for new text, so any non-null text and
		/// symbol are written there for the duration of the CreateElement call.
		/// </summary>
		internal Layouts.GraphicElement CreateTextElement(ReportSectionElement reportSection, IElementContainer layout, Geometry.Envelope envelope,
			string text = null, CIMTextSymbol textSymbol = null)
		{
			// Need to save the defaults for restore after creation. This hack is temporary to avoid creating a duplicate element creation path.

			string defaultText = Layouts.LayoutsModule.InsertDefaults.DefaultText;
			// Captured before any change so the defaults can be put back afterwards.
			string defaultTextSymbolXml = Layouts.LayoutsModule.InsertDefaults.DefaultTextSymbolXml;

			// Must set global static values prior to call into layout module.

			if (text != null)
				Layouts.LayoutsModule.InsertDefaults.DefaultText = text;
			// The symbol is wrapped and serialized, because the defaults hold symbol XML rather
			// than a symbol object.
			if (textSymbol != null)
				Layouts.LayoutsModule.InsertDefaults.DefaultTextSymbolXml = SymbolUtil.WrapSymbol(textSymbol).SerializeCartoXObject();

			// Create the geometry.

			var polygon = PolygonBuilderEx.CreatePolygon(envelope);

			// Create the element.

			var textElement = Layouts.ElementFactoryInternal.CreateElement(reportSection, ServiceContracts.LayoutElementType.RectangleParagraph, null, polygon.ToXml()) as Layouts.GraphicElement;

			// Restore defaults.

			if (text != null)
				Layouts.LayoutsModule.InsertDefaults.DefaultText = defaultText;
			// Only the defaults that were overridden are restored, mirroring the checks above.
			if (textSymbol != null)
				Layouts.LayoutsModule.InsertDefaults.DefaultTextSymbolXml = defaultTextSymbolXml;

			// Checked after restoring, so the defaults are back in place before the exception is
			// thrown.
			if (textElement == null)
				throw new InvalidOperationException("Failed to create text element.");

			return textElement;
		}

		internal (ReportSectionElement reportSection, Layouts.Layout layout) ValidateElementCreation(IElementContainer elementContainer, Geometry.Envelope envelope)
		{
			// Rejects anything that is not a section element, and also the top-level
			// ReportSection, so elements land only in its child sections.
			if (elementContainer is not ReportSectionElement reportSection || reportSection is ReportSection)
				throw new InvalidOperationException("Invalid report section.");

			// The section must be hosted by a layout; the text path passes that layout on.
			if (reportSection._host is not Layouts.Layout layout)
				throw new InvalidOperationException("Invalid report.");

			// Ensure target envelope is within target section.
			Geometry.Envelope reportSectionEnvelope = reportSection.QueryElementBounds().ToCoreGeometry<Geometry.Envelope>();
			// Edges are inclusive. If a section spans X 0 to 8.5, an envelope with XMax 8.5 passes
			// and one with XMax 8.6 throws.
			if (envelope.XMin < reportSectionEnvelope.XMin || envelope.XMax > reportSectionEnvelope.XMax ||
				envelope.YMin < reportSectionEnvelope.YMin || envelope.YMax > reportSectionEnvelope.YMax)
			{
				throw new InvalidOperationException("Element extents outside section.");
			}

			return (reportSection, layout);
		}
		#endregion IReportElementFactory implementation.
	}
}
