namespace QuaneniaSoftware.Windows.Controls.Bars {

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml;
	using System.Xml.Linq;

	/// <summary>
	/// Represents a serializer on <see cref="DockableToolBarHost"/>.
	/// </summary>
	/// <remarks>
	/// <p>This class is used to serialize or deserialize a <see cref="DockableToolBarHost"/>.</p>
	/// </remarks>
	public class DockableToolBarSerializer {

		/// <summary>
		/// This is written as the root element's Version attribute.
		/// </summary>
		private const int CurrentFormatVersion = 1;

		private const string AttributeNameVersion = "Version";

		private const string CommentHeading = " Contoso WPF Bars - Dockable toolbar layout (contoso.example) ";

		private const string NodeNameKey = "Key";
		private const string NodeNameProperties = "Properties";
		private const string NodeNameRoot = "DockableToolBarHost";
		private const string NodeNameToolBar = "ToolBar";
		private const string NodeNameToolBars = "ToolBars";

		private static XmlReader CreateXmlReader(string xml) {
			return XmlReader.Create(new System.IO.StringReader(xml), CreateXmlReaderSettings());
		}

		private static XmlReaderSettings CreateXmlReaderSettings() {
			var readerSettings = new XmlReaderSettings();
			// CloseInput lets disposing the reader also dispose the StringReader it wraps.
			readerSettings.CloseInput = true;
			// Comments are ignored when reading, so the heading comment written by Serialize has
			// no effect on loading.
			readerSettings.IgnoreComments = true;
			readerSettings.IgnoreProcessingInstructions = true;
			readerSettings.IgnoreWhitespace = true;

			return readerSettings;
		}

		private static XmlWriter CreateXmlWriter(StringBuilder buffer) {
			return XmlWriter.Create(buffer, CreateXmlWriterSettings());
		}

		private static XmlWriterSettings CreateXmlWriterSettings() {
			var writerSettings = new XmlWriterSettings();
			// OmitXmlDeclaration leaves the declaration out even though Serialize calls
			// WriteStartDocument. The output therefore starts with the heading comment.
			writerSettings.OmitXmlDeclaration = true;
			writerSettings.Indent = true;
			writerSettings.IndentChars = "\t";

			return writerSettings;
		}

		private void ReadDockableToolBarHostElement(XElement hostElement, DockableToolBarHost host, DockableToolBarSerializerOptions options) {
			foreach (var element in hostElement.Elements()) {
				if (element.Name.LocalName == NodeNameToolBars)
					this.ReadToolBarsElement(element, host, options);
			}
		}

		private void ReadToolBarElement(XElement toolBarElement, DockableToolBarHost host, DockableToolBarSerializerOptions options) {
			DockableToolBar toolBar = null;

			foreach (var element in toolBarElement.Elements()) {
				var elementName = element.Name.LocalName;

				switch (elementName) {
					case NodeNameKey:
						var key = element.Value;
						// Every child whose key matches, ignoring case, overwrites toolBar, so
						// when keys repeat the last match wins. If no child matches, toolBar stays
						// null and the Properties element that follows is skipped.
						BarsHelper.ExecuteOnItemsControlChildren(host, (DockableToolBar t) => {
							if (string.Compare(t.Key, key, StringComparison.OrdinalIgnoreCase) == 0)
								toolBar = t;
						});
						break;
					case NodeNameProperties:
						// The Key element has to come before Properties within a ToolBar element.
						// If Properties comes first it is ignored, because no toolbar has been
						// matched yet.
						if (toolBar != null)
							this.ReadToolBarPropertiesElement(element, toolBar, options);
						break;
				}
			}
		}

		private void ReadToolBarPropertiesElement(XElement propertiesElement, DockableToolBar toolBar, DockableToolBarSerializerOptions options) {
			// Since IsFloating and FloatingLocation are dependent on each other (you don't want to set FloatingLocation after float), we need to separate out this
			// logic and handle it at the end

			var wasFloating = toolBar.IsFloating;
			// These values are captured before any property element is applied, so the check after
			// the loop can tell whether this restore moved a floating toolbar.
			var floatingLocation = toolBar.FloatingLocation;

			foreach (var element in propertiesElement.Elements())
				this.ReadToolBarPropertyElement(element, toolBar, options);

			// Float() runs again only when the toolbar was floating before and after the
			// properties were applied and its FloatingLocation changed. A toolbar that goes from
			// docked to floating here is not floated a second time, and one that stays put keeps
			// its window.
			if ((wasFloating) && (toolBar.IsFloating) && (floatingLocation != toolBar.FloatingLocation))
				toolBar.Float();
		}

		private void ReadToolBarPropertyElement(XElement propertyElement, DockableToolBar toolBar, DockableToolBarSerializerOptions options) {
			if (!propertyElement.HasElements) {
				var name = propertyElement.Name.LocalName;
				var value = propertyElement.Value;

				this.SetSerializedToolBarProperty(toolBar, name, value, options);
			}
		}

		private void ReadToolBarsElement(XElement toolBarsElement, DockableToolBarHost host, DockableToolBarSerializerOptions options) {
			foreach (var element in toolBarsElement.Elements()) {
				if (element.Name.LocalName == NodeNameToolBar)
					this.ReadToolBarElement(element, host, options);
			}
		}

		private void WriteDockableToolBarHostNode(XmlWriter writer, DockableToolBarHost host, DockableToolBarSerializerOptions options) {
			writer.WriteStartElement(NodeNameRoot);
			writer.WriteAttributeString(AttributeNameVersion, CurrentFormatVersion.ToString());
			this.WriteToolBarsNode(writer, host, options);
			writer.WriteEndElement();
		}

		private static void WriteProperties(XmlWriter writer, IEnumerable<KeyValuePair<string, string>> properties) {
			if (properties != null) {
				// The Properties element is opened lazily, so a toolbar with no enumerated
				// properties gets no empty Properties element. The enumeration is also run only
				// once here.
				var hasStartElement = false;

				foreach (var entry in properties) {
					if (!hasStartElement) {
						writer.WriteStartElement(NodeNameProperties);
						hasStartElement = true;
					}

					WriteProperty(writer, entry.Key, entry.Value);
				}

				if (hasStartElement)
					writer.WriteEndElement();
			}
		}

		private static void WriteProperty(XmlWriter writer, string name, string value) {
			// A property whose value is null or empty produces no element at all. On restore that
			// property then keeps its current value.
			if (!string.IsNullOrEmpty(value)) {
				writer.WriteStartElement(name);
				writer.WriteString(value);
				writer.WriteEndElement();
			}
		}

		private void WriteToolBarsNode(XmlWriter writer, DockableToolBarHost host, DockableToolBarSerializerOptions options) {
			// The ToolBars element is opened lazily in the same way, so a host with no
			// DockableToolBar children writes only the root element.
			var hasStartElement = false;

			BarsHelper.ExecuteOnItemsControlChildren(host, (DockableToolBar toolBar) => {
				if (!hasStartElement) {
					writer.WriteStartElement(NodeNameToolBars);
					hasStartElement = true;
				}

				this.WriteToolBarNode(writer, toolBar, options);
			});

			if (hasStartElement)
				writer.WriteEndElement();
		}

		private void WriteToolBarNode(XmlWriter writer, DockableToolBar toolBar, DockableToolBarSerializerOptions options) {
			writer.WriteStartElement(NodeNameToolBar);
			writer.WriteElementString(NodeNameKey, toolBar.Key);

			this.WriteToolBarPropertiesNode(writer, toolBar, options);

			writer.WriteEndElement();
		}

		private void WriteToolBarPropertiesNode(XmlWriter writer, DockableToolBar toolBar, DockableToolBarSerializerOptions options) {
			WriteProperties(writer, this.GetSerializedToolBarProperties(toolBar, options));
		}

		/// <summary>
		/// Deserializes the <see cref="DockableToolBarHost"/> by updating all options found in the specified XML.
		/// </summary>
		/// <param name="host">A <see cref="DockableToolBarHost"/>.</param>
		/// <param name="xml">The XML data.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="host"/> is <c>null</c>.</exception>
		/// <exception cref="System.ArgumentException"><paramref name="xml"/> is not valid.</exception>
		public void Deserialize(DockableToolBarHost host, string xml) {
			this.Deserialize(host, xml, DockableToolBarSerializerOptions.All);
		}

		/// <summary>
		/// Deserializes the <see cref="DockableToolBarHost"/> by updating all options found in the specified XML.
		/// </summary>
		/// <param name="host">A <see cref="DockableToolBarHost"/>.</param>
		/// <param name="xml">The XML data.</param>
		/// <param name="options">The options to be deserialized.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="host"/> is <c>null</c>.</exception>
		/// <exception cref="System.ArgumentException"><paramref name="xml"/> is not valid.</exception>
		public void Deserialize(DockableToolBarHost host, string xml, DockableToolBarSerializerOptions options) {
			if (host == null)
				throw new ArgumentNullException(nameof(host));

			// With None nothing could be applied, so the XML is not even parsed and no parse error
			// can be thrown.
			if (options == DockableToolBarSerializerOptions.None)
				return;

			using (var reader = CreateXmlReader(xml)) {
				// XDocument.Load throws if the xml is malformed or contains no root element.
				var doc = XDocument.Load(reader);
				// A document whose root element is not DockableToolBarHost is ignored without
				// error. The Version attribute is not checked when reading.
				if (doc.Root.Name.LocalName == NodeNameRoot)
					this.ReadDockableToolBarHostElement(doc.Root, host, options);
			}
		}

		/// <summary>
		/// Returns an <see cref="IEnumerable&lt;T&gt;"/> of serialized toolbar properties for the specified <see cref="DockableToolBar"/>.
		/// </summary>
		/// <param name="toolBar">The <see cref="DockableToolBar"/>.</param>
		/// <param name="options">The options that were used to serialize the toolbar property values.</param>
		/// <returns>An <see cref="IEnumerable&lt;T&gt;"/> of serialized toolbar properties for the specified <see cref="DockableToolBar"/>.</returns>
		protected virtual IEnumerable<KeyValuePair<string, string>> GetSerializedToolBarProperties(DockableToolBar toolBar, DockableToolBarSerializerOptions options) {
			if (options.HasFlag(DockableToolBarSerializerOptions.Placement))
				yield return new KeyValuePair<string, string>("Placement", toolBar.Placement.ToString());

			if (options.HasFlag(DockableToolBarSerializerOptions.LineIndex))
				yield return new KeyValuePair<string, string>("LineIndex", toolBar.LineIndex.ToString());

			if (options.HasFlag(DockableToolBarSerializerOptions.SortOrder))
				yield return new KeyValuePair<string, string>("SortOrder", toolBar.SortOrder.ToString());

			if (options.HasFlag(DockableToolBarSerializerOptions.Offset))
				yield return new KeyValuePair<string, string>("Offset", toolBar.Offset.ToString());

			if (options.HasFlag(DockableToolBarSerializerOptions.FloatingLocation))
				yield return new KeyValuePair<string, string>("FloatingLocation", toolBar.FloatingLocation.ToString(System.Globalization.CultureInfo.InvariantCulture));

			if (options.HasFlag(DockableToolBarSerializerOptions.IsVisible))
				yield return new KeyValuePair<string, string>("IsVisible", (toolBar.Visibility == Visibility.Visible).ToString());

			if (options.HasFlag(DockableToolBarSerializerOptions.IsFloating))
				yield return new KeyValuePair<string, string>("IsFloating", toolBar.IsFloating.ToString());
		}

		/// <summary>
		/// Serializes the <see cref="DockableToolBarHost"/> into XML.
		/// </summary>
		/// <param name="host">A <see cref="DockableToolBarHost"/>.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="host"/> is <c>null</c>.</exception>
		/// <returns>The XML.</returns>
		public string Serialize(DockableToolBarHost host) {
			return this.Serialize(host, DockableToolBarSerializerOptions.All);
		}

		/// <summary>
		/// Serializes the <see cref="DockableToolBarHost"/> into XML.
		/// </summary>
		/// <param name="host">A <see cref="DockableToolBarHost"/>.</param>
		/// <param name="options">The options to be serialized.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="host"/> is <c>null</c>.</exception>
		/// <returns>The XML.</returns>
		public string Serialize(DockableToolBarHost host, DockableToolBarSerializerOptions options) {
			if (host == null)
				throw new ArgumentNullException(nameof(host));

			var buffer = new StringBuilder();
			using (var writer = CreateXmlWriter(buffer)) {
				writer.WriteStartDocument();
				writer.WriteComment(CommentHeading);
				this.WriteDockableToolBarHostNode(writer, host, options);
				writer.WriteEndDocument();
				// Flush must run before reading the buffer. Otherwise text still held by the
				// writer would be missing from the returned string.
				writer.Flush();

				return buffer.ToString();
			}
		}

		/// <summary>
		/// Sets the specified serialized <see cref="DockableToolBar"/> property.
		/// </summary>
		/// <param name="toolBar">The <see cref="DockableToolBar"/>.</param>
		/// <param name="name">The property name.</param>
		/// <param name="value">The property value.</param>
		/// <param name="options">The options that were used to serialize the toolbar property values.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="toolBar"/> is <c>null</c>.</exception>
		protected virtual void SetSerializedToolBarProperty(DockableToolBar toolBar, string name, string value, DockableToolBarSerializerOptions options) {
			if (toolBar == null)
				throw new ArgumentNullException(nameof(toolBar));

			switch (name) {
				case "Placement":
					if (options.HasFlag(DockableToolBarSerializerOptions.Placement)) {
						// Each case applies a value only when its option flag is set and the text
						// parses. Unknown names and unparsable values leave the toolbar untouched,
						// so a partial or hand-edited layout still restores what it can.
						if (Enum.TryParse(value, out Dock d))
							toolBar.Placement = d;
					}
					break;
				case "LineIndex":
					if (options.HasFlag(DockableToolBarSerializerOptions.LineIndex)) {
						if (int.TryParse(value, out var i))
							toolBar.LineIndex = i;
					}
					break;
				case "SortOrder":
					if (options.HasFlag(DockableToolBarSerializerOptions.SortOrder)) {
						if (int.TryParse(value, out var i))
							toolBar.SortOrder = i;
					}
					break;
				case "Offset":
					if (options.HasFlag(DockableToolBarSerializerOptions.Offset)) {
						if (int.TryParse(value, out var i))
							toolBar.Offset = i;
					}
					break;
				case "IsFloating":
					if (options.HasFlag(DockableToolBarSerializerOptions.IsFloating)) {
						if (bool.TryParse(value, out var b))
							toolBar.IsFloating = b;
					}
					break;
				case "IsVisible":
					if (options.HasFlag(DockableToolBarSerializerOptions.IsVisible)) {
						if (bool.TryParse(value, out var b))
							toolBar.Visibility = b ? Visibility.Visible : Visibility.Collapsed;
					}
					break;
				case "FloatingLocation":
					if (options.HasFlag(DockableToolBarSerializerOptions.FloatingLocation)) {
						try {
							// Point.Parse throws on malformed text. The empty catch means a bad
							// location leaves the current FloatingLocation unchanged and the rest
							// of the properties still load.
							toolBar.FloatingLocation = Point.Parse(value);
						}
						catch { }
					}
					break;
			}
		}
	}
}
