/*
 * Describes a feature class as a table description plus a shape description. It can be built from
 * an existing definition, from field descriptions and an explicit shape, or from a token that
 * already carries one.
 */
using ArcGIS.Core.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class FeatureClassDescription : TableDescription
	{
		public ShapeDescription ShapeDescription { get; }

		public FeatureClassDescription(FeatureClassDefinition featureClassDefinition)
			: base(featureClassDefinition)
		{
			// The shape description is read from the same definition, so its shape name and
			// geometry type checks apply here as well.
			ShapeDescription = new ShapeDescription(featureClassDefinition);
		}

		public FeatureClassDescription(string name, FeatureClassDefinition featureClassDefinition)
			: base(name, featureClassDefinition)
		{
			ShapeDescription = new ShapeDescription(featureClassDefinition);
		}

		public FeatureClassDescription(string name, IReadOnlyList<FieldDescription> fieldDescriptions, ShapeDescription shapeDescription)
			: base(name, fieldDescriptions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(shapeDescription, "shapeDescription");
			ShapeDescription = shapeDescription;
		}

		/// <summary>
		/// Takes the shape description that the token stored when it built its operation XML.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassDescription(FeatureClassToken featureClassToken)
			: base(featureClassToken)
		{
			ShapeDescription = featureClassToken._featureClassDescription.ShapeDescription;
		}
	}
}
