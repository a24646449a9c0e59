/*
 * Wraps an XmlWriter, with indented UTF-8 settings, that targets either a stream or a
 * StringBuilder exposed as Result, and offers helpers that write elements and attributes.
 * Attribute arguments come as alternating name/value strings, except for WriteStartElemAtt, which
 * takes name=value strings. Callers must balance each start with an end call and call Flush last,
 * because it also closes the writer.
 */
using System.Text;
using System.Xml;

namespace HTMLext.Converters;

public class HtmlWriter
{
	private readonly XmlWriter writer;
	private StringBuilder result;

	public StringBuilder Result
	{
		get => result;
		set => result = value;
	}

	public XmlWriter Writer => writer;

	private HtmlWriter(XmlWriter writer)
	{
		this.writer = writer;
	}

	private HtmlWriter(XmlWriter writer, StringBuilder result)
	{
		this.writer = writer;
		this.result = result;
	}

	#region Interface methods

	public void Flush()
	{
		Writer.Flush();
		Writer?.Close();
	}

	public static HtmlWriter Create(Stream result)
	{
		return new HtmlWriter(XmlWriter.Create(result, Settings()));
	}

	/// <summary>
	/// The same builder receives the written text and is returned by Result.
	/// </summary>
	public static HtmlWriter CreateStringWriter()
	{
		var result = new StringBuilder();
		return new HtmlWriter(XmlWriter.Create(result, Settings()), result);
	}

	private static XmlWriterSettings Settings()
	{
		return new XmlWriterSettings
		{
			Indent = true,
			IndentChars = "  ",
			OmitXmlDeclaration = false,
			Encoding = Encoding.UTF8
		};
	}

	private static void WriteStartElement(XmlWriter writer, string element, params string[] attributes)
	{
		writer.WriteStartElement(element);
		WriteAttributes(writer, attributes);
	}

	private static void WriteAttributes(XmlWriter writer, params string[] attributes)
	{
		// An odd count writes no attributes at all, not even the complete leading pairs.
		if (attributes == null || attributes.Length % 2 == 1)
		{
			return;
		}

		for (var i = 0; i < attributes.Length / 2; i++)
		{
			writer.WriteAttributeString(attributes[2 * i], attributes[2 * i + 1]);
		}
	}

	public void WriteStartElemAtt(string element, params string[] attributes)
	{
		WriteStartElement(element);
		// Each item is split at '=' into attribute name and value; an item without '=' throws
		// IndexOutOfRangeException.
		foreach (var v in attributes)
		{
			var one = v.Split('=');
			Writer.WriteAttributeString(one[0], one[1]);
		}
	}

	public void WriteStartElement(string element, params string[] attributes)
	{
		WriteStartElement(Writer, element, attributes);
	}

	public void WriteAttributes(params string[] attributes)
	{
		WriteAttributes(Writer, attributes);
	}

	public void WriteEndElement()
	{
		Writer.WriteEndElement();
	}

	public void WriteEndElement(int num)
	{
		// Closes num open elements; zero or a negative count writes nothing.
		while (num-- > 0)
		{
			Writer.WriteEndElement();
		}
	}

	public void WriteRaw(string content)
	{
		Writer.WriteRaw(content);
	}

	public void WriteValue(string content)
	{
		Writer.WriteValue(content);
	}

	/// <summary>
	/// Writes text into the currently open element and then closes it.
	/// </summary>
	public void WriteEndElement(string content)
	{
		Writer.WriteValue(content);
		Writer.WriteEndElement();
	}

	public void WriteEmptyElement(string element)
	{
		WritePlainElement(element, "");
	}

	public void WriteEmptyElement(string element, params string[] attributes)
	{
		WritePlainElement(element, "", attributes);
	}

	public void WritePlainElement(string element, string content, params string[] attributes)
	{
		WriteStartElement(Writer, element, attributes);
		// Empty content skips the text node, so the element is written self-closed.
		if (content.Length > 0)
		{
			Writer.WriteValue(content);
		}

		Writer.WriteEndElement();
	}

	#endregion
}
