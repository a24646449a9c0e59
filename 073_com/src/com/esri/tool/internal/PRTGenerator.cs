/*
 * Runs procedural generation for one job and gathers its outputs. runPRT splits the job's entries
 * by value type into parallel key and value arrays. It hands these to the job's toolbox, along
 * with a mesh wrapper, the job's rule package URL, rule file and start rule. generate wraps a face
 * in a MeshWrapper and calls runPRT. It returns the resulting meshes in result order and merges
 * each result's reports into the caller's map.
 */
using System.Runtime.CompilerServices;
using com.esri.prt.clients.ce;
using java.lang;
using java.util;
using org.renleza.lib3d2.buffers;
using IAtts = IKVM.Attributes;

namespace com.esri.tool.@internal
{
	[IAtts.Modifiers(IAtts.Modifiers.Super, true)]
	public class PRTGenerator : Object, IGeometryGenerator
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(new byte[] {
			159, 132, 98, 99, 99, 131, 127, 3, 117, 117,
			101, 131, 105, 105, 105, 105, 105, 137, 99, 99,
			131, 127, 9, 111, 113, 118, 138, 111, 113, 119,
			167, 113, 113, 133, 134
		})]
		public static PRTResult[] runPRT(PRTJob job)
		{
			// The first pass only counts entries per type so that each array can be sized exactly;
			// Boolean is tested before Number.
			int boolCount = 0;
			int numberCount = 0;
			int stringCount = 0;
			global::java.util.Iterator iterator = job.entrySet().iterator();
			while (iterator.hasNext())
			{
				global::java.util.Map.Entry entry = (global::java.util.Map.Entry)(object)iterator.next();
				if (entry.getValue() is global::java.lang.Boolean)
					boolCount++;
				else
				{
					if (entry.getValue() is global::java.lang.Number)
					{
						numberCount++;
						continue;
					}
					stringCount++;
				}
			}
			global::System.String[] boolKeys = new global::System.String[boolCount];
			bool[] boolValues = new bool[boolCount];
			global::System.String[] numberKeys = new global::System.String[numberCount];
			double[] numberValues = new double[numberCount];
			global::System.String[] stringKeys = new global::System.String[stringCount];
			global::System.String[] stringValues = new global::System.String[stringCount];
			// The second pass writes at these reset counters, so it relies on the entry set
			// yielding the same entries as the first pass. The job must not change in between.
			boolCount = 0;
			numberCount = 0;
			stringCount = 0;
			global::java.util.Iterator iterator2 = job.entrySet().iterator();
			while (iterator2.hasNext())
			{
				global::java.util.Map.Entry entry2 = (global::java.util.Map.Entry)(object)iterator2.next();
				if (entry2.getValue() is global::java.lang.Boolean)
				{
					boolKeys[boolCount] = (global::System.String)entry2.getKey();
					boolValues[boolCount] = ((global::java.lang.Boolean)entry2.getValue()).booleanValue();
					boolCount++;
					continue;
				}
				if (entry2.getValue() is global::java.lang.Number)
				{
					numberKeys[numberCount] = (global::System.String)entry2.getKey();
					// Every Number is widened to a double, so an Integer 3 arrives as 3.0.
					numberValues[numberCount] = ((global::java.lang.Number)entry2.getValue()).doubleValue();
					numberCount++;
					continue;
				}
				// A value that is neither Boolean nor Number is sent as the string from its
				// toString.
				stringKeys[stringCount] = (global::System.String)entry2.getKey();
				stringValues[stringCount] = global::java.lang.Object.instancehelper_toString(entry2.getValue());
				stringCount++;
			}
			return job.getCEToolbox().generate(job.getCEToolbox().createMeshWrapper(job.mesh), job.rpkURL, job.ruleFile, job.startRule, boolKeys, boolValues, numberKeys, numberValues, stringKeys, stringValues);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.LineNumberTable(17)]
		public PRTGenerator()
		{
		}

		/// <summary>
		/// inputFace is cast to C3DBufferGeometry.Face, so an IFace of any other type fails the
		/// cast before generation starts.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[IAtts.Signature("(Lcom/esri/tool/ICEToolbox;Lcom/esri/tool/IFace;Ljava/lang/String;Lcom/esri/tool/PRTParams;Ljava/util/Map<Ljava/lang/String;Ljava/util/List<Ljava/lang/Object;>;>;)[Lcom/esri/prt/clients/ce/MeshWrapper;")]
		[IAtts.LineNumberTable(new byte[] {
			159, 137, 66, 110, 112, 105, 104, 44, 167, 124,
			127, 15, 118, 106, 104, 151, 127, 13, 230, 56,
			236, 75
		})]
		public virtual MeshWrapper[] generate(ICEToolbox cetb, IFace inputFace, string faceMaterialId, PRTParams @params, global::java.util.Map reports)
		{
			PRTResult[] array = PRTGenerator.runPRT(new PRTJob(cetb, new MeshWrapper((org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)(object)inputFace, faceMaterialId), @params));
			MeshWrapper[] array2 = new MeshWrapper[array.Length];
			for (int i = 0; i < array2.Length; i++)
			{
				array2[i] = array[i].meshWrapper;
			}
			PRTResult[] array3 = array;
			for (int j = 0; j < array3.Length; j++)
			{
				PRTResult result = array3[j];
				global::java.util.Iterator iterator = result.reportMap.entrySet().iterator();
				while (iterator.hasNext())
				{
					global::java.util.Map.Entry entry = (global::java.util.Map.Entry)iterator.next();
					global::java.util.List value;
					// A key with no list, or with a null list, gets a new ArrayList. Lists are
					// appended, not replaced: if two results both report key k with [10] and [12],
					// reports then holds 10 and 12 after anything already there.
					if ((value = (global::java.util.List)reports.@get(entry.getKey())) == null)
					{
						value = new global::java.util.ArrayList();
						reports.put(entry.getKey(), (global::java.util.ArrayList)value);
					}
					global::java.util.Collection collection = (global::java.util.Collection)entry.getValue();
					value.addAll(collection);
				}
			}
			return array2;
		}
	}
}
