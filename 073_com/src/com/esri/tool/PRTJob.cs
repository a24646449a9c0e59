/*
 * Bundles a mesh, an RPK location and an optional start rule into a map that can also carry
 * string-keyed extra values.
 */
using System;
using System.Runtime.Serialization;

using IKVM.Attributes;

using com.esri.prt.clients.ce;


namespace com.esri.tool {
	[Serializable]
	[Signature("Ljava/util/HashMap<Ljava/lang/String;Ljava/lang/Object;>;")]
	public class PRTJob : java.util.HashMap {
		private const long serialVersionUID = 2704484246156040503L;

		/// <summary>
		/// Leaves the start rule null until setStartRule assigns one.
		/// </summary>
		[LineNumberTable(new byte[] { 159, 139, 162, 108 })]
		public PRTJob(MeshWrapper mesh, string rpkURL)
			: this(mesh, rpkURL, null) {
		}

		[LineNumberTable(new byte[] { 159, 136, 98, 104 })]
		public virtual void setStartRule(string startRule) {
			this.startRule = startRule;
		}

		[LineNumberTable(new byte[] { 159, 138, 130, 105, 104, 104, 104 })]
		public PRTJob(MeshWrapper mesh, string rpkURL, string startRule) {
			this.mesh = mesh;
			this.rpkURL = rpkURL;
			this.startRule = startRule;
		}

		/// <summary>
		/// Hands the serialized data only to the base map constructor.
		/// </summary>
		[HideFromJava]
		protected PRTJob(SerializationInfo info, StreamingContext context)
			: base(info, context) {
		}

		/// <summary>
		/// With a private setter, the mesh, like rpkURL, is fixed once a constructor has run.
		/// </summary>
		public MeshWrapper mesh {
			[HideFromJava]
			get;
			[HideFromJava]
			private set;
		}

		public string rpkURL {
			[HideFromJava]
			get;
			[HideFromJava]
			private set;
		}

		/// <summary>
		/// Callers can change this public field directly or through setStartRule.
		/// </summary>
		public string startRule;
	}
}
