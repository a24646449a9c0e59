/*
 * Declares an abstract material that can compare itself with another material and add entries to a
 * reference dictionary, plus an internal material identified only by its name string; both types
 * are marked obsolete.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
	[Obsolete(MaterialApi.DeprecateMessage)]
	public abstract class Material
	{
		public abstract bool IsEqual( Material other );
		internal abstract void CollectUniqueReference( Dictionary<ReferenceHelper, Object> helper );
	}

	[Obsolete(MaterialApi.DeprecateMessage)]
	internal class NamedMaterial : Material
	{
		public String Name 
		{
			get { return Name_; }    
			set { Name_ = value; }    
		}
		public NamedMaterial() { }
		public NamedMaterial( String name )
		{
			Name_ = name;
		}
		public NamedMaterial( NamedMaterial other )
		{
			Name_ = other.Name_;
		}

		public override bool IsEqual( Material obj )
		{
			// The 'as' cast gives null for a null argument or any other material type, so both
			// compare unequal.
			NamedMaterial mat = obj as NamedMaterial;
			// A null name is equal only to another null name.
			return mat != null && String.Equals( mat.Name_, Name_ );
		}

		/// <summary>
		/// A named material adds nothing to the dictionary.
		/// </summary>
		internal override void CollectUniqueReference( Dictionary<ReferenceHelper, Object> helper )
		{
		}


		private String Name_;
	}

	
}
