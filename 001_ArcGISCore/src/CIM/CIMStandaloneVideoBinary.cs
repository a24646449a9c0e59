/*
 * Adds the binary form of the standalone video definition: a fixed class GUID and a pair of
 * methods that write and read the fields by position. Serialize can put the GUID first and then
 * writes the base data with the base's own identifier turned off. Deserialize starts reading at
 * the base data and does not read that GUID itself.
 */
using System;
using System.IO;

using ArcGIS.Core.Geometry;

using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public partial class CIMStandaloneVideo : CIMDefinition
	{
		/// <summary>
		/// This fixed identifier is written ahead of the data when Serialize is called with
		/// writeCLSID set to true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("46a3f1d9-3d80-4b43-9acc-472f873a86ba");

		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The as cast yields null if the object read is of another type, which leaves the
			// field empty instead of throwing.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMVideoDataConnection;
			_footprintColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_elapsedTime = reader.ReadDouble();
			// True is passed as the default to the bool reader for both flags, matching the field
			// initializers.
			_visibility = BinaryUtil.ReadVariantBool(reader, true);
			_expanded = BinaryUtil.ReadVariantBool(reader, true);
			_frameCenterGraphic = BinaryUtil.ReadCIMObject(reader) as CIMVideoGraphicElement;
			_frameOutlineGraphic = BinaryUtil.ReadCIMObject(reader) as CIMVideoGraphicElement;
			_platformTrailGraphic = BinaryUtil.ReadCIMObject(reader) as CIMVideoGraphicElement;
			_platformPositionGraphic = BinaryUtil.ReadCIMObject(reader) as CIMVideoGraphicElement;
			BinaryUtil.ReadCIMObjectArray(ref _bookmarkIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _exportFrameIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _exportToPPTIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _exportFramesIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _metadataToCSVIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _recordVideoIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _exportSegmentIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _recordSegmentsIndicators, reader);
			_selectedKLVChannels = BinaryUtil.ReadIntArray(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Passing false stops the base class from writing its own identifier, so only this
			// class's GUID can head the data. The writes below must stay in exactly the order that
			// Deserialize reads them.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
			BinaryUtil.WriteCIMObject(_footprintColor, writer);
			writer.Write(_elapsedTime);
			BinaryUtil.WriteVariantBool(_visibility, writer);
			BinaryUtil.WriteVariantBool(_expanded, writer);
			BinaryUtil.WriteCIMObject(_frameCenterGraphic, writer);
			BinaryUtil.WriteCIMObject(_frameOutlineGraphic, writer);
			BinaryUtil.WriteCIMObject(_platformTrailGraphic, writer);
			BinaryUtil.WriteCIMObject(_platformPositionGraphic, writer);
			BinaryUtil.WriteCIMObjectArray(_bookmarkIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_exportFrameIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_exportToPPTIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_exportFramesIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_metadataToCSVIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_recordVideoIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_exportSegmentIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_recordSegmentsIndicators, writer);
			BinaryUtil.WriteSimpleArray(_selectedKLVChannels, writer);
		}
		#endregion
	}
}
