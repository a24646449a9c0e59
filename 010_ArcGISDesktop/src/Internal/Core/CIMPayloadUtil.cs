/*
 * Converts CIM objects to and from payloads made by the project service, which carry either a
 * native binary stream or XML text. Reads check the payload's format and choose the binary loader
 * or the XML deserializer. Writes take the format as an argument, with XML as the default, and
 * create the payload through CoreModule.ProjectService. Null input gives null back, and a format
 * outside the two known ones throws ArgumentException.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using System;

namespace ArcGIS.Desktop.Internal.Core
{
	public class CIMPayloadUtil
	{
		public T? Deserialize<T>(ICIMPayload? payload) where T : CIMObject
		{
			if (payload == null)
				return null;
			switch (payload.GetFormat())
			{
				case CIMPayloadFormat.Binary:
					{
						// Binary data is read through a stream view over the payload itself, not
						// through a copy of its bytes.
						var cimObject = BinaryUtil.LoadCIMObject<T?>(new CIMStream(payload.CreateStreamView()));
						//KeepAlive on the payload to ensure C# doesn't release the payload until we are done with the stream.
						System.GC.KeepAlive(payload);
						return cimObject;
					}
				case CIMPayloadFormat.XML:
					return XmlUtil.DeserializeXMLEx<T>(payload.GetXMLString(), false);
				default:
					throw new ArgumentException("Invalid payload format.");
			}
		}

		public T?[]? DeserializeArray<T>(ICIMPayload? payload) where T : CIMObject
		{
			if (payload == null)
				return null;
			switch (payload.GetFormat())
			{
				case CIMPayloadFormat.Binary:
					{
						var cimObjects = BinaryUtil.LoadArrayOfCIMObjects<T>(new CIMStream(payload.CreateStreamView()));
						//KeepAlive on the payload to ensure C# doesn't release the payload until we are done with the stream.
						System.GC.KeepAlive(payload);
						return cimObjects;
					}
				case CIMPayloadFormat.XML:
					return XmlUtil.DeserializeCIMArray<T>(payload.GetXMLString());
					default:
					throw new ArgumentException("Invalid payload format.");
			}
		}

		/// <summary>
		/// Each element goes through the single-payload Deserialize, so a null element leaves a
		/// null entry, and the result keeps the input's length and order.
		/// </summary>
		public T [] Deserialize<T>(ICIMPayload? [] payloads) where T : CIMObject
		{
			if (payloads == null)
				return null;
			var cimObject = new T[payloads.GetLength(0)];
			for (int iPayload = 0; iPayload < payloads.GetLength(0); iPayload++)
			{
				cimObject[iPayload] = Deserialize<T>(payloads[iPayload]);
			}
			return cimObject;
		}

		public ICIMPayload? Serialize(CIMObject? cimObject, CIMPayloadFormat format = CIMPayloadFormat.XML)
		{
			if (cimObject == null)
				return null;
			switch (format)
			{
				case CIMPayloadFormat.Binary:
					var cimStream = BinaryUtil.SaveCIMObject<CIMObject>(cimObject);
					// A binary payload gets the native stream and an empty string for XML, while
					// the XML case passes a null stream, so each payload carries only one form.
					return CoreModule.ProjectService.CreateCIMPayload(cimStream.NativeStream, string.Empty);
				case CIMPayloadFormat.XML:
					string xmlString = XmlUtil.ToXml(cimObject);
					return CoreModule.ProjectService.CreateCIMPayload(null, xmlString);
				default:
					throw new ArgumentException("Invalid payload format.");
			}
		}

		public ICIMPayload SerializeArray(CIMObject[]? cimObjects, CIMPayloadFormat format = CIMPayloadFormat.XML)
		{
			// An empty array is treated like null and gives no payload.
			if (cimObjects == null || cimObjects.Length == 0)
				return null;
			switch (format)
			{
				case CIMPayloadFormat.Binary:
					// The whole array is saved as one stream, so all objects go into a single
					// payload rather than one payload per object.
					var cimStream = BinaryUtil.SaveCIMObject<CIMObject>(cimObjects);
					return CoreModule.ProjectService.CreateCIMPayload(cimStream.NativeStream, string.Empty);
				case CIMPayloadFormat.XML:
					string xmlString = XmlUtil.SerializeCartoXObject(cimObjects);
					return CoreModule.ProjectService.CreateCIMPayload(null, xmlString);
				default:
					throw new ArgumentException("Invalid payload format.");
			}
		}

		public ICIMPayload Create(string xml)
		{
			// Null and empty strings both throw here, unlike the serializers, which return null.
			if (string.IsNullOrEmpty(xml))
				throw new ArgumentException("Requires an XML string.");
			return CoreModule.ProjectService.CreateCIMPayload(null, xml);
		}

		public ICIMPayload Create(byte[] bytes)
		{
			CIMStream nativeStream = new CIMStream();
			nativeStream.Write(bytes, 0, bytes.Length);
			return CoreModule.ProjectService.CreateCIMPayload(nativeStream.NativeStream, String.Empty);
		}

		public ICIMPayload[] Create(string[] xmls)
		{
			// Each string is checked by Create, so a single null or empty element throws and no
			// array is returned.
			var payloads = new ICIMPayload[xmls.GetLength(0)];
			for (int i = 0; i < xmls.GetLength(0); i++)
			{
				payloads[i] = Create(xmls[i]);
			}
			return payloads;
		}
	}
}
