/*
 * Models an S-100 feature catalog as in-memory definitions and wraps geodatabase attributes with
 * their catalog bindings for editing. FeatureCatalog keeps one dictionary per kind of definition,
 * keyed by code. Bindings refer to other definitions by code strings, and attribute bindings also
 * hold the resolved definition object. S100AttributeModel pairs one Inspector attribute with its
 * binding, and S100FeatureModel gathers these for one feature or information object and derives
 * its dirty and valid state from them.
 */
using ArcGIS.Desktop.Editing.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Maritime.S100
{
	internal class FeatureCatalogBase
	{
		public string Code { get; set; }
		public string Alias { get; set; }
		public string Name { get; set; }
		public string Definition { get; set; }
	}
	internal class SimpleAttributeEnumeration
	{
		public int Code { get; set; }
		public string? Label { get; set; }
		public string? Definition { get; set; }
	}
	internal class Role : FeatureCatalogBase { }

	internal class AttributeBindingDefinition
	{
		public string RefAttributeCode { get; set; }
		/// <summary>
		/// S100AttributeModel tests the type of this object, not RefAttributeCode, so if it is left
		/// null its IsSimple and IsComplex are both false even when the code is set.
		/// </summary>
		public AttributeDefinition RefAttributeDefinition { get; set; }
		public bool Sequential { get; set; } = false;
		public List<int> PermittedValues { get; set; } = new();
		public int MultiplicityLower { get; set; } = 0;
		/// <summary>
		/// This has no initializer, so an unset binding reads as 0..0 together with the default
		/// lower bound.
		/// </summary>
		public int MultiplicityUpper { get; set; }
	}
	internal class InformationBindingDefinition
	{
		public string RoleCode { get; set; }
		public string RoleType { get; set; }
		public string InformationAssociationCode { get; set; }
		public List<string> RefInformationCodes { get; set; } = new();
		public int MultiplicityLower { get; set; }
		public int MultiplicityUpper { get; set; }
	}

	internal class InformationAssociationDefinition : FeatureCatalogBase
	{
		public string RoleCode1 { get; set; } // refers to role definition
		public string RoleCode2 { get; set; } // refers to role definition
	}

	internal class FeatureBindingDefinition
	{
		public string RoleCode { get; set; }
		public string RoleType { get; set; }
		public string FeatureAssociationCode { get; set; }
		public List<string> RefFeatureCodes { get; set; } = new();
		public int MultiplicityLower { get; set; }
		public int MultiplicityUpper { get; set; }
	}

	internal class FeatureAssociationDefinition : FeatureCatalogBase
	{
		public string RoleCode1 { get; set; } // refers to role definition
		public string RoleCode2 { get; set; } // refers to role definition
	}
	internal abstract class AttributeDefinition : FeatureCatalogBase
	{
		protected AttributeDefinition() { }
	}

	internal class SimpleAttributeDefinition : AttributeDefinition
	{
		public AttrValueTypes ValueType { get; set; }
		public List<SimpleAttributeEnumeration> PermittedValues { get; set; } = new();
		/// <summary>
		/// This is a public field rather than a property, and it starts true, so unknown values are
		/// allowed unless a loader clears it.
		/// </summary>
		public bool AllowUnknown = true;
	}

	internal class ComplexAttributeDefinition : AttributeDefinition
	{
		public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new();
	}

	internal class FeatureOrInformationDefinition : FeatureCatalogBase
	{
		public List<AttributeBindingDefinition> AttributeBindings { get; set; } = new();
		/// <summary>
		/// A dictionary keyed by role code holds only one information binding per role, while
		/// feature bindings keep a list so that one role can carry several bindings.
		/// </summary>
		public Dictionary<string /*roleCode*/, InformationBindingDefinition> InformationBindings { get; set; } = new();
		public Dictionary<string /*roleCode*/, List<FeatureBindingDefinition>> FeatureBindings { get; set; } = new();
	}
	internal class FeatureDefinition : FeatureOrInformationDefinition { }
	internal class InformationDefinition : FeatureOrInformationDefinition { }

	internal class FeatureCatalog
	{
		public Dictionary<string, SimpleAttributeDefinition> SimpleAttributeDefinitions { get; set; } = new();
		public Dictionary<string, ComplexAttributeDefinition> ComplexAttributeDefinitions { get; set; } = new();
		public Dictionary<string, FeatureDefinition> FeatureDefinitions { get; set; } = new();
		public Dictionary<string, InformationDefinition> InformationDefinitions { get; set; } = new();
		public Dictionary<string, Role> RoleDefinitions { get; set; } = new();
		public Dictionary<string, FeatureAssociationDefinition> FeatureAssociationDefinitions { get; set; } = new();
		public Dictionary<string, InformationAssociationDefinition> InformationAssociationDefinitions { get; set; } = new();
		/// <summary>
		/// The enum starts Unknown while the string starts "S-100". Only subclasses can change the
		/// string, because its backing field is protected.
		/// </summary>
		public S100Specs S100Spec = S100Specs.Unknown;
		protected string _s100SpecString = "S-100";
		public string S100SpecString => _s100SpecString;

		public bool IsSimple(string code) => SimpleAttributeDefinitions.ContainsKey(code);
		public bool IsComplex(string code) => ComplexAttributeDefinitions.ContainsKey(code);

		/// <summary>
		/// The simple dictionary is checked first, so a code present in both dictionaries resolves
		/// to the simple definition. An unknown code yields null, and a null code makes ContainsKey
		/// throw ArgumentNullException.
		/// </summary>
		public AttributeDefinition? GetAttributeDefinition(string code)
		{
			if (IsSimple(code))
				return SimpleAttributeDefinitions[code];
			else if (IsComplex(code))
				return ComplexAttributeDefinitions[code];
			else
				return null;
		}
	}

	internal class S100AttributeModel
	{
		public AttributeBindingDefinition? AttributeBindingDefinition { get; }
		public AttributeGroup AttributeGroup { get; set; } = AttributeGroup.DefaultAttributesGroup;
		/// <summary>
		/// Both flags are false for a system attribute, because the null binding short-circuits to
		/// a null reference that matches neither type.
		/// </summary>
		public bool IsSimple => AttributeBindingDefinition?.RefAttributeDefinition is SimpleAttributeDefinition;
		public bool IsComplex => AttributeBindingDefinition?.RefAttributeDefinition is ComplexAttributeDefinition;

		public ArcGIS.Desktop.Editing.Attributes.Attribute GDBAttribute { get; set; }
		public bool IsSystemAttribute => AttributeBindingDefinition == null;

		public S100AttributeModel(ArcGIS.Desktop.Editing.Attributes.Attribute attribute, AttributeBindingDefinition? abDefn)
		{
			AttributeBindingDefinition = abDefn;
			GDBAttribute = attribute;
		}
	}

	internal class S100FeatureModel
	{
		public FeatureCatalog FeatureCatalog { get; }
		/// <summary>
		/// The list starts empty and neither constructor fills it, so the caller must add each
		/// attribute model after construction.
		/// </summary>
		public List<S100AttributeModel> Attributes = new();
		public FeatureDefinition? FeatureDefinition { get; }
		public InformationDefinition? InformationDefinition { get; }
		/// <summary>
		/// Any over an empty list gives false, so a model with no attributes is never dirty.
		/// </summary>
		public bool IsDirty => Attributes.Any(attr => attr.GDBAttribute.IsDirty);
		/// <summary>
		/// All over an empty list gives true, so a model with no attributes counts as valid.
		/// </summary>
		public bool IsValid => Attributes.All(attr => attr.GDBAttribute.IsValid);
		public Inspector Inspector { get; private set; }

		///<summary>ctor for a feature</summary>
		public S100FeatureModel(FeatureDefinition featDefn, FeatureCatalog fc, Inspector inspector)
		{
			// Only FeatureDefinition is set here, and InformationDefinition stays null. Callers
			// can tell the two kinds apart by which one is non-null.
			FeatureDefinition = featDefn;
			FeatureCatalog = fc;
			Inspector = inspector;
		}
		///<summary>ctor for an information object</summary>
		public S100FeatureModel(InformationDefinition infoDefn, FeatureCatalog fc, Inspector inspector)
		{
			// Only InformationDefinition is set here, and FeatureDefinition stays null, mirroring
			// the feature constructor.
			InformationDefinition = infoDefn;
			FeatureCatalog = fc;
			Inspector = inspector;
		}
	}
}
