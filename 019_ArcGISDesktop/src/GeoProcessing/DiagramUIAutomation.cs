/*
 * A MindFusion diagram subclass that adds model option settings and node text style to its XML
 * save and load. The static constructor registers the ModelBuilder node, link and settings types
 * so the base XML code can map them by name. Init copies text style from MBExSettings into public
 * fields. SaveToXml writes those fields back into MBExSettings and appends both settings objects
 * after the base diagram XML. LoadFromXml reads them back and falls back to the diagram's decoded
 * tag when there is no MBProperties element. CreateNewId and GenerateIdSet work from the Ids of
 * the current nodes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using MindFusion.Diagramming.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class DiagramUIAutomation : Diagram
    {
        #region Fields

        /// <summary>
        /// True only while LoadFromXml runs the base load and reads the settings elements; it is
        /// reset before the link head values are cleared.
        /// </summary>
        internal bool _isLoading = false;
        /// <summary>
        /// Node text style: Init fills these from MBExSettings and SaveToXml copies them back, so
        /// between the two calls these fields hold the current values.
        /// </summary>
        public FontFamily fontFamily;
        public double fontSize;
        public Brush nodeTextBrush;
        public FontWeight fontWeight;
        public FontStyle fontStyle;
        public bool isNodeTextUnderlined;
        public TextAlignment nodeTextAlignment;

        #endregion
        
        /// <summary>
        /// Runs once before the first instance or static member is used, so the item types are
        /// registered before any diagram loads XML.
        /// </summary>
        static DiagramUIAutomation()
        {
            RegisterCustomClasses();
        }

        public DiagramUIAutomation() : base() { }

        /// <summary>
        /// Pairs each item type with the fixed full-name string used for it in diagram XML, so the
        /// base load can create these types.
        /// </summary>
        internal static void RegisterCustomClasses()
        {
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping.MBGroupNode), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping.MBGroupNode", 4);
            RegisterItemClass(typeof(MBOptionSettings), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBOptionSettings", 1);
            RegisterItemClass(typeof(ModelBuilderPaneViewModel.ConnectionProperties), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilderPaneViewModel+ConnectionProperties", 1);
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBLink), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBLink", 2);
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBEnvironmentLink), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBEnvironmentLink", 2);
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBFeedbackLink), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBFeedbackLink", 2);
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBPreConditionLink), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBPreConditionLink", 2);
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBParameterLink), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBParameterLink", 2);
            RegisterItemClass(typeof(ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBNode), "ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBNode", 3);
        }

        /// <summary>
        /// MBExSettings must be set before this runs, because the text options read it directly and
        /// a null value throws. It also makes the diagram focusable with no background, no grid
        /// alignment and no bounds restriction.
        /// </summary>
        public void Init()
        {
            Focusable = true;
            BackBrush = null;
            AlignToGrid = false;
            MinimumNodeSize = MBConstants.DVMinNodeSize;
            RestrictItemsToBounds = RestrictToBounds.None;
            ModificationEffect = ModificationEffect.None;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            VerticalAlignment = System.Windows.VerticalAlignment.Center;
            OverrideCursor = null;
            // Text options
            fontFamily = new FontFamily(MBExSettings.fontname);
            // Sets both the diagram's own FontSize and the fontSize field that SaveToXml later
            // writes out.
            fontSize = FontSize = MBExSettings.fontsize;
            nodeTextBrush = MBExSettings.brush;
            fontWeight = MBExSettings.isBold ? FontWeights.Bold : FontWeights.Normal;
            fontStyle = MBExSettings.isItalic ? FontStyles.Italic : FontStyles.Normal;
            isNodeTextUnderlined = MBExSettings.isUnderline;
            nodeTextAlignment = MBExSettings.alignment;
            // Selected and active item handles share the node pen and a transparent fill, so both
            // handle styles look alike.
            SelectedItemHandlesStyle.DashPen = ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBNode.penb;
            ActiveItemHandlesStyle.DashPen = ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBNode.penb;
            SelectedItemHandlesStyle.DashBackground = Brushes.Transparent;
            ActiveItemHandlesStyle.DashBackground = Brushes.Transparent;
        }

        public MBOptionSettings MBSettings { get; set; }
        public MBExtendedOptionSettings MBExSettings { get; set; }

        /// <summary>
        /// Acts only on the diagram's own tag; every other item's tag keeps the default
        /// serialization. The content written is a fixed literal that does not depend on
        /// MBSettings, whose values SaveToXml appends separately.
        /// </summary>
        private void OnSerializeTag(object sender, SerializeTagEventArgs e)
        {
            if (e.Object != this) return;
            e.Handled = true;
            string data = "AAEAAAD/////AQAAAAAAAAAMAgAAAGBBcmNHSVMuRGVza3RvcC5HZW9Qcm9jZXNzaW5nLCBWZXJzaW9uPTEzLjcuMC4wLCBDdWx0dXJlPW5ldXRyYWwsIFB1YmxpY0tleVRva2VuPThmYzNjYzYzMWU0NGFkODYFAQAAAC1BcmNHSVMuRGVza3RvcC5HZW9Qcm9jZXNzaW5nLk1CT3B0aW9uU2V0dGluZ3MGAAAADlJvdXRpbmdPcHRpb25zDUxheW91dE9wdGlvbnMORGlhZ3JhbU9wdGlvbnMOVmVyc2lvbkNyZWF0ZWQTVmVyc2lvbkxhc3RNb2RpZmllZCk8TGFzdE1vZGlmaWVkV2l0aFNvZnR3YXJlPmtfX0JhY2tpbmdGaWVsZAQEBAEBATFBcmNHSVMuRGVza3RvcC5HZW9Qcm9jZXNzaW5nLlJvdXRpbmdPcHRpb25zU3RydWN0AgAAADBBcmNHSVMuRGVza3RvcC5HZW9Qcm9jZXNzaW5nLkxheW91dE9wdGlvbnNTdHJ1Y3QCAAAAMUFyY0dJUy5EZXNrdG9wLkdlb1Byb2Nlc3NpbmcuRGlhZ3JhbU9wdGlvbnNTdHJ1Y3QCAAAAAgAAAAX9////MUFyY0dJUy5EZXNrdG9wLkdlb1Byb2Nlc3NpbmcuUm91dGluZ09wdGlvbnNTdHJ1Y3QIAAAACkxlbmd0aENvc3QIVHVybkNvc3QMQ3Jvc3NpbmdDb3N0EE5vZGVWaWNpbml0eUNvc3QQTm9kZVZpY2luaXR5U2l6ZQhHcmlkU2l6ZRZEb250T3B0aW1pemVMb25nUm91dGVzDVVzZUdyaWRSb3V0ZXIAAAAAAAAAAAICAgICBgEBAgAAAExLOAQEAAAAAAAAEEAAAAwFAAAATldpbmRvd3NCYXNlLCBWZXJzaW9uPTguMC4wLjAsIEN1bHR1cmU9bmV1dHJhbCwgUHVibGljS2V5VG9rZW49MzFiZjM4NTZhZDM2NGUzNQwGAAAAX01pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLCBWZXJzaW9uPTQuMS40LjgwMiwgQ3VsdHVyZT1uZXV0cmFsLCBQdWJsaWNLZXlUb2tlbj1kZDc0NDlkZjlmZmNjNDU1Bfz///8wQXJjR0lTLkRlc2t0b3AuR2VvUHJvY2Vzc2luZy5MYXlvdXRPcHRpb25zU3RydWN0FgAAAA1MYXllckRpc3RhbmNlDE5vZGVEaXN0YW5jZQtMaW5rUGFkZGluZxJMaW5rc0NvbXBhY3RGYWN0b3IHTWFyZ2lucwlUaW1lTGltaXQSU3dhcFBhaXJJdGVyYXRpb25zC1NwbGl0TGF5ZXJzDklnbm9yZU5vZGVTaXplEkVuYWJsZUN1c3RvbUxheWVycxNTdHJhaWdodGVuTG9uZ0xpbmtzD0VuZm9yY2VMaW5rRmxvdwpTdGFibGVTb3J0CUdyb3dUb0ZpdA9LZWVwR3JvdXBMYXlvdXQQS2VlcFJvb3RQb3NpdGlvbghMaW5rVHlwZQlBbmNob3JpbmcJRGlyZWN0aW9uF011bHRpcGxlR3JhcGhzUGxhY2VtZW50HEdyb3VwTXVsdGlwbGVHcmFwaHNQbGFjZW1lbnQLT3JpZW50YXRpb24AAAAABAAAAAAAAAAAAAAABAQEBAQEBgYGBhNTeXN0ZW0uV2luZG93cy5TaXplBQAAAAkIAQEBAQEBAQEBN01pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLkxheW91dC5MYXllcmVkTGF5b3V0TGlua1R5cGUGAAAAJE1pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLkFuY2hvcmluZwYAAAArTWluZEZ1c2lvbi5EaWFncmFtbWluZy5XcGYuTGF5b3V0LkRpcmVjdGlvbgYAAAA5TWluZEZ1c2lvbi5EaWFncmFtbWluZy5XcGYuTGF5b3V0Lk11bHRpcGxlR3JhcGhzUGxhY2VtZW50BgAAADlNaW5kRnVzaW9uLkRpYWdyYW1taW5nLldwZi5MYXlvdXQuTXVsdGlwbGVHcmFwaHNQbGFjZW1lbnQGAAAALU1pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLkxheW91dC5PcmllbnRhdGlvbgYAAAACAAAAAAAAAAAANEAAAAAAAAA0QAAAAAAAACBAAAAAAAAA6D8F+f///xNTeXN0ZW0uV2luZG93cy5TaXplAgAAAAZfd2lkdGgHX2hlaWdodAAABgYFAAAAAAAAAAAANEAAAAAAAAA0QBAnAAAAAAAAAQAAAAEBAAEBAQEAAQX4////N01pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLkxheW91dC5MYXllcmVkTGF5b3V0TGlua1R5cGUBAAAAB3ZhbHVlX18ACAYAAAAAAAAABff///8kTWluZEZ1c2lvbi5EaWFncmFtbWluZy5XcGYuQW5jaG9yaW5nAQAAAAd2YWx1ZV9fAAgGAAAAAAAAAAX2////K01pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLkxheW91dC5EaXJlY3Rpb24BAAAAB3ZhbHVlX18ACAYAAAAAAAAABfX///85TWluZEZ1c2lvbi5EaWFncmFtbWluZy5XcGYuTGF5b3V0Lk11bHRpcGxlR3JhcGhzUGxhY2VtZW50AQAAAAd2YWx1ZV9fAAgGAAAABAAAAAH0////9f///wIAAAAF8////y1NaW5kRnVzaW9uLkRpYWdyYW1taW5nLldwZi5MYXlvdXQuT3JpZW50YXRpb24BAAAAB3ZhbHVlX18ACAYAAAABAAAADA8AAABTUHJlc2VudGF0aW9uQ29yZSwgVmVyc2lvbj04LjAuMC4wLCBDdWx0dXJlPW5ldXRyYWwsIFB1YmxpY0tleVRva2VuPTMxYmYzODU2YWQzNjRlMzUF8v///zFBcmNHSVMuRGVza3RvcC5HZW9Qcm9jZXNzaW5nLkRpYWdyYW1PcHRpb25zU3RydWN0BQAAAApBdXRvUmVzaXplDUZsb3dEaXJlY3Rpb24JTGlua1NoYXBlD0FsbG93U3BsaXRMaW5rcwxEeW5hbWljTGlua3MEBAQAACVNaW5kRnVzaW9uLkRpYWdyYW1taW5nLldwZi5BdXRvUmVzaXplBgAAABxTeXN0ZW0uV2luZG93cy5GbG93RGlyZWN0aW9uDwAAACRNaW5kRnVzaW9uLkRpYWdyYW1taW5nLldwZi5MaW5rU2hhcGUGAAAAAQECAAAABfD///8lTWluZEZ1c2lvbi5EaWFncmFtbWluZy5XcGYuQXV0b1Jlc2l6ZQEAAAAHdmFsdWVfXwAIBgAAAAIAAAAF7////xxTeXN0ZW0uV2luZG93cy5GbG93RGlyZWN0aW9uAQAAAAd2YWx1ZV9fAAgPAAAAAAAAAAXu////JE1pbmRGdXNpb24uRGlhZ3JhbW1pbmcuV3BmLkxpbmtTaGFwZQEAAAAHdmFsdWVfXwAIBgAAAAEAAAABAQYTAAAACDMuNy4wLjY1CRMAAAAGFAAAAApBcmNHSVMgUHJvCw==";
            e.Representation.SetAttribute("Type", "0");
            e.Representation.InnerXml = data;
        }

        public override void SaveToXml(XmlDocument document)
        {
            // Removing the handler before adding it keeps exactly one subscription, however many
            // times the diagram is saved.
            this.SerializeTag -= OnSerializeTag;
            this.SerializeTag += OnSerializeTag;
            base.SaveToXml(document);
            // A default object is created when none was loaded, so there is always a settings
            // object to serialize.
            MBSettings = MBSettings ?? new MBOptionSettings();
            // MBProperties data
            XmlElement propElement = ArcGIS.Desktop.Internal.GeoProcessing.MBOptions.XMLSerialize(MBSettings);
            // ImportNode yields a copy owned by this document, which AppendChild requires. The
            // settings land after the base diagram content.
            XmlElement propertyElement = (XmlElement)document.ImportNode(propElement, true);
            document.DocumentElement.AppendChild(propertyElement);
            // MBExProperties data
            MBExSettings = MBExSettings ?? new MBExtendedOptionSettings();

            // nodeTextBrush must be a SolidColorBrush. Alpha is rescaled from 0–255 to 0–100; for
            // example, A=255 gives 100 and A=128 gives about 50.2.
            var opacity = (nodeTextBrush as SolidColorBrush).Color;
            var cimColor = new CIMRGBColor { R = opacity.R, G = opacity.G, B = opacity.B, Alpha = opacity.A * 100f / 255f };
            // The current text fields overwrite whatever MBExSettings held, so any edits made to
            // the fields after Init are what get saved.
            MBExSettings.fontname = fontFamily.Source;
            MBExSettings.fontsize = fontSize;
            MBExSettings.cimColor = cimColor;
            MBExSettings.isBold = (fontWeight == FontWeights.Bold);
            MBExSettings.isItalic = (fontStyle == FontStyles.Italic);
            MBExSettings.isUnderline = isNodeTextUnderlined;
            MBExSettings.alignment = nodeTextAlignment;

            XmlElement propExElement = ArcGIS.Desktop.Internal.GeoProcessing.MBOptions.XMLSerialize(MBExSettings);
            propertyElement = (XmlElement)document.ImportNode(propExElement, true);
            document.DocumentElement.AppendChild(propertyElement);
        }

        /// <summary>
        /// Handled is true, skipping the default handling, for every property except Id, unless the
        /// object is an MBNode or ShapeNode that is neither a link nor a Diagram. Those node tags
        /// and all Id tags get the default treatment.
        /// </summary>
        private void OnDeserializeTag(object sender, SerializeTagEventArgs e)
        {
            // Improve the deserialization performance of ModelBuilder model loading.
            e.Handled = (e == null) || ((e.PropertyName != "Id") &&
                    ((e.Object is ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBLink) ||
                    (e.Object is MindFusion.Diagramming.Wpf.Diagram) ||
                    !((e.Object is ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.MBNode) ||
                    (e.Object is MindFusion.Diagramming.Wpf.ShapeNode))));

            // The diagram's own tag is decoded as MBOptionSettings and stored as Tag. LoadFromXml
            // falls back to it when no MBProperties element exists.
            if ((e.Object == this) && (e.PropertyName == "Tag"))
            {
                var result = NRBFDeserializer.Deserialize(e.Representation.InnerXml, typeof(MBOptionSettings));
                var data = result.Item1;
                e.Tag = data;
            }
        }

        public override void LoadFromXml(XmlDocument document)
        {
            // The handler must be attached before base.LoadFromXml so it sees each tag during the
            // load. Remove-then-add keeps a single subscription.
            _isLoading = true;
            DeserializeTag -= OnDeserializeTag;
            DeserializeTag += OnDeserializeTag;
            base.LoadFromXml(document);
            // Load MBProperties
            XmlNode propElement = document.DocumentElement.SelectSingleNode("MBProperties");
            // An MBProperties element takes priority. Otherwise the value is Tag as
            // MBOptionSettings, which is null if the tag did not decode to that type.
            MBSettings = (propElement != null) ? ArcGIS.Desktop.Internal.GeoProcessing.MBOptions.XMLDeserialize<MBOptionSettings>((XmlElement)propElement) : Tag as MBOptionSettings;
            // Load MBExProperties
            propElement = document.DocumentElement.SelectSingleNode("MBExProperties");
            // Without an MBExProperties element this becomes null; SaveToXml replaces null with a
            // default object, but Init would throw on it.
            MBExSettings = (propElement != null) ? ArcGIS.Desktop.Internal.GeoProcessing.MBOptions.XMLDeserialize<MBExtendedOptionSettings>((XmlElement)propElement) : null;
            _isLoading = false;
            ClearValue(DiagramUIAutomation.LinkHeadShapeProperty);  // get rid of MindFusion link head special-case handling.
            ClearValue(DiagramUIAutomation.LinkHeadShapeSizeProperty);
        }

        /// <summary>
        /// Returns name unchanged if no node has that Id, otherwise name plus the smallest positive
        /// integer not yet used. A null or empty name becomes GENID first.
        /// </summary>
        public string CreateNewId(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                name = "GENID";
            }

            // This is a lazy query, so each Contains call enumerates Nodes again. A non-string Id
            // yields null, which never matches a name.
            var IdList = Nodes.Select(n => n.Id as string);

            // first try without the index
            if (!IdList.Contains(name))
            {
                return name;
            }
            // try the count +1, +2, +3, ....
            var c = IdList.Count() + 1;
            var index = Enumerable.Range(1, c).First(i => !IdList.Contains(name + i));

            return $"{name}{index}";
        }


        /// <summary>
        /// Returns a new list of the current node Ids, with non-string Ids as null; later changes
        /// to Nodes do not affect it.
        /// </summary>
        internal List<string> GenerateIdSet()
        {
            return Nodes.Select(n => n.Id as string).ToList();
        }
    }
}
