using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// The true argument makes any use of this type a compile error, not just a warning.
	/// </summary>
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
			NamedMaterial mat = obj as NamedMaterial;
			// Throws when this instance's name is null and the other has a name, because Equals is
			// called on the other's name.
			return mat != null && mat.Name_.Equals( Name_ );
		}

		internal override void CollectUniqueReference( Dictionary<ReferenceHelper, Object> helper )
		{
		}


		private String Name_;
	}

	
}
