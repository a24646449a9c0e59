using System;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Core.Data.DDL.Knowledge
{
  /// <summary>
  /// Defines a custom integer or string property to be added to a Knowledge graph
  /// </summary>
  public sealed class KnowledgeGraphPropertyDescription : FieldDescription
  {
    /// <summary>
    /// Constructs a new instance of a KnowledgeGraphPropertyDescription with the default settings
    /// </summary>
    /// <param name="field">The Field instance.</param>
    public KnowledgeGraphPropertyDescription(Field field) : base(field) { }

    ///<summary>Constructs a new instance of a KnowledgeGraphPropertyDescription</summary>
    /// <param name="fieldDesc">The FieldDescription.</param>
    public KnowledgeGraphPropertyDescription(FieldDescription fieldDesc) : base(fieldDesc) { }

    /// <summary>
    /// Constructs a new instance of a KnowledgeGraphPropertyDescription.
    /// </summary>
    /// <param name="name">Name of field</param>
    /// <param name="field">The field.</param>
    public KnowledgeGraphPropertyDescription(string name, Field field) : base(name, field) { }

    /// <summary>
    /// Constructs a new instance of a KnowledgeGraphPropertyDescription.
    /// </summary>
    /// <param name="name">Name of field</param>
    /// <param name="fieldType">The type of field.</param>
    public KnowledgeGraphPropertyDescription(string name, FieldType fieldType) : base(name, fieldType) { }

    /// <summary>
    /// Constructs a new instance of a KnowledgeGraphPropertyDescription.
    /// </summary>
    /// <param name="property">The property.</param>
    public KnowledgeGraphPropertyDescription(KnowledgeGraphProperty property) : base(property) { }

    /// <summary>
    /// Constructs a new instance of a KnowledgeGraphPropertyDescription.
    /// </summary>
    /// <param name="name">Name of field</param>
    /// <param name="property">The property.</param>
    public KnowledgeGraphPropertyDescription(string name, KnowledgeGraphProperty property) : base(name, property) { }

    /// <summary>
    /// Creates a description for a string property
    /// </summary>
    /// <param name="name">Name of property</param>
    /// <param name="length">maximum lenth of the string property</param>
		public static KnowledgeGraphPropertyDescription CreateStringProperty(string name, int length)
    {
			// The maximum length is passed through as given. This factory does no range check, so
			// a zero or negative value reaches the Length setter unchanged. The initializer runs
			// after the base constructor, so it overrides any default length.
			return new KnowledgeGraphPropertyDescription(name, FieldType.String) { Length = length };
    }

		/// <summary>
		/// Creates a description for an integer property
		/// </summary>
		/// <param name="name">Name of property</param>
		public static KnowledgeGraphPropertyDescription CreateIntegerProperty(string name)
		{
			// Integer properties always get a Length of 4, the byte size of a four-byte integer,
			// so callers cannot choose a size. The initializer runs after the base constructor, so
			// this value replaces whatever length it set.
			return new KnowledgeGraphPropertyDescription(name, FieldType.Integer) { Length = 4 };
		}
	}

	
}
