/*
 * Builds the lists of members that network element scripts may use: global functions, members
 * common to every element object, and members exclusive to junctions, edges or turns. Function
 * entries start as FunctionInfo records and become ElementObjectMemberInfo with isFn true and
 * their argument hint. Property names become entries with isFn false and null args. Each query
 * builds new arrays on every call and keeps no shared state.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public static class ScriptEvaluatorCodeUpdaterUtility
  {
    /// <summary>
    /// Lists functions before properties. Every entry has a null element type, which marks it as
    /// available to all element kinds. Today this yields five entries: one function and four
    /// properties.
    /// </summary>
    internal static ElementObjectMemberInfo[] QueryScriptableCommonElementObjectMemberInfos()
    {
      esriNetworkElementType? nullEltType = null;
      string? nullString = null;
      return [ 
        .. QueryScriptableCommonElementObjectFunctionInfos().Select(fninfo => new ElementObjectMemberInfo(memberName: fninfo.functionName, eltType: nullEltType, isFn: true, args: fninfo.args)),
        .. QueryScriptableCommonElementObjectPropertyNames().Select(n => new ElementObjectMemberInfo(memberName: n, eltType: nullEltType, isFn: false, args: nullString)),
      ];
    }

    /// <summary>
    /// Each entry is tagged with the requested element type. An element type with no listed members
    /// yields an empty array, not an error.
    /// </summary>
    internal static ElementObjectMemberInfo[] QueryScriptableExclusiveElementObjectMemberInfos(esriNetworkElementType eltType)
    {
      esriNetworkElementType? exclusiveEltType = eltType;
      string? nullString = null;
      return [
        .. QueryScriptableExclusivelementObjectFunctionInfos(eltType).Select(fninfo => new ElementObjectMemberInfo(memberName: fninfo.functionName, eltType: eltType, isFn: true, args: fninfo.args)),
        .. QueryScriptableExclusiveElementObjectPropertyNames(eltType).Select(n => new ElementObjectMemberInfo(memberName: n, eltType: exclusiveEltType, isFn: false, args: nullString)),
      ];
    }

    /// <summary>
    /// Common members come first, then exclusive ones, each group in its own order. For esriNETEdge
    /// this gives 5 + 7 = 12 entries, for esriNETJunction 5 + 2 = 7, for esriNETTurn 5 + 3 = 8, and
    /// for any other value only the 5 common entries.
    /// </summary>
    internal static ElementObjectMemberInfo[] QueryScriptableElementObjectMemberInfos(esriNetworkElementType eltType)
    {
      ElementObjectMemberInfo[] cminfos = QueryScriptableCommonElementObjectMemberInfos();
      ElementObjectMemberInfo[] eminfos = QueryScriptableExclusiveElementObjectMemberInfos(eltType);

      int i = 0;
      ElementObjectMemberInfo[] result = new ElementObjectMemberInfo[cminfos.Length + eminfos.Length];
      // The slice starts at the running offset i, so the exclusive block lands right after the
      // common block without overlap.
      cminfos.AsSpan().CopyTo(result.AsSpan()[i..(i + cminfos.Length)]);
      i += cminfos.Length;
      eminfos.AsSpan().CopyTo(result.AsSpan()[i..(i + eminfos.Length)]);
      i += eminfos.Length;

      return result;
    }

    /// <summary>
    /// Global entries also carry a null element type. They differ from common members only through
    /// their source lists.
    /// </summary>
    internal static ElementObjectMemberInfo[] QueryScriptableGlobalElementMemberInfos()
    {
      esriNetworkElementType? nullEltType = null;
      string? nullString = null;
      return [
        .. QueryScriptableGlobalElementFunctionInfos().Select(fninfo => new ElementObjectMemberInfo(memberName: fninfo.functionName, eltType: nullEltType, isFn: true, args: fninfo.args)),
        .. QueryScriptableGlobalElementPropertyNames().Select(n => new ElementObjectMemberInfo(memberName: n, eltType: nullEltType, isFn: false, args: nullString)),
      ];
    }

    /// <summary>
    /// The single global function takes a parameter name. Its args text is a display hint, not a
    /// parsed signature.
    /// </summary>
    private static FunctionInfo[] QueryScriptableGlobalElementFunctionInfos()
    {
      return [
        new FunctionInfo(functionName: PythonElementScriptEvaluatorParser.GetParamFnName, args: "parameter_name", isGlobal: true),
      ];
    }

    private static string[] QueryScriptableGlobalElementPropertyNames()
    {
      return [];
    }

    private static FunctionInfo[] QueryScriptableCommonElementObjectFunctionInfos()
    {
      return [
        new FunctionInfo(functionName: PythonElementScriptEvaluatorParser.GetAttrFnName, args: "other_attribute_name", isGlobal: false),
      ];
    }

    /// <summary>
    /// These names apply to every element kind and do not appear in the exclusive lists below, so a
    /// combined list has no duplicates.
    /// </summary>
    private static string[] QueryScriptableCommonElementObjectPropertyNames()
    {
      return ["ElementType", "EID", "OID", "SourceID"];
    }

    /// <summary>
    /// Some names are shared across kinds: TurnCount for junctions and edges, EdgeCount for
    /// junctions and turns. Each is unique within a single element type's list.
    /// </summary>
    private static string[] QueryScriptableExclusiveElementObjectPropertyNames(esriNetworkElementType eltType)
    {
      return eltType switch
      { 
        esriNetworkElementType.esriNETJunction => [ "EdgeCount", "TurnCount" ],
        esriNetworkElementType.esriNETEdge => [ "Direction", "FromPosition", "ToPosition", "FromAzimuth", "ToAzimuth", "TurnParticipationType", "TurnCount" ],
        esriNetworkElementType.esriNETTurn => [ "TurnType", "Angle", "EdgeCount" ],
        _ => [],
      };
    }

    /// <summary>
    /// Every branch returns an empty array, so exclusive queries currently add only properties.
    /// </summary>
    private static FunctionInfo[] QueryScriptableExclusivelementObjectFunctionInfos(esriNetworkElementType eltType)
    {
      return eltType switch
      { 
        esriNetworkElementType.esriNETJunction => [ ],
        esriNetworkElementType.esriNETEdge => [ ],
        esriNetworkElementType.esriNETTurn => [ ],
        _ => [],
      };
    }

    /// <summary>
    /// A null eltType means the member is not tied to one element kind. The value args is set only
    /// for functions.
    /// </summary>
    internal readonly record struct ElementObjectMemberInfo(string memberName, esriNetworkElementType? eltType, bool isFn, string? args)
    {
      /// <summary>
      /// Formats as "ElementObjectMemberInfo { memberName = …, eltType = …, isFn = …, args = … }".
      /// A space is added before the closing brace because PrintMembers always returns true.
      /// </summary>
      public override string ToString()
      {
        StringBuilder builder = new StringBuilder();
        builder.Append("ElementObjectMemberInfo");
        builder.Append(" { ");
        if (PrintMembers(builder))
          builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
      }

      private bool PrintMembers(StringBuilder builder)
      {
        builder.Append("memberName = ");
        builder.Append((object)(this.memberName));
        builder.Append(", ");
        builder.Append("eltType = ");
        builder.Append(this.eltType.ToString());
        builder.Append(", ");
        builder.Append("isFn = ");
        builder.Append(this.isFn.ToString());
        builder.Append(", ");
        builder.Append("args = ");
        builder.Append((object)(this.args));
        return true;
      }
    }

    /// <summary>
    /// This struct stays private. Callers only see its functionName and args, copied into
    /// ElementObjectMemberInfo, and isGlobal is not copied.
    /// </summary>
    private readonly record struct FunctionInfo(string functionName, string? args, bool isGlobal)
    {
      public override string ToString()
      {
        StringBuilder builder = new StringBuilder();
        builder.Append("FunctionInfo");
        builder.Append(" { ");
        if (PrintMembers(builder))
          builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
      }

      private bool PrintMembers(StringBuilder builder)
      {
        builder.Append("functionName = ");
        builder.Append((object)(this.functionName));
        builder.Append(", ");
        builder.Append("args = ");
        builder.Append((object)(this.args));
        builder.Append(", ");
        builder.Append("isGlobal = ");
        builder.Append(this.isGlobal.ToString());
        return true;
      }
    }
  }
}
