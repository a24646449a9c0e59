using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using QuaneniaSoftware.Windows.Themes;
using System.Collections.Generic;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Provides functionality to serialize and deserialize the layout of a <see cref="Ribbon"/>.
	/// </summary>
	public class RibbonSerializer {
		/// <summary>
		/// Written as the Version attribute of the root; reading does not check it.
		/// </summary>
		private const int CurrentFormatVersion = 1;
		private const string AttributeNameVersion = "Version";
		private const string CommentHeading = " Quanenia WPF Bars - Ribbon layout (vendor.example) ";
		private const string NodeNameKey = "Key";
		private const string NodeNameProperties = "Properties";
		private const string NodeNameQuickAccessToolBarItems = "QuickAccessToolBarItems";
		private const string NodeNameRoot = "Ribbon";
		private const string NodeNameUnsupportedItem = "UnsupportedItem";

		/// <summary>
		/// CloseInput on the settings makes disposing the reader also dispose the StringReader.
		/// </summary>
		private static XmlReader CreateXmlReader(string xml) {
			// Create the reader - auto-dispose
			return XmlReader.Create(new StringReader(xml), CreateXmlReaderSettings());
		}

		/// <summary>
		/// Comments, processing instructions and whitespace are skipped, so the heading comment
		/// written on save never reaches the reader.
		/// </summary>
		private static XmlReaderSettings CreateXmlReaderSettings() {
			return new XmlReaderSettings() {
				CloseInput = true,
				IgnoreComments = true,
				IgnoreProcessingInstructions = true,
				IgnoreWhitespace = true
			};
		}

		private static XmlWriter CreateXmlWriter(StringBuilder buffer) {
			return XmlWriter.Create(buffer, CreateXmlWriterSettings());
		}

		/// <summary>
		/// Tab indentation without an XML declaration keeps the saved text compact and readable.
		/// </summary>
		private static XmlWriterSettings CreateXmlWriterSettings() {
			return new XmlWriterSettings() {
				OmitXmlDeclaration = true,
				Indent = true,
				IndentChars = "\t"
			};
		}

		/// <summary>
		/// Unknown child elements are skipped so files with newer sections still load.
		/// </summary>
		private void ReadRibbonElement(XElement ribbonElement, Ribbon ribbon, RibbonSerializerOptions options) {
			// Read child elements
			foreach (var child in ribbonElement.Elements()) {
				switch (child.Name.LocalName) {
					case NodeNameProperties:
						this.ReadRibbonPropertiesElement(child, ribbon, options);
						break;
					case NodeNameQuickAccessToolBarItems:
						this.ReadQuickAccessToolBarItemsElement(child, ribbon, options);
						break;
					default:
						// Ignore unsupported nodes for forward compatibility
						break;
				}
			}
		}

		private void ReadRibbonPropertiesElement(XElement propertiesElement, Ribbon ribbon, RibbonSerializerOptions options) {
			// Read properties
			foreach (var child in propertiesElement.Elements()) {
				ReadRibbonPropertyElement(child, ribbon, options);
			}
		}

		/// <summary>
		/// Property elements with child elements are ignored; only simple text values are applied.
		/// </summary>
		private void ReadRibbonPropertyElement(XElement propertyElement, Ribbon ribbon, RibbonSerializerOptions options) {
			// Ignore unsupported nested elements for forward compatibility
			if (!propertyElement.HasElements) {
				// Get name/value
				var name = propertyElement.Name.LocalName;
				var value = propertyElement.Value;

				// Set standard layout property
				this.SetSerializedRibbonProperty(ribbon, name, value, options);
			}
		}

		private void ReadQuickAccessToolBarItemsElement(XElement quickAccessToolBarItemsElement, Ribbon ribbon, RibbonSerializerOptions options) {
			// Clearing happens before any key is read, so a file with an empty items element still
			// leaves the toolbar empty.
			if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarItems)) {
				// Clear the items
				if (!TryClearQuickAccessToolBarItems(ribbon.QuickAccessToolBar))
					throw new InvalidOperationException("Unable to restore Quick Access ToolBar items because the current collection of items could not be cleared. Ensure the 'RibbonQuickAccessToolBar.ItemsSource' supports modification and/or remove the 'RibbonSerializerOptions.QuickAccessToolBarItems' option when deserializing.");

				// Read item keys
				foreach (var child in quickAccessToolBarItemsElement.Elements()) {
					// Keys that cannot be added and UnsupportedItem elements are skipped without
					// error.
					TryRestoreQuickAccessToolBarItem(child, ribbon);
				}
			}
		}

		/// <summary>
		/// Empty keys are rejected before reaching the toolbar.
		/// </summary>
		private static bool TryAddQuickAccessToolBarElement(string key, Ribbon ribbon) {
			return (!string.IsNullOrEmpty(key) && ribbon.QuickAccessToolBar.TryAddElement(key));
		}

		private static bool TryRestoreQuickAccessToolBarItem(XElement itemElement, Ribbon ribbon) {
			if (itemElement.Name.LocalName == NodeNameKey) {
				var key = itemElement.Value;
				if (!string.IsNullOrEmpty(key))
					return TryAddQuickAccessToolBarElement(key, ribbon);
			}
			return false;
		}

		private static bool TryClearQuickAccessToolBarItems(RibbonQuickAccessToolBar qat) {
			return qat.TryClearItems();
		}

		/// <summary>
		/// The Properties element is opened lazily so an empty property sequence writes nothing at
		/// all.
		/// </summary>
		private static void WriteProperties(XmlWriter writer, IEnumerable<KeyValuePair<string, string>> properties) {
			if (properties != null) {
				var hasWrittenPropertiesElement = false;
				foreach (var pair in properties) {
					// Write properties element if any properties were found
					if (!hasWrittenPropertiesElement) {
						writer.WriteStartElement(NodeNameProperties);
						hasWrittenPropertiesElement = true;
					}

					WriteProperty(writer, pair.Key, pair.Value);
				}

				if (hasWrittenPropertiesElement)
					writer.WriteEndElement();
			}
		}

		private static void WriteProperty(XmlWriter writer, string name, string value) {
			// Empty values are omitted, which on reading leaves that property at its current
			// value.
			if (!string.IsNullOrEmpty(value)) {
				writer.WriteStartElement(name);
				writer.WriteString(value);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// An item without a key is written as UnsupportedItem, which the reader skips, so it is
		/// not restored.
		/// </summary>
		private void WriteQuickAccessToolBarItem(XmlWriter writer, Ribbon ribbon, object item, RibbonSerializerOptions options) {
			if (item == null)
				return;

			// Attempt to get the key
			var key = GetQuickAccessToolBarItemKey(ribbon, item);

			// Write key
			if (!string.IsNullOrEmpty(key)) {
				writer.WriteStartElement(NodeNameKey);
				writer.WriteString(key);
				writer.WriteEndElement();
			}
			// Write unsupported item type
			else {
				// Write unsupported type (for verbosity and form some traceability)
				writer.WriteStartElement(NodeNameUnsupportedItem);
				// Falls back to the type name when ToString returns null.
				writer.WriteString(item.ToString() ?? item.GetType().ToString());
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// The items element is written whenever the option is set, even when the toolbar has no items.
		/// </summary>
		private void WriteQuickAccessToolBarItemsNode(XmlWriter writer, Ribbon ribbon, RibbonSerializerOptions options) {
			if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarItems)) {
				writer.WriteStartElement(NodeNameQuickAccessToolBarItems);
				foreach (var item in ribbon.QuickAccessToolBar.Items)
					this.WriteQuickAccessToolBarItem(writer, ribbon, item, options);

				writer.WriteEndElement();
			}
		}

		private void WriteRibbonNode(XmlWriter writer, Ribbon ribbon, RibbonSerializerOptions options) {
			writer.WriteStartElement(NodeNameRoot);
			writer.WriteAttributeString(AttributeNameVersion, CurrentFormatVersion.ToString());

			this.WriteRibbonPropertiesNode(writer, ribbon, options);
			this.WriteQuickAccessToolBarItemsNode(writer, ribbon, options);

			writer.WriteEndElement();
		}

		private void WriteRibbonPropertiesNode(XmlWriter writer, Ribbon ribbon, RibbonSerializerOptions options) {
			WriteProperties(writer, this.GetSerializedRibbonProperties(ribbon, options));
		}

		/// <summary>
		/// Deserializes the <paramref name="xml"/> and sets the properties on the <paramref name="ribbon"/>.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> to which the <paramref name="xml"/> settings will be restored.</param>
		/// <param name="xml">The serialized XML layout information.</param>
		/// <exception cref="XmlException"></exception>
		public void Deserialize(Ribbon ribbon, string xml) {
			// Restores all supported parts of the layout.
			this.Deserialize(ribbon, xml, RibbonSerializerOptions.All);
		}

		/// <summary>
		/// Deserializes the <paramref name="xml"/> and sets the properties on <paramref name="ribbon"/> according to the specified <see cref="RibbonSerializerOptions"/>.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> to which the <paramref name="xml"/> settings will be restored.</param>
		/// <param name="xml">The serialized XML layout information.</param>
		/// <param name="options">An instance of <see cref="RibbonSerializerOptions"/> that provides additional deserialization options.</param>
		/// <exception cref="XmlException"></exception>
		public void Deserialize(Ribbon ribbon, string xml, RibbonSerializerOptions options) {
			if (ribbon == null)
				throw new ArgumentNullException(nameof(ribbon));

			// With no options nothing is restored, and the XML is not parsed or checked.
			if (options == RibbonSerializerOptions.None)
				return;

			// Wrap in a using because we want to close input stream so that reader doesn't attempt to read until EOS (i.e. get more input)
			using (var reader = CreateXmlReader(xml)) {
				// Read document
				XDocument document = XDocument.Load(reader);
				// A document whose root is not Ribbon is ignored without error.
				if (document.Root.Name.LocalName == NodeNameRoot)
					this.ReadRibbonElement(document.Root, ribbon, options);
			}
		}

		/// <summary>
		/// Gets the key to use when serializing an item in the Quick Access ToolBar.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> instance whose Quick Access ToolBar contains the <paramref name="item"/>.</param>
		/// <param name="item">The item to be serialized.</param>
		/// <returns>The key for the item of <see langword="null"/> if a key was not found.</returns>
		protected virtual string GetQuickAccessToolBarItemKey(Ribbon ribbon, object item) {
			// Try to get user specified key
			var key = BarKeyedObjectResolver.GetObjectKey(item);

			// If a key was not found for a data item, check the container generated for it
			if ((key == null) && !(item is DependencyObject) && ribbon.QuickAccessToolBar.Items.Contains(item)) {
				var container = ribbon.QuickAccessToolBar.ItemContainerGenerator.ContainerFromItem(item);
				if (container != null)
					key = BarControlService.GetKey(container);
			}

			return key;
		}

		/// <summary>
		/// Gets the current state of the layout for the <see cref="Ribbon"/> serialized into a sequence of property name/value pairs.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> instance whose layout will be serialized.</param>
		/// <param name="options">An instance of <see cref="RibbonSerializerOptions"/> that specifies which properties to retrieve.</param>
		/// <returns>A sequence of property name/value pairs for the serialized <see cref="Ribbon"/> layout.</returns>
		protected virtual IEnumerable<KeyValuePair<string, string>> GetSerializedRibbonProperties(Ribbon ribbon, RibbonSerializerOptions options) {
			// Serialize properties

			if (options.HasFlag(RibbonSerializerOptions.LayoutMode))
				yield return new KeyValuePair<string, string>("LayoutMode", ribbon.LayoutMode.ToString());

			// XmlConvert writes "true"/"false", which bool.TryParse accepts when reading back.
			if (options.HasFlag(RibbonSerializerOptions.MinimizedState))
				yield return new KeyValuePair<string, string>("IsMinimized", XmlConvert.ToString(ribbon.IsMinimized));

			if (options.HasFlag(RibbonSerializerOptions.UserInterfaceDensity))
				yield return new KeyValuePair<string, string>("UserInterfaceDensity", ribbon.UserInterfaceDensity.ToString());

			if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarAllowLabels))
				yield return new KeyValuePair<string, string>("AllowLabelsOnQuickAccessToolBar", XmlConvert.ToString(ribbon.AllowLabelsOnQuickAccessToolBar));

			if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarLocation))
				yield return new KeyValuePair<string, string>("QuickAccessToolBarLocation", ribbon.QuickAccessToolBarLocation.ToString());

			if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarMode))
				yield return new KeyValuePair<string, string>("QuickAccessToolBarMode", ribbon.QuickAccessToolBarMode.ToString());
		}

		/// <summary>
		/// Serializes the current layout of the <paramref name="ribbon"/>.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> that should be serialized.</param>
		/// <returns>XML data.</returns>
		public string Serialize(Ribbon ribbon) {
			// Saves all supported parts of the layout.
			return this.Serialize(ribbon, RibbonSerializerOptions.All);
		}

		/// <summary>
		/// Serializes the current layout of the <paramref name="ribbon"/> according to the specified <see cref="RibbonSerializerOptions"/>.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> that should be serialized.</param>
		/// <param name="options">An instance of <see cref="RibbonSerializerOptions"/> that specifies various serialization options.</param>
		/// <returns>XML data.</returns>
		public string Serialize(Ribbon ribbon, RibbonSerializerOptions options) {

			if (ribbon == null)
				throw new ArgumentNullException(nameof(ribbon));

			var buffer = new StringBuilder();
			// The result is read after Flush, because the writer buffers output until flushed.
			using (var writer = CreateXmlWriter(buffer)) {
				writer.WriteStartDocument();

				// Write a comment heading stating where this code is from since the serialized XML as an ancillary value beyond just persisting the data
				// Also, we ignore comments on parsing
				writer.WriteComment(CommentHeading);

				// Write root node
				this.WriteRibbonNode(writer, ribbon, options);

				writer.WriteEndDocument();
				writer.Flush();

				return buffer.ToString();
			}
		}

		/// <summary>
		/// Sets the property on the <paramref name="ribbon"/> to the specified <paramref name="value"/>.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/> on which the property should be set.</param>
		/// <param name="name">The name of the property to be set.</param>
		/// <param name="value">The value of the property to be set.</param>
		/// <param name="options">An instance of <see cref="RibbonSerializerOptions"/> that specifies which properties may be set.</param>
		protected virtual void SetSerializedRibbonProperty(Ribbon ribbon, string name, string value, RibbonSerializerOptions options) {
			if (ribbon == null)
				throw new ArgumentNullException(nameof(ribbon));

			// Deserialize properties
			switch (name) {
				case "LayoutMode":
					if (options.HasFlag(RibbonSerializerOptions.LayoutMode) && Enum.TryParse(value, out RibbonLayoutMode layoutMode))
						ribbon.LayoutMode = layoutMode;
					break;
				case "IsMinimized":
					if (options.HasFlag(RibbonSerializerOptions.MinimizedState) && bool.TryParse(value, out bool isMinimized))
						ribbon.IsMinimized = isMinimized;
					break;
				case "UserInterfaceDensity":
					if (options.HasFlag(RibbonSerializerOptions.UserInterfaceDensity) && Enum.TryParse(value, out UserInterfaceDensity userInterfaceDensity))
						ribbon.UserInterfaceDensity = userInterfaceDensity;
					break;
				case "AllowLabelsOnQuickAccessToolBar":
					if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarAllowLabels) && bool.TryParse(value, out bool allowLabels))
						ribbon.AllowLabelsOnQuickAccessToolBar = allowLabels;
					break;
				case "QuickAccessToolBarLocation":
					if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarLocation) && Enum.TryParse(value, out RibbonQuickAccessToolBarLocation qatLocation))
						ribbon.QuickAccessToolBarLocation = qatLocation;
					break;
				case "QuickAccessToolBarMode":
					if (options.HasFlag(RibbonSerializerOptions.QuickAccessToolBarMode) && Enum.TryParse(value, out RibbonQuickAccessToolBarMode qatMode))
						ribbon.QuickAccessToolBarMode = qatMode;
					break;
			}
		}
	}
}
