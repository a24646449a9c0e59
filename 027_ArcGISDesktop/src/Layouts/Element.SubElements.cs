/*
 * Builds the list of SubElement entries that the selection tree shows for the current layout
 * selection, and picks that list by the full type-name string of the selection. Before the switch
 * it gathers the set of selected type names and the selected sub-styles once, then passes the
 * sub-styles to each list's top entry. Many lists live in static fields. Some are built on first
 * use and reused, some are rebuilt on every call, and the table, glossary and profile part lists
 * are rebuilt only when the selected parts or the part token change. Part-level lists append the
 * token from ElementPart.GetToken to their keys, and a selection that yields no list is passed to
 * LayoutsModule.ReportHook.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Aviation = ArcGIS.Desktop.Internal.Layouts.Aviation;
using DockPanes = ArcGIS.Desktop.Internal.Layouts.DockPanes;
using Panels = ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Layouts
{
  #region Layouts

  public abstract partial class Element : PropertyChangedBase, IEquatable<Element>, IComparable, IElement, IElementInternal, IDisposable
  {
    #region Selected tree sub-element handling

    //This method determines what SubElements should be added to the tree view in the Selection UI section
    internal static ObservableCollection<SubElement> GetSelectedSubElements(IElementContainer container, Element[] selectedElements)
    {
      // A null container yields null, not an empty list. Callers must handle both null and a
      // populated collection.
      if (container == null)
        return null;

      // When the container is not a Layout, layout stays null and every read of its selected
      // element parts yields null. The table frame, legend, map frame, glossary table and profile
      // frame cases then take their element-level path instead of a part-level one.
      Layout layout = container as Layout;
      // The switch sets this only in branches that choose a list. Any branch that breaks without
      // setting it, and any type string with no case, leaves it null, so the request goes to the
      // report hook after the switch.
      ObservableCollection<SubElement> subElements = null;

      // The result is discarded, so this call is made only for what it does inside the call.
      SelectionHasFrame(selectedElements);

      //The element types of the selection are stored in a hash
      var selectedTypes = GetSelectedTypes(selectedElements);
      // The sub-styles are computed once per call and handed to the top entry of whichever list is
      // built below.
      var selectedSubStyles = GetSelectedSubStyles(selectedElements, selectedTypes);

      // The switch matches full type-name strings, so renaming or moving an element class silently
      // sends it to the hook at the end.
      string selectedType = GetSelectedTypeString(false, selectedElements);
      // C# compares string case labels with ordinal, case-sensitive equality, so the namespace and
      // casing of each label must match the string exactly. A null type string matches no case and
      // also goes to the hook.
      switch (selectedType)
      {
        #region Selected Type is Point Element

        // Point, line, polygon, text, paragraph, picture and the other cached cases follow one
        // pattern. They build a static list once behind a null check and return that same instance
        // for every later selection of the type.
        case ("ArcGIS.Desktop.Layouts.PointElement"):
          // This list is built on the first point selection and reused after that. Its top entry
          // keeps the sub-styles from that first build, not from later selections.
          if (_pointSubElements == null)
          {
            // This method is static, so the field it fills is static too. One collection serves
            // every layout and every point element, and nothing in this method clears it once it
            // is set.
            _pointSubElements = new ObservableCollection<SubElement>();
            // This is the only point entry. Its empty key addresses the whole element, it pairs
            // the point condition string with the point symbol type, and it opens the element
            // options plug-in with the general panel.
            _pointSubElements.Add(new SubElement(Resources.SEPointSym, "", "", "esri_layouts_pointCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          }
          // The caller receives the cached instance itself, not a copy. Any change a caller makes
          // to this collection therefore shows up in later point selections.
          subElements = _pointSubElements;
          break;

        #endregion Selected Type is Point Element

        #region Selected Type is Line Element

        // The line case repeats the point pattern with the line display name, the line condition
        // string and the line symbol type. The panel is the same general panel.
        case ("ArcGIS.Desktop.Layouts.LineElement"):
          if (_lineSubElements == null)
          {
            _lineSubElements = new ObservableCollection<SubElement>();
            // Like the point entry, this carries the sub-styles from the first line selection
            // only, because later calls skip this block.
            _lineSubElements.Add(new SubElement(Resources.SELineSym, "", "", "esri_layouts_lineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          }
          subElements = _lineSubElements;
          break;

        #endregion Selected Type is Line Element

        #region Selected Type is Line Arrow Element

        // A line arrow gets three entries: the whole element, its line part and its arrowhead
        // part. Each one is tied to a condition string.
        case ("ArcGIS.Desktop.Layouts.LineArrowElement"):
          if (_lineArrowSubElements == null)
          {
            // The display name is read only when the list is first built. Later line-arrow
            // selections reuse that name.
            string sename = GetHumanReadableTypeString(GetSelectedElementType(selectedElements));

            _lineArrowSubElements = new ObservableCollection<SubElement>();
            // The top entry uses the line arrow panel rather than the general panel that plain
            // lines use. Its display text comes from the element type string read above, not from
            // a resource.
            _lineArrowSubElements.Add(new SubElement(sename, "", "", "esri_layouts_lineArrowCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.LineArrowPanelVM), selectedSubStyles));
            // The non-empty third argument selects the line part of the arrow. The arrowhead below
            // uses "point" in the same way.
            _lineArrowSubElements.Add(new SubElement(Resources.SELineSym, "", "line", "esri_layouts_lineArrowCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // The arrowhead entry has its own condition string and the point symbol type, while
            // the line entry shares the top entry's condition. Both part entries use the style
            // plug-in and carry no panel type and no sub-styles.
            _lineArrowSubElements.Add(new SubElement(Resources.SEArrowheadSym, "", "point", "esri_layouts_arrowheadCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          // All three entries come back as one collection in the order they were added: element,
          // line, arrowhead.
          subElements = _lineArrowSubElements;
          break;

        #endregion Selected Type is Line Arrow Element

        #region Selected Type is Polygon Element

        // Polygons follow the single-entry pattern with the polygon symbol type and the polygon
        // condition string.
        case ("ArcGIS.Desktop.Layouts.PolygonElement"):
          if (_polygonSubElements == null)
          {
            _polygonSubElements = new ObservableCollection<SubElement>();
            _polygonSubElements.Add(new SubElement(Resources.SEPolygonSym, "", "", "esri_layouts_polygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          }
          subElements = _polygonSubElements;
          break;

        #endregion Selected Type is Polygon Element

        #region Selected Type is Text Element

        // Text elements get one entry with style type Unknown, the text panel and true as the
        // sixth argument. The point, line and polygon entries pass false there.
        case ("ArcGIS.Desktop.Layouts.TextElement"):
          if (_textSubElements == null)
          {
            _textSubElements = new ObservableCollection<SubElement>();
            _textSubElements.Add(new SubElement(Resources.SEText, "", "", "esri_layouts_textCondition", Mapping.StyleItemType.Unknown, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.TextPanelVM), selectedSubStyles));
          }
          subElements = _textSubElements;
          break;

        #endregion Selected Type is Text Element

        #region Selected Type is Paragraph Element

        // Paragraphs share the text panel with text elements and also pass true as the sixth
        // argument. Unlike text elements, they add frame entries after the top entry.
        case ("ArcGIS.Desktop.Layouts.ParagraphElement"):
          if (_paragraphSubElements == null)
          {
            _paragraphSubElements = new ObservableCollection<SubElement>();
            _paragraphSubElements.Add(new SubElement(Resources.SEParagraph, "", "", "esri_layouts_paragraphCondition", Mapping.StyleItemType.Unknown, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.TextPanelVM), selectedSubStyles));
            // add the background, border and shadow using a special method because 
            // frame stylining of paragraphs is rare so we don't necessarily want to  add them in automatically.
            AddFrameSubElements(_paragraphSubElements,
                                "esri_layouts_paragraphBackgroundCondition",
                                "esri_layouts_paragraphBorderCondition",
                                "esri_layouts_paragraphShadowCondition", true);
          }
          subElements = _paragraphSubElements;
          break;

        #endregion Selected Type is Paragraph Element

        #region Selected Type is Picture Element

        // Pictures use the picture panel and pass false as the sixth argument. Their frame entries
        // come from the same helper as paragraphs, with picture condition strings.
        case ("ArcGIS.Desktop.Layouts.PictureElement"):
          if (_pictureSubElements == null)
          {
            _pictureSubElements = new ObservableCollection<SubElement>();
            _pictureSubElements.Add(new SubElement(Resources.SEPicture, "", "", "esri_layouts_pictureCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.PicturePanelVM), selectedSubStyles));
            // add the background, border and shadow using a special method because 
            // frame stylining of pictures is rare so we don't necessarily want to  add them in automatically.
            AddFrameSubElements(_pictureSubElements,
                                "esri_layouts_pictureBackgroundCondition",
                                "esri_layouts_pictureBorderCondition",
                                "esri_layouts_pictureShadowCondition", true);
          }
          subElements = _pictureSubElements;
          break;

        #endregion Selected Type is Picture Element

        #region Selected Type is Attachment Frame

        // An attachment frame lists the element, then the frame entries from the helper, then two
        // image entries. The image entries reuse the top entry's condition string rather than
        // having one of their own.
        case ("ArcGIS.Desktop.Layouts.AttachmentFrame"):
          if (_attachmentSubElements == null)
          {
            _attachmentSubElements = new ObservableCollection<SubElement>();
            _attachmentSubElements.Add(new SubElement(Resources.SEAttachmentFrame, "", "", "esri_layouts_attachmentCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.AttachmentPanelVM), selectedSubStyles));
            AddFrameSubElements(_attachmentSubElements, "esri_layouts_attachmentBackgroundCondition", "esri_layouts_attachmentBorderCondition", "esri_layouts_attachmentShadowCondition", true);
            // The image border uses the line symbol type and the image background uses the polygon
            // symbol type. Both go through the style plug-in with the keys imageborder and
            // imagebackground.
            _attachmentSubElements.Add(new SubElement(Resources.SEAttachmentImageBorder, "", "imageborder", "esri_layouts_attachmentCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _attachmentSubElements.Add(new SubElement(Resources.SEAttachmentImageBackground, "", "imagebackground", "esri_layouts_attachmentCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          subElements = _attachmentSubElements;
          break;

        #endregion Selected Type is Attachment Frame

        #region Selected Type is Table Frame

        // A table frame has two lists: an element-level list built once, and a field-level list
        // tied to the selected field parts and the current part token.
        case ("ArcGIS.Desktop.Layouts.TableFrame"):
          // With no layout, or no table field parts selected, the element-level table list is used
          // instead of the field list.
          var psFields = layout?.SelectedElementParts.OfType<CIMTableFrameField>();
          // Count() here enumerates the lazy OfType query over the layout's selected parts. A
          // selection that holds other part types but no fields also counts as zero and takes the
          // element-level list.
          if (psFields == null || psFields.Count() < 1)
          {
            if (_tableFrameSubElements == null)
            {
              _tableFrameSubElements = new ObservableCollection<SubElement>();
              // The top table entry uses the table frame style type and panel, passes true as the
              // sixth argument, and opens the element options plug-in.
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrame, "", "", "esri_layouts_tableFrameCondition", Mapping.StyleItemType.TableFrame, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.TableFramePanelVM), selectedSubStyles));
              // The frame entries sit between the top entry and the eleven cell, heading, data,
              // row and column entries that follow.
              AddFrameSubElements(_tableFrameSubElements, "esri_layouts_tableFrameBackgroundCondition", "esri_layouts_tableFrameBorderCondition", "esri_layouts_tableFrameShadowCondition", true);
              // Border and line entries use the line symbol type with the table frame line
              // condition. The background entries use the polygon symbol type with the polygon
              // condition.
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameCellBorders, "", "cellborder", "esri_layouts_tableFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameCellLines, "", "cellline", "esri_layouts_tableFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              // Heading text and data text entries open the text symbol plug-in instead of the
              // style plug-in, and they use the field condition string.
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameHeadingText, "", "headingtext", "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameHeadingBackground, "", "headingbackground", "esri_layouts_tableFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameHeadingBorder, "", "headingborder", "esri_layouts_tableFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameHeadingLine, "", "headingline", "esri_layouts_tableFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameText, "", "datatext", "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              // The two alternate row backgrounds are separate entries, alternate1rowbackground
              // and alternate2rowbackground, so the tree lists each row band on its own.
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameAlternate1RowBackground, "", "alternate1rowbackground", "esri_layouts_tableFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameAlternate2RowBackground, "", "alternate2rowbackground", "esri_layouts_tableFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameRowBorder, "", "rowborder", "esri_layouts_tableFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _tableFrameSubElements.Add(new SubElement(Resources.SETableFrameColumnBorder, "", "columnborder", "esri_layouts_tableFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));

            }
            // This break leaves the switch, so the field-level code below runs only when at least
            // one table field part is selected.
            subElements = _tableFrameSubElements;
            break;
          }
          // Field entries append this token to their keys, so "datatext" becomes "datatext"
          // followed by the token. This keeps each field's entry distinct.
          string psFieldToken = ElementPart.GetToken(null);

          // The field list is rebuilt only when the selected parts or the token change. Otherwise
          // the previous instance is returned, which keeps the tree stable while the selection
          // stays the same.
          if (!AreEquivalent(layout?.SelectedElementParts, _lastSelectedTableFields) || _lastTableFieldToken != psFieldToken)
          {
            // The parts are copied into an array so that later changes to the layout's selection
            // don't alter this snapshot used for comparison.
            _lastSelectedTableFields = layout?.SelectedElementParts?.ToArray();
            // A new collection is made rather than clearing the old one. A caller still holding
            // the previous field list keeps it unchanged.
            _tableFrameFieldSubElements = new ObservableCollection<SubElement>();
            // The token is saved together with the parts snapshot. Both must match on the next
            // call for the previous field list to be reused.
            _lastTableFieldToken = psFieldToken;
            // The field's top entry uses the sub-element options plug-in with the table field
            // panel. With a token of, say, _1, its key is style_1 and the entries below become
            // datatext_1, headingtext_1 and so on.
            _tableFrameFieldSubElements.Add(new SubElement(Resources.SETableFrameField, "", "style" + psFieldToken, "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TableFrameField, true, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.TableFrameFieldPanelVM), selectedSubStyles));
            // Data text comes before heading text here, which is the reverse of the element-level
            // table list.
            _tableFrameFieldSubElements.Add(new SubElement(Resources.SETableFrameText, "", "datatext" + psFieldToken, "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _tableFrameFieldSubElements.Add(new SubElement(Resources.SETableFrameHeadingText, "", "headingtext" + psFieldToken, "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            // Field background and field border have their own field polygon and field line
            // condition strings. The text entries instead share the field condition with the top
            // entry.
            _tableFrameFieldSubElements.Add(new SubElement(Resources.SETableFrameFieldBackground, "", "fieldbackground" + psFieldToken, "esri_layouts_tableFrameFieldPolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _tableFrameFieldSubElements.Add(new SubElement(Resources.SETableFrameFieldBorder, "", "fieldborder" + psFieldToken, "esri_layouts_tableFrameFieldLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // The vertical line entry exists only at field level. The element-level list has no
            // such key.
            _tableFrameFieldSubElements.Add(new SubElement(Resources.SETableFrameFieldVerticalLine, "", "fieldverticalline" + psFieldToken, "esri_layouts_tableFrameFieldLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }

          // The field list returned is either the one just built or the one kept from an earlier
          // call with the same parts and token.
          subElements = _tableFrameFieldSubElements;
          break;
        #endregion Selected Type is Table Frame Field

        #region Selected Type is Chart Frame

        // Chart frames get a top entry with the chart panel plus the three frame entries, built
        // once.
        case ("ArcGIS.Desktop.Layouts.ChartFrame"):
          if (_chartFrameSubElements == null)
          {
            _chartFrameSubElements = new ObservableCollection<SubElement>();
            _chartFrameSubElements.Add(new SubElement(Resources.SEChartFrame, "", "", "esri_layouts_chartCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ChartFramePanelVM), selectedSubStyles));
            AddFrameSubElements(_chartFrameSubElements, "esri_layouts_chartBackgroundCondition", "esri_layouts_chartBorderCondition", "esri_layouts_chartShadowCondition", true);
          }
          subElements = _chartFrameSubElements;
          break;

        #endregion Selected Type is Chart Frame

        #region Selected Type is North Arrow

        // The north arrow list places its point symbol entry before the frame entries, and that
        // entry has its own point condition string.
        case ("ArcGIS.Desktop.Layouts.NorthArrow"):
          if (_northArrowSubElements == null)
          {
            _northArrowSubElements = new ObservableCollection<SubElement>();
            // The top entry uses the NorthArrow style type and the north arrow panel. The point
            // entry under it uses the point symbol type with the key point.
            _northArrowSubElements.Add(new SubElement(Resources.SENorthArrow, "", "", "esri_layouts_northArrowCondition", Mapping.StyleItemType.NorthArrow, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.NorthArrowPanelVM), selectedSubStyles));
            _northArrowSubElements.Add(new SubElement(Resources.SEPointSym, "", "point", "esri_layouts_northArrowPointCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            AddFrameSubElements(_northArrowSubElements, "esri_layouts_northArrowBackgroundCondition", "esri_layouts_northArrowBorderCondition", "esri_layouts_northArrowShadowCondition", true);
          }
          subElements = _northArrowSubElements;
          break;

        #endregion Selected Type is North Arrow

        #region Selected Type is ScaleLine

        // Unlike most cases, scale lines and scale bars rebuild their list on every call and share
        // one field. Whichever kind was selected last owns that field.
        case ("ArcGIS.Desktop.Layouts.ScaleLine"):
          {
            // A fresh collection is assigned on every scale line call. The sub-styles in the top
            // entry therefore always come from the current selection, unlike in the cached lists.
            _scaleBarSubElements = new ObservableCollection<SubElement>();
            // The scale line reuses the scale bar display text, style type, condition and panel
            // for its top entry. Only the sym1 entry below differs from the scale bar list.
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBar, "", "", "esri_layouts_scaleBarCondition", Mapping.StyleItemType.ScaleBar, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ScaleBarPanelVM), selectedSubStyles));
            AddFrameSubElements(_scaleBarSubElements, "esri_layouts_scaleBarBackgroundCondition", "esri_layouts_scaleBarBorderCondition", "esri_layouts_scaleBarShadowCondition", true);
            // Number and unit text entries use the text symbol plug-in but the scale bar polygon
            // condition string, not a text-specific one.
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarNumbers, "", "numbertext", "esri_layouts_scaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarUnits, "", "unittext", "esri_layouts_scaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            // For a scale line, sym1 is a line symbol. In the scale bar case it is a polygon
            // symbol.
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym1, "", "sym1", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym2, "", "sym2", "esri_layouts_scaleBarPolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // Marks, submarks and midpoint marks are line entries that share the scale bar line
            // condition string.
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarMarks, "", "marks", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSubMarks, "", "submarks", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarMidpointMarks, "", "midpointmarks", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          subElements = _scaleBarSubElements;
          break;

        #endregion Selected Type is ScaleLine

        #region Selected Type is ScaleBar

        case ("ArcGIS.Desktop.Layouts.ScaleBar"):
          {
            // This list has the same keys and order as the scale line list and is stored in the
            // same field. Only the sym1 entry's symbol type and condition string change.
            _scaleBarSubElements = new ObservableCollection<SubElement>();
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBar, "", "", "esri_layouts_scaleBarCondition", StyleItemType.ScaleBar, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ScaleBarPanelVM), selectedSubStyles));
            AddFrameSubElements(_scaleBarSubElements, "esri_layouts_scaleBarBackgroundCondition", "esri_layouts_scaleBarBorderCondition", "esri_layouts_scaleBarShadowCondition", true);
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarNumbers, "", "numbertext", "esri_layouts_scaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarUnits, "", "unittext", "esri_layouts_scaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            // Here sym1 and sym2 are both polygon entries under the polygon condition string.
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym1, "", "sym1", "esri_layouts_scaleBarPolygonCondition", StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym2, "", "sym2", "esri_layouts_scaleBarPolygonCondition", StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarMarks, "", "marks", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSubMarks, "", "submarks", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _scaleBarSubElements.Add(new SubElement(Resources.SEScaleBarMidpointMarks, "", "midpointmarks", "esri_layouts_scaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          subElements = _scaleBarSubElements;
          break;

        #endregion Selected Type is ScaleBar

        #region Selected Type is DualScaleLine

        // Dual scale lines and dual scale bars share two fields, one for the whole-element list
        // and one for the part list. Both are rebuilt on every call.
        case ("ArcGIS.Desktop.Layouts.DualScaleLine"):
          {
            // An empty token means the whole dual scale bar is selected. A non-empty token means
            // one of its two parts is selected and gets its own single entry.
            string dstoken = ElementPart.GetToken(null);

            if (string.IsNullOrEmpty(dstoken))
            {
              // The list is built anew on each call with no null check, so the top entry always
              // carries the current sub-styles.
              _dualScaleBarSubElements = new ObservableCollection<SubElement>();
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEDualScaleBar, "", "", "esri_layouts_dualScaleBarCondition", Mapping.StyleItemType.ScaleBar, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ScaleBarPanelVM), selectedSubStyles));
              // The background and shadow conditions reuse the single scale bar condition names.
              // Only the border condition is specific to dual scale bars.
              AddFrameSubElements(_dualScaleBarSubElements, "esri_layouts_scaleBarBackgroundCondition", "esri_layouts_dualScaleBarBorderCondition", "esri_layouts_scaleBarShadowCondition", true);
              // The dual list has no midpoint marks entry, although the single scale bar and scale
              // line lists have one.
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarNumbers, "", "numbertext", "esri_layouts_dualScaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarUnits, "", "unittext", "esri_layouts_dualScaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym1, "", "sym1", "esri_layouts_dualScaleBarLineCondition", StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym2, "", "sym2", "esri_layouts_dualScaleBarPolygonCondition", StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarMarks, "", "marks", "esri_layouts_dualScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSubMarks, "", "submarks", "esri_layouts_dualScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              subElements = _dualScaleBarSubElements;
            }
            else
            {
              // The part list holds one entry whose key is style followed by the token. It opens
              // the sub-element options plug-in with the dual scale bar part panel.
              _dualScaleBarPartSubElements = new ObservableCollection<SubElement>();
              // The part entry has an empty condition and no sub-styles, unlike the element-level
              // entry.
              _dualScaleBarPartSubElements.Add(new SubElement(Resources.SEDualScaleBarPart, "", "style" + dstoken, "", Mapping.StyleItemType.ScaleBar, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.DualScaleBarPartPanelVM), null));
              subElements = _dualScaleBarPartSubElements;
            }
          }
          break;

        #endregion Selected Type is DualScaleLine

        #region Selected Type is DualScaleBar

        // This case is identical to the dual scale line case except that sym1 is a polygon entry
        // under the dual polygon condition.
        case ("ArcGIS.Desktop.Layouts.DualScaleBar"):
          {
            string dstoken = ElementPart.GetToken(null);

            if (string.IsNullOrEmpty(dstoken))
            {
              _dualScaleBarSubElements = new ObservableCollection<SubElement>();
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEDualScaleBar, "", "", "esri_layouts_dualScaleBarCondition", Mapping.StyleItemType.ScaleBar, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ScaleBarPanelVM), selectedSubStyles));
              AddFrameSubElements(_dualScaleBarSubElements, "esri_layouts_scaleBarBackgroundCondition", "esri_layouts_dualScaleBarBorderCondition", "esri_layouts_scaleBarShadowCondition", true);
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarNumbers, "", "numbertext", "esri_layouts_dualScaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarUnits, "", "unittext", "esri_layouts_dualScaleBarPolygonCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym1, "", "sym1", "esri_layouts_dualScaleBarPolygonCondition", StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSym2, "", "sym2", "esri_layouts_dualScaleBarPolygonCondition", StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarMarks, "", "marks", "esri_layouts_dualScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _dualScaleBarSubElements.Add(new SubElement(Resources.SEScaleBarSubMarks, "", "submarks", "esri_layouts_dualScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              subElements = _dualScaleBarSubElements;
            }
            else
            {
              _dualScaleBarPartSubElements = new ObservableCollection<SubElement>();
              _dualScaleBarPartSubElements.Add(new SubElement(Resources.SEDualScaleBarPart, "", "style" + dstoken, "", Mapping.StyleItemType.ScaleBar, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.DualScaleBarPartPanelVM), null));
              subElements = _dualScaleBarPartSubElements;
            }
          }
          break;

        #endregion Selected Type is DualScaleBar

        #region Selected Type is Legend

        // A legend has an element-level list built once, and an item-level list rebuilt on every
        // call while legend items are selected.
        case ("ArcGIS.Desktop.Layouts.Legend"):
          // With no legend items selected, the element-level legend list is used. Otherwise items
          // get a per-token list that is rebuilt on every call.
          var psLegendItems = layout?.SelectedElementParts.OfType<CIMLegendItem>().ToList();
          // ToList() above materializes the items, so Count() here reads the list length instead
          // of enumerating the query again.
          if (psLegendItems == null || psLegendItems.Count() < 1)
          {
            if (_legendSubElements == null)
            {
              _legendSubElements = new ObservableCollection<SubElement>();
              // The top legend entry uses the legend style type and panel, passes true as the
              // sixth argument, and opens the element options plug-in.
              _legendSubElements.Add(new SubElement(Resources.SELegend, "", "", "esri_layouts_legendCondition", Mapping.StyleItemType.Legend, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.LegendPanelVM), selectedSubStyles));
              AddFrameSubElements(_legendSubElements, "esri_layouts_legendBackgroundCondition", "esri_layouts_legendBorderCondition", "esri_layouts_legendShadowCondition", true);
              // Six text entries follow the frame entries: title, group layer name, layer name,
              // heading, label and description. All of them use the legend condition string.
              _legendSubElements.Add(new SubElement(Resources.SELegendTitle, "", "titletext", "esri_layouts_legendCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _legendSubElements.Add(new SubElement(Resources.SELegendGroupLayerName, "", "grouplayernametext", "esri_layouts_legendCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _legendSubElements.Add(new SubElement(Resources.SELegendLayerName, "", "layernametext", "esri_layouts_legendCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _legendSubElements.Add(new SubElement(Resources.SELegendHeading, "", "headingtext", "esri_layouts_legendCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _legendSubElements.Add(new SubElement(Resources.SELegendLabel, "", "labeltext", "esri_layouts_legendCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _legendSubElements.Add(new SubElement(Resources.SELegendDescription, "", "descriptiontext", "esri_layouts_legendCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            }
            subElements = _legendSubElements;
          }
          else
          {
            // The item-level keys are the element-level text keys with this token appended. The
            // style, leader and outline keys are built the same way.
            string legtoken = ElementPart.GetToken(null);

            _legendItemSubElements = new ObservableCollection<SubElement>();
            // This stores the same token as legtoken, read a second time.
            _lastLegendItemToken = ElementPart.GetToken(null);
            // The item's top entry uses the legend item style type, the sub-element options
            // plug-in and the legend item panel, with the key style plus the token.
            _legendItemSubElements.Add(new SubElement(Resources.SELegendItem, "", "style" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.LegendItem, true, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.LegendItemPanelVM), selectedSubStyles));

            // The item list has no title text entry, because titles are listed only at element
            // level.
            _legendItemSubElements.Add(new SubElement(Resources.SELegendGroupLayerName, "", "grouplayernametext" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _legendItemSubElements.Add(new SubElement(Resources.SELegendLayerName, "", "layernametext" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _legendItemSubElements.Add(new SubElement(Resources.SELegendHeading, "", "headingtext" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _legendItemSubElements.Add(new SubElement(Resources.SELegendLabel, "", "labeltext" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _legendItemSubElements.Add(new SubElement(Resources.SELegendDescription, "", "descriptiontext" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            // The leader entry appears only when the current item selection supports leaders.
            if (LegendItemTypeProperties.SelectionSupportsLeaders)
            {
              // Leader and outline are line entries added after the five text entries, each only
              // when its selection test holds. The list therefore holds six to eight entries.
              _legendItemSubElements.Add(new SubElement(Resources.SELeader, "", "leader" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            }
            // The outline entry appears only when the item selection is nested.
            if (LegendItemTypeProperties.SelectionIsNested)
            {
              _legendItemSubElements.Add(new SubElement(Resources.SEOutline, "", "outline" + legtoken, "esri_layouts_legendItemCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            }
            subElements = _legendItemSubElements;
          }
          break;

        #endregion Selected Type is Legend

        #region Selected Type is Map Frame

        // A map frame's list depends on which parts are selected: none, extent indicators, one
        // grid, or several grids. Only the single-grid path reads individual grid lines.
        case ("ArcGIS.Desktop.Layouts.MapFrame"):
          {
            // These are lazy OfType queries. Each Count(), foreach or All() below enumerates the
            // layout's selected parts again.
            var psExtentIndicators = layout?.SelectedElementParts.OfType<CIMExtentIndicator>();
            var psMapGrids = layout?.SelectedElementParts.OfType<CIMMapGrid>();
            // Null sequences from a missing layout count as zero parts.
            int extentCount = psExtentIndicators == null ? 0 : psExtentIndicators.Count();
            int gridCount = psMapGrids == null ? 0 : psMapGrids.Count();
            // Extent indicators take priority over grids when both kinds of part are selected.
            if (extentCount == 0 && gridCount == 0)
            {
              // all is true unless some selected map frame uses the map background colour. It is
              // also true when nothing is selected, because the nullable result defaults to false
              // before negation. This value controls the frame entries added next.
              bool all = !(ElementUtil.SelectedElements?.Select(e => e.CIMElement)
                ?.OfType<CIMMapFrame>()?.Any(mf => mf.UseMapBackgroundColor)).GetValueOrDefault();

              // The frame list is a local collection made on every call and is not kept in a
              // field. Its top entry uses the map frame panel.
              var frameSubElements = new ObservableCollection<SubElement>() { new SubElement(Resources.SEMapFrame, "", "", "esri_layouts_mapFrameCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.MapFramePanelVM), selectedSubStyles) };
              // This is the only case that passes a computed value, rather than true, as the
              // helper's last argument.
              AddFrameSubElements(frameSubElements, "esri_layouts_mapFrameBackgroundCondition", "esri_layouts_mapFrameBorderCondition", "esri_layouts_mapFrameShadowCondition", all);
              subElements = frameSubElements;
              break;
            }
            else if (extentCount > 0)
            {
              // The extent indicator list is rebuilt on every call with the current token.
              string eitoken = ElementPart.GetToken(null);

              _extentIndicatorSubElements = new ObservableCollection<SubElement>();

              // A null token falls back to an empty key for the indicator entry itself. The leader
              // and point keys below append the raw token instead.
              _extentIndicatorSubElements.Add(new SubElement(Resources.SEExtentIndicator, "", eitoken ?? "", "esri_layouts_extentIndicatorCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.ExtentIndicatorPanelVM), selectedSubStyles));
              // The leader entry's symbol type follows the leader shape: a polygon symbol for
              // polygon leaders, otherwise a line symbol.
              if (SelectionHasPolygonLeader())
              {
                _extentIndicatorSubElements.Add(new SubElement(Resources.SELeader, "", "leader" + eitoken, "esri_layouts_extentIndicatorLeaderPolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              }
              else
              {
                _extentIndicatorSubElements.Add(new SubElement(Resources.SELeader, "", "leader" + eitoken, "esri_layouts_extentIndicatorLeaderLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              }
              // The generalization entry is a point symbol entry whose key is point followed by
              // the token.
              _extentIndicatorSubElements.Add(new SubElement(Resources.SEGeneralization, "", "point" + eitoken, "esri_layouts_extentIndicatorGeneralizationCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              subElements = _extentIndicatorSubElements;
              break;
            }
            else if (gridCount == 1)
            {
              // The single-grid list is rebuilt on every call. The collections below gather the
              // names and types of the grid's lines before any entry is added.
              _mapGridSubElements = new ObservableCollection<SubElement>();

              // Names are collected from the grid's line collection and are used as the display
              // text of the grid line entries. Combined with the token, they also form the keys.
              HashSet<string> gridlinenames = new HashSet<string>();
              // Maps each line name to its GridElementType, which decides the entry's symbol type
              // and condition string further down.
              Dictionary<string, GridElementType> gridLineTypes = new Dictionary<string, GridElementType>();
              // Holds only the names of tab grid lines. Being in this map takes precedence over
              // the element type and produces two polygon entries.
              Dictionary<string, Mapping.StyleItemType> gridLayerTypes = new Dictionary<string, Mapping.StyleItemType>();

              // These four flags record the kind of grid. After the loop at most one is true,
              // because each branch sets its own flag and clears the other three.
              bool ismeasuredgridselection = false;
              bool isreferencegridselection = false;
              bool isgraticuleselection = false;
              bool iscustomgridselection = false;

              // Although gridCount is 1 here, the flags are reset for each grid, so with several
              // grids only the last grid's kind would pick the panel.
              foreach(var mapgrid in psMapGrids)
              {
                // Measured grids and graticules never record tab lines, so all their lines are
                // listed by element type.
                if (mapgrid is CIMMeasuredGrid mg)
                {
                  // A grid with no line collection adds no names but still sets its kind flag.
                  if (mg.GridLines != null)
                  {
                    foreach (var gl in mg.GridLines)
                    {
                      // The set removes duplicate names. The dictionary keeps the element type of
                      // the last line seen with that name.
                      gridlinenames.Add(gl.Name);
                      gridLineTypes[gl.Name] = gl.ElementType;
                    }
                  }
                  ismeasuredgridselection = true;
                  isreferencegridselection = false;
                  isgraticuleselection = false;
                  iscustomgridselection = false;                 
                }
                else if (mapgrid is CIMReferenceGrid rg)
                {
                  // Reference grids record tab grid lines as well as names and types.
                  if (rg.GridLines != null)
                  {
                    foreach (var gl in rg.GridLines)
                    {
                      string gname = gl.Name;
                      gridlinenames.Add(gname);
                      gridLineTypes[gname] = gl.ElementType;

                      // Tab grid lines are marked as polygon entries, and they get two symbol
                      // entries below instead of one.
                      if (gl is CIMTabGridLine)
                      {
                        gridLayerTypes[gname] = Mapping.StyleItemType.PolygonSymbol;
                      }
                    }
                  }
                  isreferencegridselection = true;
                  ismeasuredgridselection = false;
                  isgraticuleselection = false;
                  iscustomgridselection = false;
                }
                else if (mapgrid is CIMCustomGrid cg)
                {
                  // Custom grids collect lines the same way reference grids do, tab lines
                  // included.
                  if (cg.GridLines != null)
                  {
                    foreach (var gl in cg.GridLines)
                    {
                      var gname = gl.Name;
                      gridlinenames.Add(gname);
                      gridLineTypes[gname] = gl.ElementType;

                      if (gl is CIMTabGridLine)
                      {
                        gridLayerTypes[gname] = Mapping.StyleItemType.PolygonSymbol;
                      }
                    }
                  }
                  isreferencegridselection = false;
                  ismeasuredgridselection = false;
                  isgraticuleselection = false;
                  iscustomgridselection = true;
                }
                else if (mapgrid is CIMGraticule gc)
                {
                  if (gc.GridLines != null)
                  {
                    foreach (var gl in gc.GridLines)
                    {
                      gridlinenames.Add(gl.Name);
                      gridLineTypes[gl.Name] = gl.ElementType;
                    }
                  }
                  isgraticuleselection = true;
                  isreferencegridselection = false;
                  ismeasuredgridselection = false;
                  iscustomgridselection = false;
                }
              }

              // The token is read after the loop and appended to every key below. The header's key
              // uses an empty string when the token is null. String concatenation also treats a
              // null token as empty, so the other keys still form.
              string gtoken = ElementPart.GetToken(null);

              // If no flag is set, for a grid of an unlisted kind, no header entry is added. The
              // grid lines and the neat line are still listed.
              if (ismeasuredgridselection)
              {
                // This is the header entry for a measured grid, and the other three branches
                // differ only in panel type. All four use the Grid style type and the sub-element
                // options plug-in.
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.MeasuredGridPanelVM), selectedSubStyles));
              }
              else if (isgraticuleselection)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.GraticulePanelVM), selectedSubStyles));
              }
              else if (isreferencegridselection)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.ReferenceGridPanelVM), selectedSubStyles));
              }
              else if (iscustomgridselection)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.CustomGridPanelVM), selectedSubStyles));
              }
              // Names come out in reverse set order. A HashSet does not promise insertion order,
              // so the displayed order depends on that set's enumeration.
              foreach (string gridline in gridlinenames.Reverse<string>())
              {
                // The tab check comes first, so a tab line's own element type is never consulted.
                // Each tab line gets two polygon entries whose display text is the name, a space
                // and the Symbol1 or Symbol2 resource text. The key is that same text followed by
                // the token.
                if (gridLayerTypes.ContainsKey(gridline))
                {
                  // Each tab line gets two keys, made from the name, the Symbol1 or Symbol2
                  // resource text, and the token.
                  _mapGridSubElements.Add(new SubElement($"{gridline} {Resources.Symbol1}", "", $"{gridline} {Resources.Symbol1}{gtoken}", "esri_layouts_mapGridPolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                  _mapGridSubElements.Add(new SubElement($"{gridline} {Resources.Symbol2}", "", $"{gridline} {Resources.Symbol2}{gtoken}", "esri_layouts_mapGridPolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                }
                else
                {
                  // Every name in the set also has an entry in gridLineTypes, so this lookup
                  // cannot miss.
                  switch (gridLineTypes[gridline])
                  {
                    case GridElementType.Line:
                      // Line and major tick types produce the same entry: the name as display
                      // text, name plus token as key, a line symbol and the grid line condition.
                      _mapGridSubElements.Add(new SubElement(gridline, "", gridline + gtoken, "esri_layouts_mapGridLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                      break;
                    case GridElementType.MajorTick:
                      _mapGridSubElements.Add(new SubElement(gridline, "", gridline + gtoken, "esri_layouts_mapGridLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                      break;
                    case GridElementType.MajorText:
                      // Major and minor text produce identical text entries that pass true as the
                      // sixth argument. They use the general grid condition rather than a
                      // text-specific one and open the style plug-in, not the text symbol plug-in.
                      _mapGridSubElements.Add(new SubElement(gridline, "", gridline + gtoken, "esri_layouts_mapGridCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
                      break;
                    case GridElementType.MinorText:
                      _mapGridSubElements.Add(new SubElement(gridline, "", gridline + gtoken, "esri_layouts_mapGridCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
                      break;
                    case GridElementType.Point:
                      // Point lines use the grid point condition and the point symbol type, and
                      // also pass true as the sixth argument.
                      _mapGridSubElements.Add(new SubElement(gridline, "", gridline + gtoken, "esri_layouts_mapGridPointCondition", Mapping.StyleItemType.PointSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
                      break;
                    // Grid element types not listed above produce no entry.
                    default:
                      break;
                  }
                }
              }
              // The neat line entry is always the last entry, whatever grid kind is selected.
              _mapGridSubElements.Add(new SubElement(Resources.SENeatLine, "", "neatline" + gtoken, "esri_layouts_mapGridLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              subElements = _mapGridSubElements;
              break;
            }
            else if (gridCount > 1)
            {
              // With several grids selected, only a shared kind gets a header entry. A mixed
              // selection shows just the neat line, and individual grid lines are never listed.
              _mapGridSubElements = new ObservableCollection<SubElement>();
              // Because gridCount is above one here, All() runs over a non-empty sequence. Each
              // flag is true only when every selected grid is of that kind.
              bool allMeasuredGrids = psMapGrids.All(g => g is CIMMeasuredGrid);
              bool allReferenceGrids = psMapGrids.All(g => g is CIMReferenceGrid);
              bool allGraticules = psMapGrids.All(g => g is CIMGraticule);
              bool allCustomGrids = psMapGrids.All(g => g is CIMCustomGrid);

              string gtoken = ElementPart.GetToken(null);

              // The checks run in the order measured, graticule, reference, custom, the same order
              // as the single-grid branch.
              if (allMeasuredGrids)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.MeasuredGridPanelVM), selectedSubStyles));
              }
              else if (allGraticules)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.GraticulePanelVM), selectedSubStyles));
              }
              else if (allReferenceGrids)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.ReferenceGridPanelVM), selectedSubStyles));
              }
              else if (allCustomGrids)
              {
                _mapGridSubElements.Add(new SubElement(Resources.SEMapGrid, "", gtoken ?? "", "esri_layouts_mapGridCondition", Mapping.StyleItemType.Grid, false, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.CustomGridPanelVM), selectedSubStyles));
              }
              // The neat line is added whether or not a header was added, so it is the only entry
              // for a mixed grid selection.
              _mapGridSubElements.Add(new SubElement(Resources.SENeatLine, "", "neatline" + gtoken, "esri_layouts_mapGridLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              subElements = _mapGridSubElements;
              break;
            }
          }
          // Every branch above ends in its own break, so this break only closes the block.
          break;

        #endregion Selected Type is Map Frame

        #region Selected Type is MapSurround

        // MapSurround selections get the multi-element display text, the map surround panel and
        // the multi map surround condition strings, and pass true as the sixth argument.
        case ("ArcGIS.Desktop.Layouts.MapSurround"):
          if (_mapSurroundSubElements == null)
          {
            _mapSurroundSubElements = new ObservableCollection<SubElement>();
            _mapSurroundSubElements.Add(new SubElement(Resources.SEElements, "", "", "esri_layouts_multiMapSurroundCondition", StyleItemType.Unknown, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.MapSurroundPanelVM), selectedSubStyles));
            AddFrameSubElements(_mapSurroundSubElements, "esri_layouts_multiMapSurroundBackgroundCondition", "esri_layouts_multiMapSurroundBorderCondition", "esri_layouts_multiMapSurroundShadowCondition", true);
          }
          subElements = _mapSurroundSubElements;
          break;
        #endregion Selected Type is MapSurround

        #region Selected Type is FrameElement

        // FrameElement selections reuse the multi-element display text with the general panel,
        // pass false as the sixth argument, and add the frame entries.
        case ("ArcGIS.Desktop.Layouts.FrameElement"):
          if (_frameSubElements == null)
          {
            _frameSubElements = new ObservableCollection<SubElement>();
            _frameSubElements.Add(new SubElement(Resources.SEElements, "", "", "esri_layouts_multiFrameCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
            AddFrameSubElements(_frameSubElements, "esri_layouts_multiFrameBackgroundCondition", "esri_layouts_multiFrameBorderCondition", "esri_layouts_multiFrameShadowCondition", true);
          }
          subElements = _frameSubElements;
          break;

        #endregion Selected Type is FrameElement

        #region Selected Type is GroupElement

        case ("ArcGIS.Desktop.Layouts.GroupElement"):
          // The group list is rebuilt on every call. The first matching check wins, so a selection
          // that contains points uses the point condition even if it also contains lines or
          // polygons.
          _groupSubElements = new ObservableCollection<SubElement>();
          // Line elements and line arrow elements both pick the group line condition with the line
          // symbol type. The final fallback covers groups with none of the three type names.
          if (selectedTypes.Contains("ArcGIS.Desktop.Layouts.PointElement"))
            _groupSubElements.Add(new SubElement(Resources.SEGroup, "", "", "esri_layouts_groupPointCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          else if (selectedTypes.Contains("ArcGIS.Desktop.Layouts.LineElement") || selectedTypes.Contains("ArcGIS.Desktop.Layouts.LineArrowElement"))
            _groupSubElements.Add(new SubElement(Resources.SEGroup, "", "", "esri_layouts_groupLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          else if (selectedTypes.Contains("ArcGIS.Desktop.Layouts.PolygonElement"))
            _groupSubElements.Add(new SubElement(Resources.SEGroup, "", "", "esri_layouts_groupPolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          else
            _groupSubElements.Add(new SubElement(Resources.SEGroup, "", "", "esri_layouts_groupCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          // The frame entries are added after whichever top entry was chosen, so every group list
          // ends with the same three frame entries.
          AddFrameSubElements(_groupSubElements, "esri_layouts_groupBackgroundCondition", "esri_layouts_groupBorderCondition", "esri_layouts_groupShadowCondition", true);
          subElements = _groupSubElements;
          break;

        #endregion Selected Type is GroupElement

        #region Selected Type is multi-selection

        // The base type name is what arrives for a mixed multi-selection, which gets a single
        // generic entry.
        case ("ArcGIS.Desktop.Layouts.Element"):
          // The list is rebuilt on each call with no null check, so the entry carries the current
          // selection's sub-styles.
          _elementSubElements = new ObservableCollection<SubElement>();
          _elementSubElements.Add(new SubElement(Resources.SEMulti, "", "", "esri_layouts_multiElementCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.GeneralPanelVM), selectedSubStyles));
          subElements = _elementSubElements;
          break;

        #endregion Selected Type is multi-selection

        #region Selected Type is TopoNorthArrow

        // This label uses the internal layouts namespace, as do the meter reference guide, slope
        // guide, product feature guide and several aviation cases. A namespace mismatch would send
        // the selection to the hook.
        case ("ArcGIS.Desktop.Internal.Layouts.TopoNorthArrow"):
          // All() returns true for an empty selection, so no selected elements also yields the
          // compass rose list.
          bool isTopoCompassRose = new Func<bool>(() =>
          {
            // If any element's CIMElement is some other type, or null, the whole selection uses
            // the plain topo arrow list.
            return selectedElements.All(item => item.CIMElement as CIMTopoCompassRose != null);
          }).Invoke();

          // This list is local and made on every call. The topo arrow list is not stored in a
          // field.
          var tnaSubElements = new ObservableCollection<SubElement>();
          // Compass roses get division, subdivision and degree marks. Plain topo arrows get the
          // negative, zero and arc entries instead.
          if (isTopoCompassRose)
          {
            // Both variants share the same first five entries: top, line, text, true north marker
            // and positive magnetic north marker. They differ in the top entry's condition string
            // and in the entries after those five.
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrow, "", "", "esri_layouts_topoCompassRoseCondition", Mapping.StyleItemType.NorthArrow, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.TopoNorthArrowPanelVM), selectedSubStyles));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowLineSym, "", "line", "esri_layouts_topoNorthArrowLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowTextSym, "", "text", "esri_layouts_topoNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowTNSym, "", "tnmarker", "esri_layouts_topoNorthArrowTNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowMNPositiveSym, "", "mnmarker_positive", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // The three compass rose marks are line entries, each with its own condition string.
            tnaSubElements.Add(new SubElement(Resources.SETopoCompassRoseDivisionMarkSym, "", "division_mark", "esri_layouts_topoCompassRoseDivisionCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoCompassRoseSubDivisionMarkSym, "", "subdivision_mark", "esri_layouts_topoCompassRoseSubdivisionCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoCompassRoseDegreeMarkSym, "", "degree_mark", "esri_layouts_topoCompassRoseDegreeCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          else
          {
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrow, "", "", "esri_layouts_topoNorthArrowCondition", Mapping.StyleItemType.NorthArrow, true, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.TopoNorthArrowPanelVM), selectedSubStyles));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowLineSym, "", "line", "esri_layouts_topoNorthArrowLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowTextSym, "", "text", "esri_layouts_topoNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowTNSym, "", "tnmarker", "esri_layouts_topoNorthArrowTNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowMNPositiveSym, "", "mnmarker_positive", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // The negative and zero magnetic north markers share the magnetic north condition with
            // the positive marker.
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowMNNegativeSym, "", "mnmarker_negative", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowMNZeroSym, "", "mnmarker_zero", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // The arc is a line entry with its own condition string.
            tnaSubElements.Add(new SubElement(Resources.SETopoNorthArrowArcSym, "", "arcline", "esri_layouts_topoNorthArrowArcCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          // The frame entries are appended after the symbol entries here. Several other cases
          // insert them directly after the top entry.
          AddFrameSubElements(tnaSubElements, "esri_layouts_topoNorthArrowBackgroundCondition", "esri_layouts_topoNorthArrowBorderCondition", "esri_layouts_topoNorthArrowShadowCondition", true);
          subElements = tnaSubElements;
          break;

        #endregion Selected Type is TopoNorthArrow

        #region Selected Type is Meter Reference Guide

        // The meter reference guide uses the MapSurround style type for its top entry and lists a
        // line entry and a text entry before the frame entries.
        case ("ArcGIS.Desktop.Internal.Layouts.MeterReferenceGuide"):
          if (_meterReferenceSubElements == null)
          {
            _meterReferenceSubElements = new ObservableCollection<SubElement>();
            _meterReferenceSubElements.Add(new SubElement(Resources.SEMeterReferenceGuide, "", "", "esri_layouts_meterReferenceCondition", Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.MeterReferenceGuidePanelVM), selectedSubStyles));
            _meterReferenceSubElements.Add(new SubElement(Resources.SELineSym, "", "line", "esri_layouts_meterReferenceLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _meterReferenceSubElements.Add(new SubElement(Resources.SEMeterReferenceTextSymbol, "", "text", "esri_layouts_meterReferenceTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            AddFrameSubElements(_meterReferenceSubElements, "esri_layouts_meterReferenceBackgroundCondition", "esri_layouts_meterReferenceBorderCondition", "esri_layouts_meterReferenceShadowCondition", true);
          }
          subElements = _meterReferenceSubElements;
          break;

        #endregion Selected Type is Meter Reference Guide

        #region Selected Type is Elevation Guide Bar

        // The elevation guide bar lists line and text entries, then four band polygons from
        // highest to low, then the frame entries. Each band has its own condition string.
        case ("ArcGIS.Desktop.Layouts.ElevationGuideBar"):
          if (_elevationGuideBarSubElements == null)
          {
            _elevationGuideBarSubElements = new ObservableCollection<SubElement>();
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBar, "", "", "esri_layouts_elevationGuideBarCondition", Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ElevationGuideBarPanelVM), selectedSubStyles));
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBarLine, "", "line", "esri_layouts_elevationGuideBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBarText, "", "text", "esri_layouts_elevationGuideBarTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBarHighestBand, "", "highest", "esri_layouts_elevationGuideBarHighestBandCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBarHighBand, "", "high", "esri_layouts_elevationGuideBarHighBandCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBarMediumBand, "", "medium", "esri_layouts_elevationGuideBarMediumBandCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _elevationGuideBarSubElements.Add(new SubElement(Resources.SEElevationGuideBarLowBand, "", "low", "esri_layouts_elevationGuideBarLowBandCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            AddFrameSubElements(_elevationGuideBarSubElements, "esri_layouts_elevationGuideBarBackgroundCondition", "esri_layouts_elevationGuideBarBorderCondition", "esri_layouts_elevationGuideBarShadowCondition", true);
          }
          subElements = _elevationGuideBarSubElements;
          break;

        #endregion Selected Type is Elevation Guide Bar

        #region Selected Type is Slope Guide

        // Each of the slope guide's three line entries and four text entries has its own condition
        // string.
        case ("ArcGIS.Desktop.Internal.Layouts.SlopeGuide"):
          if (_slopeGuideSubElements == null)
          {
            _slopeGuideSubElements = new ObservableCollection<SubElement>();
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuide, "", "", "esri_layouts_slopeGuideCondition", Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.SlopeGuidePanelVM), selectedSubStyles));
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideHorizontalLineSymbol, "", "line", "esri_layouts_slopeGuideHorizontalLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideVerticalLineSymbol, "", "vertical_line", "esri_layouts_slopeGuideVerticalLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideTickLineSymbol, "", "tick_line", "esri_layouts_slopeGuideTickLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // These text entries pass true as the sixth argument and open the style plug-in. The
            // legend, table and scale bar text entries open the text symbol plug-in instead.
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideTitleTextSymbol, "", "text", "esri_layouts_slopeGuideTitleTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideUnitTextSymbol, "", "unit_text", "esri_layouts_slopeGuideUnitTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideTextSymbol, "", "value_text", "esri_layouts_slopeGuideTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
            _slopeGuideSubElements.Add(new SubElement(Resources.SESlopeGuideFootnoteSymbol, "", "footnote_text", "esri_layouts_slopeGuideFootnoteTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
            AddFrameSubElements(_slopeGuideSubElements, "esri_layouts_slopeGuideBackgroundCondition", "esri_layouts_slopeGuideBorderCondition", "esri_layouts_slopeGuideShadowCondition", true);
          }
          subElements = _slopeGuideSubElements;
          break;

        #endregion Selected Type is Slope Guide

        #region Selected Type is Product Feature Guide

        // For the product feature guide, the frame entries come right after the top entry and
        // before the four text entries, which share one text condition string.
        case ("ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide"):
          if (_productFeatureGuideSubElements == null)
          {
            _productFeatureGuideSubElements = new ObservableCollection<SubElement>();
            _productFeatureGuideSubElements.Add(new SubElement(Resources.SEProductFeatureGuide, "", "", "esri_layouts_productFeatureGuideCondition", Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.FeatureGuidePanelVM), selectedSubStyles));
            AddFrameSubElements(_productFeatureGuideSubElements, "esri_layouts_productFeatureGuideBackgroundCondition", "esri_layouts_productFeatureGuideBorderCondition", "esri_layouts_productFeatureGuideShadowCondition", true);
            _productFeatureGuideSubElements.Add(new SubElement(Resources.SEProductFeatureGuideTitleTextSymbol, "", "title_text", "esri_layouts_productFeatureGuideTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _productFeatureGuideSubElements.Add(new SubElement(Resources.SEProductFeatureGuideHeaderTextSymbol, "", "header_text", "esri_layouts_productFeatureGuideTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _productFeatureGuideSubElements.Add(new SubElement(Resources.SEProductFeatureGuideGroupTextSymbol, "", "group_text", "esri_layouts_productFeatureGuideTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _productFeatureGuideSubElements.Add(new SubElement(Resources.SEProductFeatureGuideTextSymbol, "", "text", "esri_layouts_productFeatureGuideTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
          }
          subElements = _productFeatureGuideSubElements;
          break;

        #endregion Selected Type is Product Feature Guide

        #region Selected Type is Product Grid Street Index

        // The grid street index follows the feature guide's order, but its three text entries pass
        // true as the sixth argument.
        case ("ArcGIS.Desktop.Layouts.ProductGridStreetIndex"):
          if (_productGridStreetIndexSubElements == null)
          {
            _productGridStreetIndexSubElements = new ObservableCollection<SubElement>();
            _productGridStreetIndexSubElements.Add(new SubElement(Resources.SEProductGridStreetIndex, "", "", "esri_layouts_productGridStreetIndexCondition", Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.ProductGridStreetIndexPanelVM), selectedSubStyles));
            AddFrameSubElements(_productGridStreetIndexSubElements, "esri_layouts_productGridStreetIndexBackgroundCondition", "esri_layouts_productGridStreetIndexBorderCondition", "esri_layouts_productGridStreetIndexShadowCondition", true);
            _productGridStreetIndexSubElements.Add(new SubElement(Resources.SEProductGridStreetIndexTitleTextSymbol, "", "title_text", "esri_layouts_productGridStreetIndexTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _productGridStreetIndexSubElements.Add(new SubElement(Resources.SEProductGridStreetIndexHeaderSymbol, "", "header_text", "esri_layouts_productGridStreetIndexTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _productGridStreetIndexSubElements.Add(new SubElement(Resources.SEProductGridStreetIndexTextSymbol, "", "text", "esri_layouts_productGridStreetIndexTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
          }
          subElements = _productGridStreetIndexSubElements;
          break;

        #endregion Selected Type is Product Grid Street Index

        #region Selected Type is Glossary Table

        case ("ArcGIS.Desktop.Layouts.GlossaryTable"):
          // Field parts are detected with the same table field type as in the table frame case.
          var psGlossaryFields = layout?.SelectedElementParts.OfType<CIMTableFrameField>();
          // This mirrors the table frame case. It uses its own cache fields so that glossary and
          // table field selections don't share a snapshot.
          if (psGlossaryFields == null || psGlossaryFields.Count() == 0)
          {
            if (_glossaryTableSubElements == null)
            {
              _glossaryTableSubElements = new ObservableCollection<SubElement>();
              _glossaryTableSubElements.Add(new SubElement(Resources.SEGlossaryTable, "", "", "esri_layouts_glossaryTableCondition", Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels.GlossaryTablePanelVM), selectedSubStyles));
              AddFrameSubElements(_glossaryTableSubElements, "esri_layouts_glossaryTableBackgroundCondition", "esri_layouts_glossaryTableBorderCondition", "esri_layouts_glossaryTableShadowCondition", true);
              _glossaryTableSubElements.Add(new SubElement(Resources.SEGlossaryTableTitleTextSymbol, "", "titletext", "esri_layouts_glossaryTableTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
              _glossaryTableSubElements.Add(new SubElement(Resources.SEGlossaryTableDelimiterTextSymbol, "", "delimitertext", "esri_layouts_glossaryTableTextCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            }
            subElements = _glossaryTableSubElements;
            break;
          }
          // This token feeds both the change check and the keys below.
          string psglossFieldToken = ElementPart.GetToken(null);

          if (!AreEquivalent(layout?.SelectedElementParts, _lastSelectedGlossaryTableFields) || _lastGlossaryTableFieldToken != psglossFieldToken)
          {
            // The snapshot is stored before the token, in the same order as the table frame case.
            _lastSelectedGlossaryTableFields = layout?.SelectedElementParts?.ToArray();
            _glossaryTableFieldSubElements = new ObservableCollection<SubElement>();
            _lastGlossaryTableFieldToken = psglossFieldToken;
            // The glossary field list reuses the table frame field display text, condition strings
            // and panel. It has only three entries: the field itself, data text and heading text.
            _glossaryTableFieldSubElements.Add(new SubElement(Resources.SETableFrameField, "", "style" + psglossFieldToken, "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TableFrameField, true, ElementDockPaneVM.SubElementOptionsPlugInVM, typeof(Panels.TableFrameFieldPanelVM), selectedSubStyles));
            _glossaryTableFieldSubElements.Add(new SubElement(Resources.SETableFrameText, "", "datatext" + psglossFieldToken, "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
            _glossaryTableFieldSubElements.Add(new SubElement(Resources.SETableFrameHeadingText, "", "headingtext" + psglossFieldToken, "esri_layouts_tableFrameFieldCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.TextSymbolPlugInVM, null, null));
          }

          // Returns either the new glossary field list or the one kept from an earlier call with
          // the same parts and token.
          subElements = _glossaryTableFieldSubElements;
          break;
        #endregion Selected Type is Glossary Table
        #region Selected Type is Profile Frame

        // A profile frame has three lists: element-level, OIS parts and obstacle parts. The four
        // part queries below decide which one is shown.
        case ("ArcGIS.Desktop.Internal.Layouts.ProfileFrame"):
          var profileOISParts = layout?.SelectedElementParts.OfType<CIMProfileOIS>();
          var profileObstacleParts = layout?.SelectedElementParts.OfType<CIMProfileObstacle>();
          // profileSOISParts holds point obstacle parts. Together with profileobPolyParts it
          // decides between the point and the polygon obstacle entries.
          var profileSOISParts = layout?.SelectedElementParts.OfType<CIMProfilePointObstacle>();
          var profileobPolyParts = layout?.SelectedElementParts.OfType<CIMProfilePolyObstacle>();
          // Only when neither OIS nor obstacle parts are selected is the element-level profile
          // list used. That list is built once and reused.
          if (profileOISParts == null || profileOISParts.Count() < 1) // If not OIS feature selected then do the following
          {
            // When OIS parts are absent but obstacle parts are present, this inner test fails.
            // Control then leaves the outer block without a break and reaches the checks below.
            if (profileObstacleParts == null || profileObstacleParts.Count() < 1)// if not obstacle feature selected then do the following
            {
              if (_terrainObstacleProfileSubElements == null)
              {
                _terrainObstacleProfileSubElements = new ObservableCollection<SubElement>();
                // The top entry uses aviation resource text, the MapSurround style type and the
                // profile frame panel.
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.TerrainObstacleProfile, "", "", "esri_layouts_profileFrameCondition",
                                                            Mapping.StyleItemType.MapSurround, false, ElementDockPaneVM.ElementOptionsPlugInVM,
                                                            typeof(DockPanes.Panels.ProfileFrameVM), selectedSubStyles));
                AddFrameSubElements(_terrainObstacleProfileSubElements, "esri_layouts_profileFrameBackgroundCondition", "esri_layouts_profileFrameBorderCondition", "esri_layouts_profileFrameShadowCondition", true);
                // After the frame entries come the runway line and runway text, six terrain
                // polygons, and the grid text and line entries.
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.Runway,
                                                                      "", "runwaylinesymbol", "esri_layouts_profileFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.RunwayText,
                                                                      "", "runwaytextsymbol", "esri_layouts_profileFrameCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                // The terrain entries form two groups of three (max, min, centerline): plain
                // terrain and protruding terrain. The keys are passed with their mixed casing
                // exactly as written.
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.MaxTerrain,
                                                                      "", "terrainmaxsymbol", "esri_layouts_profileFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.MinTerrain,
                                                                      "", "terrainminsymbol", "esri_layouts_profileFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CenterlineTerrain,
                                                                      "", "terraincenterlinesymbol", "esri_layouts_profileFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.MaxProtrudingTerrain,
                                                                      "", "terrainPenetratingmaxsymbol", "esri_layouts_profileFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.MinProtrudingTerrain,
                                                                      "", "terrainPenetratingminsymbol", "esri_layouts_profileFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CenterlineProtrudingTerrain,
                                                                      "", "terrainPenetratingcenterlinesymbol", "esri_layouts_profileFramePolygonCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                // The three grid text entries use the general profile frame condition, while the
                // two grid division line entries use the line condition.
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.GridLeftText,
                                                                      "", "gridverticalscalelefttextsymbol", "esri_layouts_profileFrameCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.GridRightText,
                                                                      "", "gridverticalscalerighttextsymbol", "esri_layouts_profileFrameCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.GridScaleText,
                                                                      "", "gridhorizontalscaletextsymbol", "esri_layouts_profileFrameCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.GridDivision,
                                                                      "", "gridsymbol", "esri_layouts_profileFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
                _terrainObstacleProfileSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.GridSubDivision,
                                                                      "", "gridsubdivisionsymbol", "esri_layouts_profileFrameLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));

              }
              // This list is returned whenever neither OIS parts nor obstacle parts are selected,
              // including when the container is not a layout.
              subElements = _terrainObstacleProfileSubElements;
              break;
            }

          }
          // Only OIS parts are selected here, so the OIS list is shown. It is rebuilt only when
          // the selected parts or the token change.
          if (profileObstacleParts == null || profileObstacleParts.Count() < 1)// if not obstacle feature selected then do the following
          {
            // This token feeds the change check and the OIS keys. The stored copy is read from
            // GetToken a second time further down.
            string psProfileOISToken = ElementPart.GetToken(null);

            // As with table fields, the OIS list is rebuilt only when the selected parts or the
            // token differ from the stored ones.
            if (!AreEquivalent(layout?.SelectedElementParts, _lastSelectedProfileFrameOIS) || _lastProfileFrameOISToken != psProfileOISToken)
            {
              _lastSelectedProfileFrameOIS = layout?.SelectedElementParts?.ToArray();
              _terrainObstacleProfileOISSubElements = new ObservableCollection<SubElement>();
              _lastProfileFrameOISToken = ElementPart.GetToken(null);
              // The OIS top entry has an empty key and no token, so it is the same for every OIS
              // part. Only the symbol and text entries below carry the token.
              _terrainObstacleProfileOISSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.OISSymbol, "", "", "esri_layouts_profileFrameOISCondition",
                                                                        Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.SubElementOptionsPlugInVM,
                                                                        typeof(DockPanes.Panels.ProfileFrameOISPanelVM), selectedSubStyles));
              _terrainObstacleProfileOISSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.OISElement,
                                                                       "", "oissymbol" + psProfileOISToken, "esri_layouts_profileFrameOISLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              // The OIS text entry passes true as the sixth argument, while the OIS line entry
              // passes false.
              _terrainObstacleProfileOISSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.OISTextSymbol,
                                                                       "", "oistextsymbol" + psProfileOISToken, "esri_layouts_profileFrameOISCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
            }
            subElements = _terrainObstacleProfileOISSubElements;
            break;
          }
          else if (profileOISParts != null && profileOISParts.Count() >= 1)
          {
            // When OIS and obstacle parts are selected together, this breaks out with no list and
            // the report hook decides.
            break;
          }
          // From here on, only obstacle parts are selected.
          string psProfileObstacleToken = ElementPart.GetToken(null);

          // The obstacle token and the stored snapshot are compared. Both must match for the
          // stored obstacle list to be reused.
          if (!AreEquivalent(layout?.SelectedElementParts, _lastSelectedProfileFrameObstacle) || _lastSelectedProfileFrameToken != psProfileObstacleToken)
          {
            // No polygon obstacle parts means point obstacle entries are built. The polygon
            // entries are built only when polygon parts are present without point obstacle parts.
            if (profileobPolyParts == null || profileobPolyParts.Count() < 1)
            {
              // The snapshot and token are stored only inside the two inner branches. If neither
              // branch runs, they keep their old values and the next call repeats this check.
              _lastSelectedProfileFrameObstacle = layout?.SelectedElementParts?.ToArray();
              _terrainObstacleProfileObstacleSubElements = new ObservableCollection<SubElement>();
              _lastSelectedProfileFrameToken = ElementPart.GetToken(null);
              // The point obstacle entries are marker, base, height and text for obstacles, then
              // the same four for substitute obstacles. All use the obstacle condition string.
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstacleElement, "", "", "esri_layouts_profileFrameObstacleCondition",
                                                                        Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.SubElementOptionsPlugInVM,
                                                                        typeof(DockPanes.Panels.ProfileFrameObstaclePanelVM), selectedSubStyles));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstacleMarkerElement,
                                                                       "", "pointobstaclemarkersymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstacleBaseElement,
                                                                       "", "pointobstaclebasesymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstacleHeightElement,
                                                                       "", "pointobstacleheightsymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              // Text entries here pass true as the sixth argument, while marker, base and height
              // entries pass false.
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstacleMarkerTextSymbol,
                                                                       "", "pointobstacletextsymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.SubstituteObstacleMarkerElement,
                                                                       "", "pointsubstituteobstaclemarkersymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.SubstituteObstacleBaseElement,
                                                                       "", "pointsubstituteobstaclebasesymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.SubstituteObstacleHeightElement,
                                                                       "", "pointsubstituteobstacleheightsymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.SubstituteObstacleMarkerTextSymbol,
                                                                       "", "pointsubstituteobstacletextsymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.TextSymbol, true, ElementDockPaneVM.StylePlugInVM, null, null));
            }
            else if (profileSOISParts == null || profileSOISParts.Count() < 1)
            {
              _lastSelectedProfileFrameObstacle = layout?.SelectedElementParts?.ToArray();
              _terrainObstacleProfileObstacleSubElements = new ObservableCollection<SubElement>();
              _lastSelectedProfileFrameToken = ElementPart.GetToken(null);
              // The polygon branch lists the top entry and two polygon entries, one for obstacles
              // and one for substitute obstacles.
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstacleElement, "", "", "esri_layouts_profileFrameObstacleCondition",
                                                                        Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.SubElementOptionsPlugInVM,
                                                                        typeof(DockPanes.Panels.ProfileFrameObstaclePanelVM), selectedSubStyles));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.ObstaclePolyElement,
                                                                       "", "polyobstaclesymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
              _terrainObstacleProfileObstacleSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.SubstituteObstaclePolyElement,
                                                                       "", "polysubstituteobstaclesymbol" + psProfileObstacleToken, "esri_layouts_profileFrameObstacleCondition", Mapping.StyleItemType.PolygonSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));

            }
          }
          // If neither inner branch ran, the previously built obstacle list is returned unchanged.
          // That list may be null, in which case the request goes to the hook.
          subElements = _terrainObstacleProfileObstacleSubElements;
          break;

        #endregion Selected Type is profile Frame

        #region Selected Type is Aviation North Arrow

        // The aviation north arrow borrows the topo north arrow display text for its top entry,
        // and several markers below reuse topo north arrow condition strings.
        case ("ArcGIS.Desktop.Internal.Layouts.AviationNorthArrow"):
          if (_aviationNorthArrowSubElements == null)
          {
            _aviationNorthArrowSubElements = new ObservableCollection<SubElement>();
            _aviationNorthArrowSubElements.Add(new SubElement(Resources.SETopoNorthArrow, "", "", "esri_layouts_aviationNorthArrowCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.AviationNorthArrowPanelVM), selectedSubStyles));
            // The entries form three groups for true, magnetic and grid north, followed by
            // variation text and rate-of-change text. No frame entries are added.
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowTrueNorthLineSymbol, "", "tn_line", "esri_layouts_aviationNorthArrowLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowTrueNorthMarker, "", "tnmarker", "esri_layouts_topoNorthArrowTNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowTrueNorthIndicator, "", "tnindicator", "esri_layouts_aviationNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowMagneticNorthLineSymbol, "", "mn_line", "esri_layouts_aviationNorthArrowLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowMNPositiveSym, "", "mnmarker_positive", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowMNNegativeSym, "", "mnmarker_negative", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowMagneticNorthIndicator, "", "mnindicator", "esri_layouts_aviationNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.GridNorthLineSymbol, "", "gn_line", "esri_layouts_aviationNorthArrowLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            // The grid north markers use the topo magnetic north condition string, the same one
            // the magnetic north markers use.
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowGNPositiveSym, "", "gnmarker_positive", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowGNNegativeSym, "", "gnmarker_negative", "esri_layouts_topoNorthArrowMNCondition", Mapping.StyleItemType.PointSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowGridNorthIndicator, "", "gnindicator", "esri_layouts_aviationNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowVariationTextSymbol, "", "variationtext", "esri_layouts_aviationNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationNorthArrowSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.AviationNorthArrowRateOfChangeTextSymbel, "", "ratechangetext", "esri_layouts_aviationNorthArrowTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          subElements = _aviationNorthArrowSubElements;
          break;

        #endregion Selected Type is Aviation North Arrow

        #region Selected Type is Cruising Altitude Diagram

        // The cruising altitude diagram's top entry uses the aviation north arrow condition
        // string. Its part entries use the cruising altitude line and text conditions, and no
        // frame entries are added.
        case ("ArcGIS.Desktop.Internal.Layouts.CruisingAltitudeDiagram"):
          if (_cruisingAltitudeDiagramSubElements == null)
          {
            _cruisingAltitudeDiagramSubElements = new ObservableCollection<SubElement>();
            _cruisingAltitudeDiagramSubElements.Add(new SubElement(Resources.CruisingAltitudeDiagram, "", "", "esri_layouts_aviationNorthArrowCondition", Mapping.StyleItemType.Unknown, false, ElementDockPaneVM.ElementOptionsPlugInVM, typeof(Panels.CruisingAltitudeDiagramPanelVM), selectedSubStyles));
            _cruisingAltitudeDiagramSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramTitle, "", "title", "esri_layouts_cruisingAltitudeTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _cruisingAltitudeDiagramSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramLineSymbol, "", "line", "esri_layouts_cruisingAltitudeLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _cruisingAltitudeDiagramSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramAltitudeTextSymbol, "", "altitude_text", "esri_layouts_cruisingAltitudeTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _cruisingAltitudeDiagramSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramBearingTextSymbol, "", "bearing_text", "esri_layouts_cruisingAltitudeTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _cruisingAltitudeDiagramSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.CruisingAltitudeDiagramBearingLineSymbol, "", "bearing_line", "esri_layouts_cruisingAltitudeLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          subElements = _cruisingAltitudeDiagramSubElements;
          break;

        #endregion Selected Type is Cruising Altitude Diagram

        #region Selected Type is AviationVerticalScaleBar
        // The vertical scale bar's top entry also uses the aviation north arrow condition string.
        // Short part keys such as msdl and mut are passed as written, and no frame entries are
        // added.
        case ("ArcGIS.Desktop.Internal.Layouts.AviationVerticalScaleBar"):
          if (_aviationVerticalScaleBarSubElements == null)
          {
            _aviationVerticalScaleBarSubElements = new ObservableCollection<SubElement>();
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Resources.AviationVerticalScaleBar,
                                                                    "", "", "esri_layouts_aviationNorthArrowCondition", Mapping.StyleItemType.Unknown, false,
                                                                    ElementDockPaneVM.ElementOptionsPlugInVM,
                                                                    typeof(Panels.AviationVerticalScaleBarPanelVM), selectedSubStyles));
            // After the center line come the meter entries and then the matching feet entries,
            // each group ordered as division line, subdivision line, unit text and scale text.
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBVerticalLineSymbol,
                                                                    "", "centerline", "esri_layouts_aviationVerticalScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBMeterDivisionLineSymbol,
                                                                    "", "meterdivisionline", "esri_layouts_aviationVerticalScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBMeterSubdivisionLineSymbol,
                                                                    "", "msdl", "esri_layouts_aviationVerticalScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBMeterUnitTextSymbol,
                                                                    "", "mut", "esri_layouts_aviationVerticalScaleBarTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBMeterScaleTextSymbol,
                                                                    "", "mst", "esri_layouts_aviationVerticalScaleBarTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBFeetDivisionLineSymbol,
                                                                    "", "fdl", "esri_layouts_aviationVerticalScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBFeetSubdivisionLineSymbol,
                                                                    "", "fsdl", "esri_layouts_aviationVerticalScaleBarLineCondition", Mapping.StyleItemType.LineSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBFeetUnitTextSymbol,
                                                                     "", "fut", "esri_layouts_aviationVerticalScaleBarTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
            _aviationVerticalScaleBarSubElements.Add(new SubElement(Aviation.LocalResources.AviationRes.VSBFeetScaleTextSymbol,
                                                                    "", "fst", "esri_layouts_aviationVerticalScaleBarTextCondition", Mapping.StyleItemType.TextSymbol, false, ElementDockPaneVM.StylePlugInVM, null, null));
          }
          subElements = _aviationVerticalScaleBarSubElements;
          break;
          #endregion

      } 

      // A null result means the selected type matched no case, or a branch chose no list. Such
      // selections are passed to the report hook, and the result is null when no hook is
      // registered.
      if (subElements == null)
      {
        // The hook receives the same type string, type set and sub-styles that were computed
        // before the switch, so it can build a list for types this switch does not name.
        return LayoutsModule.ReportHook?.GetSelectedSubElements(selectedType, selectedTypes, selectedSubStyles);
      }

      // A non-null result is either a cached static instance shared with earlier calls or a fresh
      // collection, depending on the case that produced it.
      return subElements;
    }

    #endregion Selected tree sub-element handling

  }
  #endregion Layouts
}
