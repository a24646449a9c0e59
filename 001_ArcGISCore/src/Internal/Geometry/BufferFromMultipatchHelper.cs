/*
 * Serializes a multipatch builder into one little-endian byte array through a BinaryWriter over a
 * MemoryStream. The constructor works on a copy of the builder: patches that need fixing are
 * replaced by fixed copies, and null or unfixable patches are dropped. CreateMultipatchBuffer
 * first runs InitializeMultipatchBuilderForExport, which closes patches, totals points and texture
 * points, grows the envelope, numbers each distinct material and sizes the stream from
 * EstimateBufferSize. It then writes the header, part starts, part descriptors, coordinates, Ms,
 * IDs, normals, texture data and materials in that fixed order, with each absent section written
 * as a single zero count. The counters are only ever added to, so each instance should build one
 * buffer.
 */
using ArcGIS.Core.Graphics;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Geometry.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Core.Internal.Geometry
{
  /// <summary>
  /// Holds the fixed builder plus the totals, material tables and writer that one export fills in
  /// and then reads back.
  /// </summary>
  internal class BufferFromMultipatchHelper
  {
		/// <summary>
		/// Material indexes fill the top 16 bits of a patch descriptor, and a patch without a
		/// material is given -1, which masks to 0xFFFF. Capping the count at 0xFFFE keeps real
		/// indexes in 0..0xFFFD, so they never collide with that value.
		/// </summary>
		private static readonly int cMaxMaterialCount = ushort.MaxValue - 1; // 0xfffe

		private readonly MultipatchBuilderEx _builder;
		/// <summary>
		/// Grows with every X, Y, Z and (when HasM) M value of every patch; the XY, Z and M extents
		/// are written in three separate places in the buffer.
		/// </summary>
		private readonly InternalEnvelope _envelope = new InternalEnvelope();
		private int _patchCount;
		private int _pointCount;
		private int _texturePointCount;
		private int _materialCount;
		/// <summary>
		/// Indexes are handed out in order of first appearance, so patches whose materials match
		/// under the dictionary's key equality share one index.
		/// </summary>
		private Dictionary<Material, int> _materialIndexMap = new Dictionary<Material, int>();
		/// <summary>
		/// Keeps the same order as the index map, so _materialList[i] is the material with index i.
		/// </summary>
		private List<BasicMaterial> _materialList = new List<BasicMaterial>();
		/// <summary>
		/// Maps each texture resource that has a texture to the lowest material index using it;
		/// that material writes the texture bytes and later materials only refer to it.
		/// </summary>
		private Dictionary<TextureResource, int> _textureResourceOwningMaterialMap = new Dictionary<TextureResource, int>();
		private MemoryStream _memoryStream;
		private BinaryWriter _shapeBuffer;

		internal BufferFromMultipatchHelper(MultipatchBuilderEx builder)
		{
			// The cast selects the constructor overload taking a SpatialReference; the real
			// reference and attribute flags are copied onto the new builder afterwards.
			var fixedBuilder = new MultipatchBuilderEx((SpatialReference)null);

			fixedBuilder.SpatialReference = builder.SpatialReference;
			fixedBuilder.HasM = builder.HasM;
			fixedBuilder.HasID = builder.HasID;
			fixedBuilder.HasNormals = builder.HasNormals;

			// Patches that need no fixing are added by reference, so later calls such as Close act
			// on the caller's patch objects.
			foreach (Patch patch in builder.Patches)
			{
				if (patch == null)
					continue;

				if (patch.PatchNeedsFixing(builder))
				{
					Patch fixedPatch = new Patch(patch, true);
					// A patch that cannot be fixed is left out, so the buffer can have fewer parts
					// than the source builder.
					if (!Patch.FixPatch(fixedPatch, builder))
						fixedPatch = null;

					if (fixedPatch != null)
					{
						// The fixed copy is given the source patch's material so the material
						// table built during export still includes it.
						fixedPatch.Material = patch.Material;
						fixedBuilder.Patches.Add(fixedPatch);
					}
				}
				else
					fixedBuilder.Patches.Add(patch);
			}

			_builder = fixedBuilder;
		}

		private enum PatchDescriptorEnum
		{
			PartType = 4,
			LevelOfDetail = 10,
			Priority = 6,
			Material = 16
		}

		private enum TextureCompressionType
		{
			None = 2,
			Jpeg = 3,
		}

		internal byte[] CreateMultipatchBuffer()
		{
			// Sets every count, the envelope and the material tables that all later writes depend
			// on, so it must run before anything is written.
			InitializeMultipatchBuilderForExport();

			if ((_patchCount > int.MaxValue) || (_pointCount > int.MaxValue))
				throw new GeometryInvalidBufferSizeException();

			int geometryType = GetMultipatchShapeType();
			_shapeBuffer.Write(geometryType);
			WriteEnvelope();
			_shapeBuffer.Write(_patchCount);
			_shapeBuffer.Write(_pointCount);

			// Part start indexes are running totals of coordinate counts; for example, patches
			// with 4, 3 and 5 points give 0, 4 and 7.
			int index = 0;
			for (int i = 0; i < _patchCount; ++i)
			{
				_shapeBuffer.Write(index);
				index += _builder.Patches[i].Coords.Count;
			}

			for (int i = 0; i < _patchCount; ++i)
			{
				Patch patch = _builder.Patches[i];

				// Stays -1 for a patch without a material. Every non-null material was added to
				// the map during initialization, so the lookup finds it.
				int materialIndex = -1;
        if (patch.Material != null)
				  _materialIndexMap.TryGetValue(patch.Material, out materialIndex);

				int patchDescriptor = MakePatchDescriptor(patch.PatchType, 0, patch.PatchPriority, materialIndex);
				_shapeBuffer.Write(patchDescriptor);
			}

			WriteMultipatchCoordinates();
			WriteMs();
			WriteIDs();
			WriteNormals();

			if (_builder.HasTextureCoords2D)
			{
				// Texture section layout: point count, component count, one start index per patch,
				// then the float pairs.
				_shapeBuffer.Write(_texturePointCount);

				int textureComponents = 2; // 2-component (x, y) array
				_shapeBuffer.Write(textureComponents);

				WriteTextureParts();
				WriteTextureCoordinates();
			}
			else
			{
				// A zero texture point count marks that the section is absent.
				_shapeBuffer.Write(0);
			}

			// Material section layout: count, version, the offset table from
			// WriteMaterialBlockSize, then the material records.
			if (_materialCount > 0)
			{
				_shapeBuffer.Write(_materialCount);

				int materialVersion = 3;
				_shapeBuffer.Write(materialVersion);

				WriteMaterialBlockSize();
				WriteMaterials();
			}
			else
			{
				_shapeBuffer.Write(0);
			}

			return _memoryStream.ToArray();
		}

		private void InitializeMultipatchBuilderForExport()
		{
      // Runs before any counting, so the attribute flags read later come from the builder in its
      // synchronized state.
      _builder.SynchronizeAttributeAwareness();
			_patchCount = _builder.Patches.Count;

			int materialIndex = 0;
			for (int i = 0; i < _patchCount; ++i)
			{
				Patch patch = _builder.Patches[i];

				// Close runs before Coords is counted, so the totals, the envelope and every write
				// after it see each patch in its closed form.
				patch.Close();

				_pointCount += patch.Coords.Count;
				foreach (Coordinate3D coord in patch.Coords)
				{
					_envelope.MergeXY(coord.X, coord.Y);
					_envelope.MergeZ(coord.Z);
				}

				// Ms are merged only when HasM is set, which matches WriteMs writing M values only
				// in that case.
				if (_builder.HasM)
					foreach (double m in patch.Ms)
						_envelope.MergeM(m);

				if (patch.TextureCoords2D != null)
					_texturePointCount += patch.TextureCoords2D.Count;

				if (patch.Material != null && !_materialIndexMap.ContainsKey(patch.Material))
				{
					_materialIndexMap.Add(patch.Material, materialIndex);
					materialIndex++;

					// The cast throws if a patch carries a material that is not a BasicMaterial.
					_materialList.Add((BasicMaterial)patch.Material);
				}
			}

			_materialCount = _materialIndexMap.Count;

			if (_materialCount > cMaxMaterialCount)
				throw new InvalidOperationException(GeometryResources.InvalidMaterialCount);

			for (int i = 0; i < _materialCount; i++)
			{
				// Textures are checked before anything is written, so an invalid texture buffer
				// throws before the stream is even created.
				TextureResource textureResource = _materialList[i].TextureResource;
				if (textureResource != null)
				{
					if ((textureResource.Texture != null) && !textureResource.Texture.Validate())
						throw new InvalidOperationException(GeometryResources.InvalidTextureBuffer);

					// Materials are visited in index order, so the first material that uses a
					// resource becomes its owner. A resource whose Texture is null never enters
					// the map, and its material writes no texture record.
					if ((textureResource.Texture != null) && !_textureResourceOwningMaterialMap.ContainsKey(textureResource))
						_textureResourceOwningMaterialMap.Add(textureResource, i);
				}
			}
		
			long estimatedSize = EstimateBufferSize();
			if (estimatedSize > int.MaxValue)
				throw new GeometryInvalidBufferSizeException();

			// The estimate is only the starting capacity; the stream still grows if more bytes are
			// written than were counted.
			_memoryStream = new MemoryStream((int)estimatedSize);
			_shapeBuffer = new BinaryWriter(_memoryStream);
		}

		private int GetMultipatchShapeType()
		{
			// The base type is 54, with attribute flags set in the high byte. For example, with
			// HasM and materials: 0x36 | 0x80000000 | 0x40000000 | 0x01000000 = 0xC1000036, which
			// is negative as an int but written as the same four bytes.
			uint shapeType = 54u; // multipatch
			shapeType |= 0x80000000u; // has Zs

			if (_builder.HasM)
				shapeType |= 0x40000000u;

			if (_builder.HasID)
				shapeType |= 0x10000000u;

			if (_builder.HasNormals)
				shapeType |= 0x08000000u;

			if (_builder.HasTextureCoords2D)
				shapeType |= 0x04000000u;

			if (_materialCount > 0)
				shapeType |= 0x01000000u;

			return (int)shapeType;
		}

		/// <summary>
		/// Packs four fields into one int: bits 0–3 hold the part type, 4–9 the level of detail,
		/// 10–15 the priority and 16–31 the material index. For example, priority 3 and material 5
		/// give typeValue | 0xC00 | 0x50000. The first term is always zero, and callers pass a
		/// level of detail of 0.
		/// </summary>
		private int MakePatchDescriptor(PatchType patchType, ushort levelOfDetail, int patchPriority, int materialIndex)
		{
			return
				((0 & ((1 << (int)PatchDescriptorEnum.PartType) - 1)) << 0) |
				(((ushort)patchType & ((1 << (int)PatchDescriptorEnum.PartType) - 1)))                    |
				(((levelOfDetail & ((1 << ((int)PatchDescriptorEnum.LevelOfDetail - (int)PatchDescriptorEnum.PartType)) - 1))) << (int)PatchDescriptorEnum.PartType) |
				(((patchPriority & ((1 << (int)PatchDescriptorEnum.Priority) - 1))) << (int)PatchDescriptorEnum.LevelOfDetail) |
				(((materialIndex & ((1 << (int)PatchDescriptorEnum.Material) - 1))) << (int)PatchDescriptorEnum.Material);
		}

		/// <summary>
		/// Writes only the XY extent; the Z extent goes between the XY and Z arrays, and the M
		/// extent goes at the start of the M section.
		/// </summary>
		private void WriteEnvelope()
		{
			_shapeBuffer.Write(_envelope.XMin);
			_shapeBuffer.Write(_envelope.YMin);
			_shapeBuffer.Write(_envelope.XMax);
			_shapeBuffer.Write(_envelope.YMax);
		}

		/// <summary>
		/// Writes every point's X and Y first, then the Z extent, then every point's Z, each in
		/// patch order, so that all three line up with the part start indexes.
		/// </summary>
		private void WriteMultipatchCoordinates()
		{
			// Write XYs.
			if (_pointCount > 0)
			{
				for (int patch = 0; patch < _patchCount; ++patch)
				{
					foreach (var coord3D in _builder.Patches[patch].Coords)
					{
						_shapeBuffer.Write(coord3D.X);
						_shapeBuffer.Write(coord3D.Y);
					}
				}
			}

			// Write Z extent.
			_shapeBuffer.Write(_envelope.ZMin);
			_shapeBuffer.Write(_envelope.ZMax);

			// Write Zs.
			if (_pointCount > 0)
			{
				for (int patch = 0; patch < _patchCount; ++patch)
				{
					foreach (var coord3D in _builder.Patches[patch].Coords)
						_shapeBuffer.Write(coord3D.Z);
				}
			}
		}

		/// <summary>
		/// Reads one M per coordinate, so each patch's Ms must hold at least as many values as its
		/// Coords. Without M values, only a zero count is written.
		/// </summary>
		private void WriteMs()
		{
			if (_builder.HasM)
			{
				_shapeBuffer.Write(_pointCount);
				_shapeBuffer.Write(_envelope.MMin);
				_shapeBuffer.Write(_envelope.MMax);

				for (int patch = 0; patch < _patchCount; ++patch)
				{
					Patch thePatch = _builder.Patches[patch];
					int size = thePatch.Coords.Count;
					for (int j = 0; j < size; j++)
					{
						_shapeBuffer.Write(thePatch.Ms[j]);
					}
				}
			}
			else
				_shapeBuffer.Write(0);
		}

		/// <summary>
		/// Writes one ID per coordinate, taking the count from Coords, so IDs must be at least as
		/// long as Coords.
		/// </summary>
		private void WriteIDs()
		{
			if (_builder.HasID)
			{
				_shapeBuffer.Write(_pointCount);

				for (int patch = 0; patch < _patchCount; ++patch)
				{
					Patch thePatch = _builder.Patches[patch];
					int size = thePatch.Coords.Count;
					for (int j = 0; j < size; j++)
					{
						_shapeBuffer.Write(thePatch.IDs[j]);
					}
				}
			}
			else
				_shapeBuffer.Write(0); // ID size
		}

		/// <summary>
		/// The header count is _pointCount, but each patch writes as many normals as its Normals
		/// list holds, so the two must match. Normals are narrowed to float.
		/// </summary>
		private void WriteNormals()
		{
			if (_builder.HasNormals)
			{
				_shapeBuffer.Write(_pointCount);
				for (int i = 0; i < _patchCount; ++i)
				{
					IList<Coordinate3D> normals = _builder.Patches[i].Normals;
					int normalsCount = normals.Count;
					for (int j = 0; j < normalsCount; ++j)
					{
						_shapeBuffer.Write((float)normals[j].X);
						_shapeBuffer.Write((float)normals[j].Y);
						_shapeBuffer.Write((float)normals[j].Z);
					}
				}
			}
			else
				_shapeBuffer.Write(0);
		}

		/// <summary>
		/// Writes one start index per patch: a 0 first, then running totals of the first
		/// _patchCount - 1 patches. For example, patches with 4, none and 3 texture points give 0,
		/// 4 and 4, so a patch without texture coordinates takes up no range.
		/// </summary>
		private void WriteTextureParts()
		{
			if (!_builder.HasTextureCoords2D)
				return;

			_shapeBuffer.Write(0); // first patch starts at texture index 0
			int totalTextureSize = 0;

			for(int i = 0; i < _patchCount - 1; ++i)
			{
				Patch thePatch = _builder.Patches[i];
				if(thePatch.TextureCoords2D != null)
				{
					totalTextureSize += thePatch.TextureCoords2D.Count;
				}
				_shapeBuffer.Write(totalTextureSize);
			}
		}

		/// <summary>
		/// Writes texture coordinates as float pairs in patch order and skips patches that have
		/// none, matching the ranges written by WriteTextureParts.
		/// </summary>
		private void WriteTextureCoordinates()
		{
			if(!_builder.HasTextureCoords2D)
				return;

			for (int i = 0; i < _patchCount; ++i)
			{
				IList<Coordinate2D> textureCoords = _builder.Patches[i].TextureCoords2D;
				if (textureCoords != null)
				{
					foreach (Coordinate2D coord in textureCoords)
					{						
						_shapeBuffer.Write((float)coord.X);
						_shapeBuffer.Write((float)coord.Y);
					}
				}
			}
		}

		/// <summary>
		/// Writes an offset table with _materialCount + 2 entries. It starts at 4, adds one running
		/// end offset per material and repeats the final total. For example, a color-only material
		/// (4 bytes) followed by a transparency-only one (2 bytes) gives 4, 8, 10, 10. Each
		/// record's size must equal what WriteMaterials actually writes for that material.
		/// </summary>
		private void WriteMaterialBlockSize()
		{
			int materialBlockSize = sizeof(int);
			_shapeBuffer.Write(materialBlockSize);
			int blockSize = materialBlockSize;

			for (int material = 0; material < _materialCount; material++)
			{
				BasicMaterial materialOfInterest = _materialList[material];
				int estimatedMaterialSize = 0;

				if (materialOfInterest.ColorSet == true)
					estimatedMaterialSize += sizeof(byte) * 4; // type flag + r, g, b

				TextureResource textureResource = materialOfInterest.TextureResource;
				if (textureResource != null && _textureResourceOwningMaterialMap.ContainsKey(textureResource))
				{
					if (_textureResourceOwningMaterialMap[textureResource] == material)
					{
						estimatedMaterialSize += (sizeof(byte) * 2 +
																		sizeof(short) * 2 +   // column and row counts
																		sizeof(int) * 2 +     // buffer and compression size
																		((TextureMap)(textureResource.Texture)).Buffer.Length); // texture buffer byte array
					} 
					else
						estimatedMaterialSize += sizeof(byte) + sizeof(int); // type flag + index of material that has the texture resource
				}

				if (materialOfInterest.TransparencyPercentSet == true)
					estimatedMaterialSize += sizeof(byte) * 2; // type flag + transparency level in %

				if (materialOfInterest.ShininessSet == true)
					estimatedMaterialSize += sizeof(byte) * 2; // type flag + shininess level

				if (materialOfInterest.CullBackFaceSet == true && materialOfInterest.IsCullBackFace == true)
					estimatedMaterialSize += sizeof(byte); // culling enabled flag

				if (materialOfInterest.EdgeColorSet == true)
					estimatedMaterialSize += sizeof(byte) * 4; // type flag + r, g, b

				if (materialOfInterest.EdgeWidthSet == true)
					estimatedMaterialSize += sizeof(byte) * 2; // type flag + width value

				// add placeholder bytes if no parameters are set
				if (estimatedMaterialSize == 0)
					estimatedMaterialSize = sizeof(byte) * 4;

				blockSize += estimatedMaterialSize;
				_shapeBuffer.Write(blockSize);
			}

			_shapeBuffer.Write(blockSize);
		}

		/// <summary>
		/// Writes each material's records in the same order and with the same conditions that
		/// WriteMaterialBlockSize counted, so the offset table and the bytes stay in step.
		/// </summary>
		private void WriteMaterials()
		{
			for (int material = 0; material < _materialCount; ++material)
			{
				BasicMaterial materialOfInterest = _materialList[material];
				// The stream position before the records lets the check below detect a material
				// that wrote no bytes.
				long materialStart = _memoryStream.Position;
				if (materialOfInterest.IsEmptyInternal != true)
				{
					if (materialOfInterest.ColorSet == true)
					{
						_shapeBuffer.Write((byte)1); // color
						_shapeBuffer.Write(materialOfInterest.Color.R);
						_shapeBuffer.Write(materialOfInterest.Color.G);
						_shapeBuffer.Write(materialOfInterest.Color.B);
					}

					TextureResource textureResource = materialOfInterest.TextureResource;
					if (textureResource != null && _textureResourceOwningMaterialMap.ContainsKey(textureResource))
					{
						int ownerMaterialIndex = _textureResourceOwningMaterialMap[textureResource];
						if (ownerMaterialIndex == material)
						{
							_shapeBuffer.Write((byte)2); // texture
							// The texture record holds bytes per pixel, column and row counts as
							// shorts, buffer length, compression type and then the raw buffer
							// bytes.
							_shapeBuffer.Write(((TextureMap)(textureResource.Texture)).BytesPerPixel);
							_shapeBuffer.Write((short)((TextureMap)(textureResource.Texture)).ColumnCount);
							_shapeBuffer.Write((short)((TextureMap)(textureResource.Texture)).RowCount);
							_shapeBuffer.Write(((TextureMap)(textureResource.Texture)).Buffer.Length);
							if (textureResource.Texture is JPEGTexture)
								_shapeBuffer.Write((int)TextureCompressionType.Jpeg);
							else
								_shapeBuffer.Write((int)TextureCompressionType.None);
							_shapeBuffer.Write(((TextureMap)(textureResource.Texture)).Buffer);
						}
						else
						{
							// A material that shares another material's texture resource writes
							// only the owner's index instead of copying the texture bytes.
							_shapeBuffer.Write((byte)5); // references the texture resource of another material
							_shapeBuffer.Write(ownerMaterialIndex);
						}
					}

					if (materialOfInterest.TransparencyPercentSet == true)
					{
						_shapeBuffer.Write((byte)3); // transparency
						_shapeBuffer.Write(materialOfInterest.TransparencyPercent);
					}

					if (materialOfInterest.ShininessSet == true)
					{
						_shapeBuffer.Write((byte)4); // shininess
						_shapeBuffer.Write(materialOfInterest.Shininess);
					}

					if (materialOfInterest.CullBackFaceSet == true && materialOfInterest.IsCullBackFace == true)
					{
						_shapeBuffer.Write((byte)6); // back face culling
					}

					if (materialOfInterest.EdgeColorSet == true)
					{
            _shapeBuffer.Write((byte)9); // edge color
						_shapeBuffer.Write(materialOfInterest.EdgeColor.R);
						_shapeBuffer.Write(materialOfInterest.EdgeColor.G);
						_shapeBuffer.Write(materialOfInterest.EdgeColor.B);
					}

					if (materialOfInterest.EdgeWidthSet == true)
					{
						_shapeBuffer.Write((byte)10); // edge width
						_shapeBuffer.Write(materialOfInterest.EdgeWidth);
					}
				}

				// A material that wrote nothing (an empty one, or one whose texture resource has no
				// texture) is written as plain white, the placeholder WriteMaterialBlockSize counts,
				// so that its record is never zero-length.
				if (_memoryStream.Position == materialStart)
				{
					_shapeBuffer.Write((byte)1); // color
					_shapeBuffer.Write((byte)0xff);
					_shapeBuffer.Write((byte)0xff);
					_shapeBuffer.Write((byte)0xff);
				}
			}
		}

		/// <summary>
		/// Adds up the size of every section in the order CreateMultipatchBuffer writes them, so
		/// that the result can serve as the stream's starting capacity.
		/// </summary>
		private int EstimateBufferSize()
		{
			int estimatedBufferSize = 
				sizeof(int) +			// Shape Type
				sizeof(double) * 4 +	// Envelope
				sizeof(int) * 2;	// Num Parts, Num Points

			estimatedBufferSize += sizeof(int) * _patchCount +		// Parts Index Array
				sizeof(int) * _patchCount +		// Parts Descriptor Array
				sizeof(double) * 2 * _pointCount; // Points X,Y

			estimatedBufferSize +=
				sizeof(double) * 2 +   // Z Min,Max
				sizeof(double) * _pointCount; // Point Zs

			estimatedBufferSize += sizeof(int); // M Count
			if (_builder.HasM)
				estimatedBufferSize += sizeof(double) * 2 + // M Min,Max
										 sizeof(double) * _pointCount;	// Point Ms

			estimatedBufferSize += sizeof(int); // ID Count
			if (_builder.HasID)
				estimatedBufferSize += sizeof(int) * _pointCount; // Point IDs

			estimatedBufferSize += sizeof(int);	// Normal Count
			if (_builder.HasNormals)
				estimatedBufferSize += sizeof(float) * 3 * _pointCount; // Normal X,Y,Z

			estimatedBufferSize += sizeof(int);	// Texture Count
			if (_builder.HasTextureCoords2D)
				estimatedBufferSize +=
					sizeof(int) +						// Num of texture components (x, y) == 2
					sizeof(int) * _patchCount + // texture indices array
					sizeof(float) * 2 * _texturePointCount; // texture x,y

			// Accounts for the material count, the version, the _materialCount + 2 offset entries
			// and the record bytes.
			estimatedBufferSize += sizeof(int); // Materials indicator
			if (_materialCount > 0)
			{
				estimatedBufferSize += sizeof(int); // Num material blocks.
				estimatedBufferSize += sizeof(int) * (_materialCount + 1); // Material block indices

				int blockSize = sizeof(int); // num blocks + block sizes
				blockSize += GetMaterialBlockSize();
				estimatedBufferSize += blockSize;
			}

			return estimatedBufferSize;
		}

		/// <summary>
		/// Sums the material record sizes for the capacity estimate only; unlike
		/// WriteMaterialBlockSize, it adds no placeholder bytes for materials that write nothing.
		/// </summary>
		private int GetMaterialBlockSize()
		{
			int estimatedMaterialBlockSize = 0;
			for (int material = 0; material < _materialCount; material++)
			{
				BasicMaterial materialOfInterest = _materialList[material];
				if (materialOfInterest.ColorSet == true)
				{
					estimatedMaterialBlockSize += sizeof(byte);         // type flag
					estimatedMaterialBlockSize += sizeof(byte) * 3;     // r, g, b
				}

				TextureResource textureResource = materialOfInterest.TextureResource;
				if (textureResource != null && _textureResourceOwningMaterialMap.ContainsKey(textureResource))
				{
					if (_textureResourceOwningMaterialMap[textureResource] == material)
					{
						estimatedMaterialBlockSize += sizeof(byte); // type flag
						estimatedMaterialBlockSize += sizeof(byte); // format flag
						estimatedMaterialBlockSize += sizeof(ushort); // bytes per pixel
						estimatedMaterialBlockSize += sizeof(short); // column count
						estimatedMaterialBlockSize += sizeof(short); // row count
						estimatedMaterialBlockSize += sizeof(int);   // buffer size 
						estimatedMaterialBlockSize += sizeof(int);   // texture compression
						estimatedMaterialBlockSize += ((TextureMap)(textureResource.Texture)).Buffer.Length;
					}
					else
					{
						estimatedMaterialBlockSize += sizeof(byte); // type flag
						estimatedMaterialBlockSize += sizeof(int);  // index of material that has the texture resource
					}

				}

				if (materialOfInterest.TransparencyPercentSet == true)
				{
					estimatedMaterialBlockSize += sizeof(byte); // type flag
					estimatedMaterialBlockSize += sizeof(byte); // transparency level in %
				}

				if (materialOfInterest.ShininessSet == true)
				{
					estimatedMaterialBlockSize += sizeof(byte); // type flag
					estimatedMaterialBlockSize += sizeof(byte); // shininess level
				}

				if (materialOfInterest.CullBackFaceSet == true && materialOfInterest.IsCullBackFace == true)
				{
					estimatedMaterialBlockSize += sizeof(byte); // culling enabled flag			
				}

				if (materialOfInterest.EdgeColorSet == true)
				{
					estimatedMaterialBlockSize += sizeof(byte); // type flag
					estimatedMaterialBlockSize += sizeof(byte) * 3; // r, g, b
				}

				if (materialOfInterest.EdgeWidthSet == true)
				{
					estimatedMaterialBlockSize += sizeof(byte); // type flag
					estimatedMaterialBlockSize += sizeof(byte); // width value
				}
			}
			return estimatedMaterialBlockSize;
		}
	}
}
