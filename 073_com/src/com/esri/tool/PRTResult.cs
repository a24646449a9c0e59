/*
 * Holds one generated shape result: a mesh converted through MeshWrapper plus report values
 * grouped by key. The static create factory calls the private constructor, which first rewrites
 * "memory:" texture names in the array from mesh.getTextures(). It then folds three parallel
 * key/value array pairs (boolean, double, string) into one HashMap from key to ArrayList, in that
 * type order. The getters read only the first value stored under a key, so a key reported with
 * several types answers from its earliest entry.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.esri.prt.clients.ce;
using java.lang;
using java.util;

namespace com.esri.tool
{
	public class PRTResult : java.lang.Object
	{
		/// <summary>
		/// May be null, since the constructor guards against MeshWrapper.convert returning null;
		/// toString does not guard against it.
		/// </summary>
		internal MeshWrapper meshWrapper;

		[Signature("Ljava/util/Map<Ljava/lang/String;Ljava/util/List<Ljava/lang/Object;>;>;")]
		internal Map reportMap;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 119, 162, 115, 110, 105 })]
		public virtual bool getBoolean(string key)
		{
			// Only the first value counts: a missing key, an empty list or a non-Boolean first
			// value, such as a key reported only as a double, yields false.
			List list = (List)this.reportMap.get((object)key);
			if (list == null || list.isEmpty())
			{
				return false;
			}
			object obj = list.get(0);
			return obj is java.lang.Boolean && ((java.lang.Boolean)obj).booleanValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159,
			120,
			66,
			115,
			118,
			105
		})]
		public virtual double getDouble(string key)
		{
			List list = (List)this.reportMap.get((object)key);
			if (list == null || list.isEmpty())
			{
				// 0.0 / 0.0 is NaN, the result for a missing key; the same happens when the first
				// value is not a Number, such as a string "3".
				return 0.0 / 0.0;
			}
			object obj = list.get(0);
			return (obj is Number) ? ((Number)obj).doubleValue() : (0.0 / 0.0);
		}

		[LineNumberTable(new byte[]
		{
			159,
			133,
			162,
			105,
			109,
			124,
			104,
			104,
			117,
			108,
			243,
			61,
			231,
			70,
			108,
			103,
			109,
			119,
			106,
			104,
			152,
			byte.MaxValue,
			16,
			58,
			236,
			73,
			104,
			110,
			120,
			106,
			104,
			153,
			byte.MaxValue,
			11,
			58,
			236,
			73,
			104,
			110,
			120,
			106,
			104,
			153,
			byte.MaxValue,
			6,
			58,
			236,
			73
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private PRTResult(IMeshWrapper mesh, string[] bReportsKeys, byte[] bReportsVals, string[] dReportsKeys, double[] dReportsVals, string[] sReportsKeys, string[] sReportsVals)
		{
			this.meshWrapper = MeshWrapper.convert(mesh);
			if (this.meshWrapper != null && this.meshWrapper.hasTextures())
			{
				string[] textures = mesh.getTextures();
				for (int i = 0; i < textures.Length; i++)
				{
					if (textures[i] != null && java.lang.String.instancehelper_startsWith(textures[i], "memory:"))
					{
						// 61 is the '=' character; e.g. "memory:a=b.png" becomes "b.png", while a
						// name with no '=' (index -1) stays unchanged.
						int num = java.lang.String.instancehelper_lastIndexOf(textures[i], 61);
						if (num > 0)
						{
							textures[i] = java.lang.String.instancehelper_substring(textures[i], num + 1);
						}
					}
				}
			}
			this.reportMap = new java.util.HashMap();
			if (bReportsKeys != null)
			{
				// Values are read at the key's index, so each values array must be at least as
				// long as its keys array; a null keys array skips that type.
				for (int j = 0; j < bReportsKeys.Length; j++)
				{
					// Duplicate keys append to the existing list instead of replacing it. A value
					// byte maps to true when greater than zero, and C# byte is unsigned, so 255
					// also gives true.
					object obj = (List)this.reportMap.get((object)bReportsKeys[j]);
					if (obj == null)
					{
						obj = new java.util.ArrayList();
						this.reportMap.put((object)bReportsKeys[j], (object)obj);
					}
					(obj as List).add(java.lang.Boolean.valueOf(bReportsVals[j] > 0));
				}
			}
			if (dReportsKeys != null)
			{
				for (int k = 0; k < dReportsKeys.Length; k++)
				{
					object obj = (List)this.reportMap.get((object)dReportsKeys[k]);
					if (obj == null)
					{
						obj = new java.util.ArrayList();
						this.reportMap.put((object)dReportsKeys[k], (object)obj);
					}
					(obj as List).add(java.lang.Double.valueOf(dReportsVals[k]));
				}
			}
			if (sReportsKeys != null)
			{
				for (int l = 0; l < sReportsKeys.Length; l++)
				{
					object obj = (List)this.reportMap.get((object)sReportsKeys[l]);
					if (obj == null)
					{
						obj = new java.util.ArrayList();
						this.reportMap.put((object)sReportsKeys[l], (object)obj);
					}
					(obj as List).add(sReportsVals[l]);
				}
			}
		}

		[LineNumberTable(27)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PRTResult create(IMeshWrapper mesh, string[] bReportsKeys, byte[] bReportsVals, string[] dReportsKeys, double[] dReportsVals, string[] sReportsKeys, string[] sReportsVals)
		{
			return new PRTResult(mesh, bReportsKeys, bReportsVals, dReportsKeys, dReportsVals, sReportsKeys, sReportsVals);
		}

		[LineNumberTable(84)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string toString()
		{
			return new java.lang.StringBuilder().append("Shape '").append(this.meshWrapper.getName()).append("',faces:").append(this.meshWrapper.getFaceCount()).append(",reports:").append((object)this.reportMap).toString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 117, 130, 115, 110, 105 })]
		public virtual string getString(string key)
		{
			List list = (List)this.reportMap.get((object)key);
			if (list == null || list.isEmpty())
			{
				return null;
			}
			object obj = list.get(0);
			// A null first value gives null; any other value goes through toString, so a double
			// key yields e.g. "2.5".
			if (obj == null)
			{
				return null;
			}
			return java.lang.Object.instancehelper_toString(obj);
		}

		[Modifiers(Modifiers.Public | Modifiers.Final)]
		public MeshWrapper mesh
		{
			[HideFromJava]
			get
			{
				return this.meshWrapper;
			}
			[HideFromJava]
			private set
			{
				this.meshWrapper = value;
			}
		}

		/// <summary>
		/// Returns the live map, so changes made through it are seen by the getters.
		/// </summary>
		[Modifiers(Modifiers.Public | Modifiers.Final)]
		public Map reports
		{
			[HideFromJava]
			get
			{
				return this.reportMap;
			}
			[HideFromJava]
			private set
			{
				this.reportMap = value;
			}
		}
	}
}
