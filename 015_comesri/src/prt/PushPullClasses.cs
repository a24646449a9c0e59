/*
 * Holds the parameters and attributes for procedural generation runs, turns them into the flat
 * key/value arrays handed to PRTToolbox, and wraps what comes back. PRTParams is the editable
 * parameter set: a rule package or rule file, a start rule, a generator and typed attributes,
 * which it reads from and writes to single-level JSON. PRTJob, built from a mesh and either a
 * PRTParams or a rule source, prefixes unqualified attribute names with the start rule's import.
 * In Generate or GenerateMultipatch it flattens the attributes into boolean, number and string
 * arrays before the external call. PRTResult and PRTMultipatchResult collect the report arrays
 * from that call into the per-key lists held by PRTReports.
 */
using com.esri.lang;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

using com.esri.lib3d.buffers;
using com.esri.util;
using com.esri.tool;
using com.esri.cga;


namespace com.esri.prt
{
    /// <summary>
    /// One generation request: a mesh, the rule source and start rule, plus an attribute map keyed
    /// by rule attribute name; enumerating it yields those attribute entries.
    /// </summary>
    internal sealed class PRTJob : IEnumerable<KeyValuePair<string, object>>
    {
        // contains the PRT attribute name (-> object) mappings
        private readonly Dictionary<string, object> attrs = new Dictionary<string, object>();

        /// <summary>
        /// Input geometry; each Generate or GenerateMultipatch call wraps it anew through
        /// PRTToolbox.CreateMeshWrapper.
        /// </summary>
        internal readonly IMeshWrapper mesh;
        /// <summary>
        /// Set only when the source ends in .rpk, compared after lowercasing; otherwise it stays
        /// null and only ruleFile is given to PRTToolbox.
        /// </summary>
        internal readonly String rpkURL;
        /// <summary>
        /// In style$rule form whenever it was set through StartRule; it stays null if no start rule
        /// was passed to the constructor.
        /// </summary>
        internal string startRule;
        /// <summary>
        /// For a package this is the bin/&lt;name&gt;.cgb path derived by GetRuleFile; otherwise it
        /// is the source string itself.
        /// </summary>
        internal readonly String ruleFile;


        /// <summary>
        /// Passes the package URI if PRTParams recognises one, else the rule file, so the chained
        /// constructor runs first and startRule is already normalised when GetImport reads it. That
        /// needs prtParams.StartRule to be non-null here.
        /// </summary>
        internal PRTJob(IMeshWrapper mesh, PRTParams prtParams)
          : this(mesh, prtParams.HasRpkURI ? prtParams.RpkURI : prtParams.RuleFile, prtParams.StartRule)
        {
            // the below is a hack due to the fact that some CGB/RPK rule packages still use non-namespaced attribute names (without leading '/'s)

            string startRuleImport = GetImport(startRule);
            // With a non-empty import, names already starting with '/' are kept and all others get
            // the import prepended; e.g. import "rules." turns "height" into "rules.height". Both
            // go through the indexer, which also strips CGAUtilities.RULE_PREFIX.
            if (startRuleImport.Length > 0)
            {
                foreach (string key in prtParams.Attributes)
                {
                    object val = prtParams.Get(key);
                    if (key.StartsWith("/", StringComparison.Ordinal))
                        this[key] = val;
                    else
                        this[startRuleImport + key] = val;
                }
            }
            else
            {
                // the default isn't really correct, but no issue for us, since we don't provide any attrs in this case
                prtParams.AddAttributesTo(attrs);
            }
        }



        internal PRTJob(IMeshWrapper mesh, String rpkURLOrRuleFile)
          : this(mesh, rpkURLOrRuleFile, null)
        {
        }


        /// <summary>
        /// Normalises the start rule and decides between package and rule file from the file
        /// extension alone.
        /// </summary>
        internal PRTJob(IMeshWrapper mesh, String rpkURLOrRuleFile, string startRule)
        {
            this.mesh = mesh;
            if (startRule != null)
                StartRule = startRule;

            // The text is lowercased with a fixed culture before the test, so "City.RPK" also
            // counts as a package, and ruleFile is then derived from its base name.
            if (rpkURLOrRuleFile.ToLower(TextUtilities.EN_US).EndsWith(".rpk", StringComparison.Ordinal))
            {
                this.rpkURL = rpkURLOrRuleFile;

                this.ruleFile = GetRuleFile(rpkURLOrRuleFile);
            }
            else
            {
                this.ruleFile = rpkURLOrRuleFile;
            }
        }


        /// <summary>
        /// Returns the text after the first '$' up to and including the last '.'. For
        /// "style$rules.Start", start is 6 and end is 11, giving "rules.". Without '$', counting
        /// starts at index 0. With no '.' at all, as in "Default$Lot", or a '.' only at index 0,
        /// the result is empty, which makes the PRTJob constructor copy the attributes unchanged.
        /// </summary>
        internal static string GetImport(string ruleName)
        {
            int start = ruleName.IndexOf('$') + 1;
            int end = ruleName.LastIndexOf('.');
            if (end <= 0) return "";
            return ruleName.Substring(start, (end + 1) - start);
        }

        /// <summary>
        /// Returns everything before the first '$', e.g. "style" for "style$rules.Start", or an
        /// empty string when there is no '$'.
        /// </summary>
        internal static string GetStyle(string ruleName)
        {
            int end = ruleName.IndexOf('$');
            if (end < 0) return "";
            return ruleName.Substring(0, end);
        }


        /// <summary>
        /// Adds the Default style when the value carries none; only a '$' after the first character
        /// counts, so "Lot" becomes "Default$Lot" while "myStyle$Lot" is kept as is.
        /// </summary>
        internal string StartRule
        {
            set
            {
                startRule = value.IndexOf('$') > 0 ? value : "Default$" + value;
            }
        }


        /// <summary>
        /// Strips everything up to the last '/' and then up to the last '\', so both URL and
        /// Windows paths work, then swaps .rpk for .cgb under bin/; e.g. "C:\pkgs\city.rpk" gives
        /// "bin/city.cgb".
        /// </summary>
        internal static string GetRuleFile(string rpkURL) {
            // if this was a file it was probably a .rpk file and the rule file is a .cgb file with the same base name.
            var ret = rpkURL;
            string tmp;
            tmp = ret[(ret.LastIndexOf('/') + 1)..];
            tmp = tmp[(tmp.LastIndexOf('\\') + 1)..];
            ret = "bin/" + tmp.Replace(".rpk", ".cgb");
            return ret;
        }


        // PRTJob MUST set all attributes (through tthe respective setters)
        // in particular, you cannot expect PRT to inject/override listed attributes (such as initialFilegeodatabasePath)

        internal object this[string key]
        {
            // Keys with CGAUtilities.RULE_PREFIX are stored without it, so a prefixed and an
            // unprefixed name land on the same entry and the later write replaces the earlier
            // value.
            set
            {
                if (key.StartsWith(CGAUtilities.RULE_PREFIX, StringComparison.Ordinal))
                {
                    key = key[CGAUtilities.RULE_PREFIX.Length..];
                }
                attrs[key] = value;
            }

            // Looks the key up exactly as given, without stripping the prefix, and throws
            // KeyNotFoundException when it is absent.
            get
            {
                return attrs[key];
            }
        }


        /// <summary>
        /// The public overload returns the dictionary's struct enumerator so a foreach over a
        /// PRTJob avoids boxing; the two explicit overloads serve the interfaces.
        /// </summary>
        public Dictionary<string, object>.Enumerator GetEnumerator()
        {
            return attrs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return attrs.GetEnumerator();
        }

        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            return attrs.GetEnumerator();
        }


        /// <summary>
        /// Flattens attrs into three parallel key/value array pairs for the external call. A first
        /// pass counts the slots per kind, the arrays are allocated once at that size, and a second
        /// pass fills them; both passes test the types in the same order so counts and fill
        /// positions match. Array values take one slot per element under "name:i", e.g. "heights" =
        /// {3.0, 4.5} yields keys "heights:0" and "heights:1".
        /// </summary>
        internal void SetAttrs(ref string[] bAttrKeys, ref bool[] bAttrVals, ref string[] dAttrKeys, ref double[] dAttrVals, ref string[] sAttrKeys, ref string[] sAttrVals)
        {
            // first we count
            int bs = 0, ds = 0, ss = 0;
            foreach (KeyValuePair<string, object> entry in attrs)
            {
                if (entry.Value is bool) bs++;
                else if (ClassUtilities.IsNumber(entry.Value)) ds++;
                else if (entry.Value is string) ss++;
                else if (entry.Value is bool[] bArr) bs += bArr.Length;
                else if (entry.Value is double[] dArr) ds += dArr.Length;
                else if (entry.Value is string[] sArr) ss += sArr.Length;
            }
            // now we can allocate
            bAttrKeys = new string[bs]; bAttrVals = new bool[bs];
            dAttrKeys = new string[ds]; dAttrVals = new double[ds];
            sAttrKeys = new string[ss]; sAttrVals = new string[ss];
            // now we can put into arrays
            bs = 0; ds = 0; ss = 0;
            // The counters now serve as the next free index per kind; after this loop each equals
            // the length of its arrays.
            foreach (KeyValuePair<string, object> entry in attrs)
            {
                if (entry.Value is bool)
                {
                    bAttrKeys[bs] = entry.Key; bAttrVals[bs] = (bool)entry.Value;
                    bs++;
                }
                else if (ClassUtilities.IsNumber(entry.Value))
                {
                    // Any type that ClassUtilities.IsNumber accepts is widened to double here, so
                    // an int 3 is sent as 3.0.
                    dAttrKeys[ds] = entry.Key; dAttrVals[ds] = Convert.ToDouble(entry.Value, TextUtilities.EN_US);
                    ds++;
                }
                else if (entry.Value is string str)
                {
                    sAttrKeys[ss] = entry.Key; sAttrVals[ss] = str;
                    ss++;
                }
                else if (entry.Value is bool[] bArr)
                {
                    for (int i = 0; i < bArr.Length; i++)
                    {
                        bAttrKeys[bs] = entry.Key + ":" + i; bAttrVals[bs] = bArr[i];
                        bs++;
                    }
                }
                else if (entry.Value is double[] dArr)
                {
                    for (int i = 0; i < dArr.Length; i++)
                    {
                        dAttrKeys[ds] = entry.Key + ":" + i; dAttrVals[ds] = dArr[i];
                        ds++;
                    }
                }
                else if (entry.Value is string[] strArr)
                {
                    for (int i = 0; i < strArr.Length; i++)
                    {
                        sAttrKeys[ss] = entry.Key + ":" + i; sAttrVals[ss] = strArr[i];
                        ss++;
                    }
                }
                else
                {
                    // not good
                    Editor3DState.Severe("illegal value type:" + entry.Value.GetType().Name);
                }
            }
        }


        /// <summary>
        /// Flattens the attributes and calls PRTToolbox for multipatch output, passing the caller's
        /// result buffer; each returned entry pairs a multipatch with its reports.
        /// </summary>
        internal PRTMultipatchResult[] GenerateMultipatch(ShapeBufferWrapper result)
        {
            string[] bAttrKeys = null, dAttrKeys = null, sAttrKeys = null;
            bool[] bAttrVals = null;
            double[] dAttrVals = null;
            string[] sAttrVals = null;

            // now flatten out the attributes/arguments for transmission
            SetAttrs(ref bAttrKeys, ref bAttrVals, ref dAttrKeys, ref dAttrVals, ref sAttrKeys, ref sAttrVals);

            // external call(
            return PRTToolbox.GenerateMultipatch(PRTToolbox.CreateMeshWrapper(mesh), rpkURL, ruleFile, startRule, bAttrKeys, bAttrVals, dAttrKeys, dAttrVals, sAttrKeys, sAttrVals, result);
        }


        /// <summary>
        /// Same flattening as the other overload, but hands PRTToolbox a factory from a pointer and
        /// an int to ShapeBufferWrapper instead of one fixed buffer.
        /// </summary>
        internal PRTMultipatchResult[] GenerateMultipatch(Func<IntPtr, int, ShapeBufferWrapper> newShapeBufferWrapper)
        {
            string[] bAttrKeys = null, dAttrKeys = null, sAttrKeys = null;
            bool[] bAttrVals = null;
            double[] dAttrVals = null;
            string[] sAttrVals = null;

            // now flatten out the attributes/arguments for transmission
            SetAttrs(ref bAttrKeys, ref bAttrVals, ref dAttrKeys, ref dAttrVals, ref sAttrKeys, ref sAttrVals);

            // external call(
            return PRTToolbox.GenerateMultipatch(PRTToolbox.CreateMeshWrapper(mesh), rpkURL, ruleFile, startRule, bAttrKeys, bAttrVals, dAttrKeys, dAttrVals, sAttrKeys, sAttrVals, newShapeBufferWrapper);
        }


        /// <summary>
        /// Mesh variant: flattens the attributes and returns the PRTResult entries built by
        /// PRTToolbox.Generate.
        /// </summary>
        internal PRTResult[] Generate()
        {
            string[] bAttrKeys = null, dAttrKeys = null, sAttrKeys = null;
            bool[] bAttrVals = null;
            double[] dAttrVals = null;
            string[] sAttrVals = null;

            // now flatten out the attributes/arguments for transmission
            SetAttrs(ref bAttrKeys, ref bAttrVals, ref dAttrKeys, ref dAttrVals, ref sAttrKeys, ref sAttrVals);

            // external call(
            return PRTToolbox.Generate(PRTToolbox.CreateMeshWrapper(mesh), rpkURL, ruleFile, startRule, bAttrKeys, bAttrVals, dAttrKeys, dAttrVals, sAttrKeys, sAttrVals);
        }

    }
    /** The parameter set for PRT Jobs. Can be serialized to JSON. */
    internal sealed class PRTParams
    {
        /// <summary>
        /// Reserved top-level JSON keys for the start rule, the rule source and the generator type
        /// name; Set and ToJSON handle them apart from the attributes.
        /// </summary>
        internal const string AS_START_RULE = "/ce/rule/_startRule";
        internal const string AS_RPK_URL = "/ce/rule/rpkURL";
        internal const string AS_GENERATOR = "/ce/rule/__generatorClassName";

        /// <summary>
        /// Holds either a package URI or a rule file path; HasRpkURI decides which by searching for
        /// ".rpk".
        /// </summary>
        private string rpkURLOrRuleFile = null;
        private string startRule = null;
        /// <summary>
        /// Equals compares it by runtime type only, and ToJSON writes its full type name.
        /// </summary>
        private PRTGenerator generator;

        /// <summary>
        /// The JSON text last read by Set(string) or copied from a source; ToJSON does not use it
        /// and always writes afresh.
        /// </summary>
        private string json = null;

        /// <summary>
        /// Values are bool, double, string, or bool[], double[], string[]; these are the types
        /// ToJSON writes.
        /// </summary>
        private Dictionary<String, object> attributes = new Dictionary<String, object>();

        // for GetAttributes func
        private string[] namesCache = null;

        internal PRTParams(string json)
        {
            Set(json);
        }


        /// <summary>
        /// Uses a new default PRTGenerator; unlike the generator overloads, nothing is registered
        /// with Editor3DState.
        /// </summary>
        internal PRTParams(string rpkURLOrRuleFile, string startRule)
        {
            this.rpkURLOrRuleFile = rpkURLOrRuleFile;
            StartRule = startRule;
            this.generator = new PRTGenerator();
        }

        internal PRTParams(PRTGenerator generator, string startRule)
        {
            this.rpkURLOrRuleFile = null;
            StartRule = startRule;
            this.generator = generator;
            Editor3DState.AddGenerator(generator);
        }

        internal PRTParams(PRTGenerator generator, string rpkURLOrRuleFile, string startRule)
        {
            this.rpkURLOrRuleFile = rpkURLOrRuleFile;
            StartRule = startRule;
            this.generator = generator;
            Editor3DState.AddGenerator(generator);
        }


        internal PRTParams(PRTParams source)
        {
            Set(source);
        }


        /// <summary>
        /// Reads a flat JSON object. The three reserved keys go to their fields and every other
        /// property becomes an attribute, added to the existing ones with Dictionary.Add, so a name
        /// already present or repeated in the JSON throws ArgumentException. Null and object values
        /// are skipped.
        /// </summary>
        internal void Set(string json)
        {
            // this is a very limited reader
            // * only one level

            string mStartRule = null;
            string mRpkUrl = null;
            PRTGenerator mGenerator = null;

            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement root = doc.RootElement;
                foreach (JsonProperty property in root.EnumerateObject())
                {
                    if (property.Name == AS_START_RULE)
                    {
                        mStartRule = property.Value.GetString();
                    }
                    else if (property.Name == AS_RPK_URL)
                    {
                        mRpkUrl = property.Value.GetString();
                    }
                    else if (property.Name == AS_GENERATOR)
                    {
                        // Looks the generator up by name in Editor3DState.generators; a stored
                        // object that is not a PRTGenerator fails the cast and surfaces as
                        // IOException. If the lookup yields null, the default generator is used
                        // below.
                        try
                        {
                            mGenerator = (PRTGenerator)Editor3DState.generators.GetValueOrNull(property.Value.GetString());
                        }
                        catch (Exception)
                        {
                            throw new IOException("Unable to instantiate '" + property.Value.GetString() + "'");
                        }
                    }
                    else
                    {
                        switch (property.Value.ValueKind)
                        {
                            case JsonValueKind.True:
                                attributes.Add(property.Name, true);
                                break;
                            case JsonValueKind.False:
                                attributes.Add(property.Name, false);
                                break;
                            case JsonValueKind.Number:
                                attributes.Add(property.Name, property.Value.GetDouble());
                                break;
                            case JsonValueKind.String:
                                attributes.Add(property.Name, property.Value.GetString());
                                break;
                            // Elements are sorted by kind and only one kind survives, bools before
                            // numbers before strings; e.g. [true, 2, "a"] stores bool[] {true}. An
                            // empty array, or one holding only nulls or objects, adds no
                            // attribute.
                            case JsonValueKind.Array:
                                List<bool> bools = new List<bool>();
                                List<double> doubles = new List<double>();
                                List<string> strings = new List<string>();
                                foreach (JsonElement element in property.Value.EnumerateArray())
                                {
                                    switch (element.ValueKind)
                                    {
                                        case JsonValueKind.True:
                                            bools.Add(true);
                                            break;
                                        case JsonValueKind.False:
                                            bools.Add(false);
                                            break;
                                        case JsonValueKind.Number:
                                            doubles.Add(element.GetDouble());
                                            break;
                                        case JsonValueKind.String:
                                            strings.Add(element.GetString());
                                            break;
                                    }
                                }
                                if (bools.Count > 0)
                                {
                                    attributes.Add(property.Name, bools.ToArray());
                                }
                                else if (doubles.Count > 0)
                                {
                                    attributes.Add(property.Name, doubles.ToArray());
                                }
                                else if (strings.Count > 0)
                                {
                                    attributes.Add(property.Name, strings.ToArray());
                                }
                                break;
                        }
                    }
                }
            }

            // only overwrite if we had no issues
            this.json = json;

            // now process the well-known props
            if (mStartRule == null) throw new IOException("missing _startRule");
            // Both reserved keys are required and their absence throws IOException; the attributes
            // read above have already been added by then.
            StartRule = mStartRule;
            if (mRpkUrl == null) throw new IOException("missing rpkURL/rule file");
            rpkURLOrRuleFile = mRpkUrl;
            this.generator = mGenerator ?? new PRTGenerator();
        }

        internal void Set(PRTParams source)
        {
            this.rpkURLOrRuleFile = source.rpkURLOrRuleFile;
            StartRule = source.StartRule;
            this.generator = source.generator;
            this.json = source.json;
            // A fresh dictionary is created and the typed arrays are cloned, so later Put calls or
            // element edits on either instance do not leak into the other. Scalars and strings are
            // shared, which is harmless because they are immutable. The names cache is reset
            // here.
            this.attributes = new();
            namesCache = null;
            foreach (KeyValuePair<string, object> entry in source.attributes)
            {
                var key = entry.Key;
                var val = entry.Value;

                // deep copy
                if (val is bool[] bArr) attributes.Add(key, (bool[])bArr.Clone());
                else if (val is double[] dArr) attributes.Add(key, (double[])dArr.Clone());
                else if (val is string[] strArr) attributes.Add(key, (string[])strArr.Clone());
                else attributes.Add(key, val);
            }
        }


        /// <summary>
        /// Empties the start rule and the attributes but keeps the rule source, the generator and
        /// the stored JSON.
        /// </summary>
        internal void Clear()
        {
            startRule = "";
            attributes.Clear();
            namesCache = null;
        }


        public override int GetHashCode()
        {
            // All attribute values feed the hash, so equal objects hash equally. Array values
            // hash by content, so equal but separate arrays produce the same hash.
            int hash = StartRule.GetHashCode();
            // XOR makes the hash independent of entry order, and keys are not mixed in, so maps
            // with the same values under different names hash alike.
            foreach (KeyValuePair<string, object> entry in attributes)
            {
                hash ^= ValueHash(entry.Value);
            }
            return hash;
        }

        /// <summary>
        /// Arrays fold their elements in order with the 17/31 scheme, so {1.0, 2.0} and {2.0, 1.0}
        /// are hashed as different sequences; other values use their own GetHashCode.
        /// </summary>
        private static int ValueHash(object value)
        {
            if (value is Array arr)
            {
                int h = 17;
                foreach (object item in arr) h = h * 31 + (item?.GetHashCode() ?? 0);
                return h;
            }
            return value.GetHashCode();
        }


        /// <summary>
        /// Two sets match when rule source, start rule, generator type and every attribute agree.
        /// Arrays compare element-wise through ArrayUtilities and scalars through Equals, and
        /// values of different runtime types, such as double[] against bool[], are unequal at once.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is PRTParams o)
            {
                if (rpkURLOrRuleFile != o.rpkURLOrRuleFile) return false;
                if (StartRule != o.StartRule) return false;
                if (generator.GetType() != o.generator.GetType()) return false;
                if (attributes.Count != o.attributes.Count) return false;
                // The counts already match, so a key missing on the other side is treated as a
                // mismatch. Two maps that differ only in key names therefore compare unequal.
                foreach (KeyValuePair<string, object> entry in attributes)
                {
                    if (o.attributes.TryGetValue(entry.Key, out object otherVal))
                    {
                        if (otherVal.GetType() != entry.Value.GetType()) return false;
                        if (otherVal is bool[] bArr && !ArrayUtilities.Equals<bool>(bArr, (bool[])entry.Value)) return false;
                        if (otherVal is double[] dArr && !ArrayUtilities.Equals<double>(dArr, (double[])entry.Value)) return false;
                        if (otherVal is string[] strArr && !ArrayUtilities.Equals<string>(strArr, (string[])entry.Value)) return false;
                        if (!otherVal.GetType().IsArray && !otherVal.Equals(entry.Value)) return false;
                    }
                    else return false;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Resolved through PRTGenerator.GetRuleFileInfo on every read; nothing is cached.
        /// </summary>
        internal RuleFileInfo RuleFileInfo { get { return PRTGenerator.GetRuleFileInfo(rpkURLOrRuleFile); } }


        /// <summary>
        /// RpkURI and RuleFile are complementary: one returns the stored source, the other an empty
        /// string.
        /// </summary>
        internal string RpkURI { get { return HasRpkURI ? rpkURLOrRuleFile : ""; } }

        internal string RuleFile { get { return HasRpkURI ? "" : rpkURLOrRuleFile; } }

        /// <summary>
        /// Matches ".rpk" anywhere in the text, ignoring case under the current culture, e.g.
        /// "data/City.RPK".
        /// </summary>
        internal bool HasRpkURI {
            get { return rpkURLOrRuleFile.Contains(".rpk", StringComparison.CurrentCultureIgnoreCase); }
        }


        /// <summary>
        /// Every mutating method clears namesCache, so Attributes rebuilds its key list on the next
        /// read.
        /// </summary>
        internal bool Remove(string attribute)
        {
            namesCache = null;
            return attributes.Remove(attribute);
        }

        /// <summary>
        /// Each Put stores or replaces the value and returns it, which lets the Get methods below
        /// store a default and return it in one step.
        /// </summary>
        internal bool Put(string attribute, bool value)
        {
            attributes[attribute] = value;
            namesCache = null;
            return value;
        }

        internal bool[] Put(string attribute, bool[] values)
        {
            attributes[attribute] = values;
            namesCache = null;
            return values;
        }

        /// <summary>
        /// Returns the stored bool. When the key is missing or holds another type, def is stored in
        /// its place and returned, so a double under that name is overwritten.
        /// </summary>
        internal bool GetBoolean(string attribute, bool def)
        {
            object o = attributes.GetValueOrNull(attribute);
            if (o is bool b) return b;
            return Put(attribute, def);
        }

        /// <summary>
        /// Only a bool[] counts; otherwise the static ClassUtilities.EMPTY_booleanA is stored under
        /// the name and returned.
        /// </summary>
        internal bool[] GetBooleans(string attribute)
        {
            bool[] o = attributes.GetValueOrNull(attribute) as bool[];
            if (o != null) return o;
            return Put(attribute, ClassUtilities.EMPTY_booleanA as bool[]);
        }


        /// <summary>
        /// The Is methods only test the stored runtime type and never store a default.
        /// </summary>
        internal bool IsBoolean(string attribute)
        {
            return attributes.GetValueOrNull(attribute) is bool;
        }

        internal bool IsBooleans(string attribute)
        {
            return attributes.GetValueOrNull(attribute) is bool[];
        }


        internal double Put(string attribute, double value)
        {
            attributes[attribute] = value;
            namesCache = null;
            return value;
        }

        internal double[] Put(string attribute, double[] values)
        {
            attributes[attribute] = values;
            namesCache = null;
            return values;
        }

        /// <summary>
        /// Accepts any value ClassUtilities.IsNumber recognises and converts it to double;
        /// otherwise def replaces the entry.
        /// </summary>
        internal double GetFloat(string attribute, double def)
        {
            object o = attributes.GetValueOrNull(attribute);
            if (ClassUtilities.IsNumber(o)) return Convert.ToDouble(o, TextUtilities.EN_US);
            return Put(attribute, def);
        }

        /// <summary>
        /// Only a double[] is returned as is; anything else is replaced by
        /// ClassUtilities.EMPTY_doubleA.
        /// </summary>
        internal double[] GetFloats(string attribute)
        {
            object o = attributes.GetValueOrNull(attribute);
            if (o is double[] foo) return foo;
            return Put(attribute, ClassUtilities.EMPTY_doubleA as double[]);
        }


        internal bool IsFloat(string attribute)
        {
            return ClassUtilities.IsNumber(attributes.GetValueOrNull(attribute));
        }

        internal bool IsFloats(string attribute)
        {
            return attributes.GetValueOrNull(attribute) is double[];
        }


        internal string Put(string attribute, string value)
        {
            attributes[attribute] = value;
            namesCache = null;
            return value;
        }

        internal string[] Put(string attribute, string[] values)
        {
            attributes[attribute] = values;
            namesCache = null;
            return values;
        }

        /// <summary>
        /// Any non-null value counts and is returned through its ToString, so a stored 2.5 comes
        /// back as text and a bool[] as its type name; only a missing key stores def.
        /// </summary>
        internal string GetString(string attribute, string def)
        {
            object o = attributes.GetValueOrNull(attribute);
            if (o != null) return o.ToString();
            return Put(attribute, def);
        }

        /// <summary>
        /// Only a string[] counts; otherwise ClassUtilities.EMPTY_StringA replaces the entry.
        /// </summary>
        internal string[] GetStrings(string attribute)
        {
            string[] o = attributes.GetValueOrNull(attribute) as string[];
            if (o != null) return o;
            return Put(attribute, ClassUtilities.EMPTY_StringA as string[]);
        }


        internal bool IsString(string attribute)
        {
            return attributes.GetValueOrNull(attribute) is string;
        }

        internal bool IsStrings(string attribute)
        {
            return attributes.GetValueOrNull(attribute) is string[];
        }


        /// does not set a default
        internal double[] GetVector3D(string attribute)
        {
            // A vector is stored as three attributes with X, Y and Z appended, e.g. "offset" reads
            // "offsetX", "offsetY" and "offsetZ"; if any of the three is missing or not numeric,
            // the result is null.
            object oX = attributes.GetValueOrNull(attribute + "X");
            object oY = attributes.GetValueOrNull(attribute + "Y");
            object oZ = attributes.GetValueOrNull(attribute + "Z");

            if (!ClassUtilities.IsNumber(oX) || !ClassUtilities.IsNumber(oY) || !ClassUtilities.IsNumber(oZ)) return null;
            return new double[] { Convert.ToDouble(oX, TextUtilities.EN_US), Convert.ToDouble(oY, TextUtilities.EN_US), Convert.ToDouble(oZ, TextUtilities.EN_US) };
        }


        /// does not set a default
        internal object Get(string attr)
        {
            return attributes.GetValueOrNull(attr);
        }


        /// <summary>
        /// Writes the three component attributes read back by GetVector3D, replacing existing
        /// components.
        /// </summary>
        internal void Put(string attribute, double x, double y, double z)
        {
            attributes[attribute + "X"] = Convert.ToDouble(x);
            attributes[attribute + "Y"] = Convert.ToDouble(y);
            attributes[attribute + "Z"] = Convert.ToDouble(z);
            namesCache = null;
        }


        /// <summary>
        /// Writes the attributes first, in dictionary order, then the three reserved keys, giving
        /// the flat shape that Set(string) reads back. Values of any other type, such as an int,
        /// are not written.
        /// </summary>
        internal string ToJSON()
        {
            using (MemoryStream stream = new())
            {
                using (Utf8JsonWriter writer = new(stream))
                {
                    writer.WriteStartObject();

                    // write non-system attributes first
                    foreach (var entry in attributes)
                    {
                        if (entry.Value is bool b) writer.WriteBoolean(entry.Key, b);
                        else if (entry.Value is double d) writer.WriteNumber(entry.Key, d);
                        else if (entry.Value is string str) writer.WriteString(entry.Key, str);
                        else if (entry.Value is bool[] bArr)
                        {
                            writer.WriteStartArray(entry.Key);
                            foreach (bool bVal in bArr)
                            {
                                writer.WriteBooleanValue(bVal);
                            }
                            writer.WriteEndArray();
                        }
                        else if (entry.Value is double[] dArr)
                        {
                            writer.WriteStartArray(entry.Key);
                            foreach (double dVal in dArr)
                            {
                                writer.WriteNumberValue(dVal);
                            }
                            writer.WriteEndArray();
                        }
                        else if (entry.Value is string[] strArr)
                        {
                            writer.WriteStartArray(entry.Key);
                            foreach (string strVal in strArr)
                            {
                                writer.WriteStringValue(strVal);
                            }
                            writer.WriteEndArray();
                        }
                    }

                    // write the well-known system attributes/properties
                    // * _startRule
                    // * rpkURL
                    // * __generatorClassName
                    writer.WriteString(AS_START_RULE, startRule);
                    writer.WriteString(AS_RPK_URL, rpkURLOrRuleFile);
                    // The generator is recorded by full type name, which Set(string) resolves
                    // through Editor3DState.generators.
                    writer.WriteString(AS_GENERATOR, generator.GetType().FullName);

                    writer.WriteEndObject();
                    // Flush pushes the writer's buffered bytes into the stream; reading
                    // stream.ToArray before it would give incomplete JSON.
                    writer.Flush();

                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// The key array is built on first read and reused until a method clears namesCache, so
        /// callers receive the same array instance each time.
        /// </summary>
        internal string[] Attributes { get {
                if (namesCache == null) namesCache = attributes.Keys.ToArray();
                return namesCache;
            } }

        /// <summary>
        /// Plain accessor: unlike PRTJob, it adds no Default$ style.
        /// </summary>
        internal string StartRule { get { return startRule; } set { startRule = value; } }


        /// <returns>The meshes generated by the PRT</returns>
        internal MeshWrapper[] Generate(Editor3DState est, C3DBufferGeometry.Face inputFace, C3DMaterial faceMaterialId, List<PRTReports> reports)
        {
            // Delegates to the configured generator, passing this set for the attributes and the
            // caller's reports list along.
            return generator.Generate(est, inputFace, faceMaterialId, this, reports);
        }

        public override string ToString()
        {
            return ToJSON();
        }

        internal void AddAttributesTo(Dictionary<string, object> attrs)
        {
            // Keys are handed over as stored; the import prefixing that PRTJob applies in the
            // other branch is not done on this path.
            attrs.PutAll(attributes);
        }
    }

    /** Transports reports from PRT back to the caller. */
    internal class PRTReports
    {
        /// <summary>
        /// Each report name maps to its values in arrival order, so a name reported several times
        /// keeps every value.
        /// </summary>
        internal readonly Dictionary<String, List<bool>> bools = new();
        internal readonly Dictionary<String, List<double>> doubles = new();
        internal readonly Dictionary<String, List<String>> strings = new();

        public override string ToString()
        {
            return "b:" + TextUtilities.ToString(bools) + ",d:" + TextUtilities.ToString(doubles) + ",s:" + TextUtilities.ToString(strings);
        }
    }

    /// <summary>
    /// Mesh output of one generation call plus its reports.
    /// </summary>
    internal sealed class PRTResult : PRTReports
    {
        /** This mesh is the piece of the resulting mesh (from PRT) that was created from one inputFace. */
        internal readonly MeshWrapper mesh;

        /// <summary>
        /// The report arrays come in key/value pairs; booleans arrive as bytes.
        /// </summary>
        internal static PRTResult Create(IMeshWrapper mesh, string[] bReportsKeys, byte[] bReportsVals, string[] dReportsKeys, double[] dReportsVals, string[] sReportsKeys, string[] sReportsVals)
        {
            return new PRTResult(mesh, bReportsKeys, bReportsVals, dReportsKeys, dReportsVals, sReportsKeys, sReportsVals);
        }

        /** This mesh is the piece of the resulting mesh (from PRT) that was created from one inputFace. */
        private PRTResult(IMeshWrapper _mesh, string[] bReportsKeys, byte[] bReportsVals, string[] dReportsKeys, double[] dReportsVals, string[] sReportsKeys, string[] sReportsVals)
        {
            // seal the mesh, right away
            this.mesh = MeshWrapper.Convert(_mesh);

            // Each kind is optional and a null key array skips it; each value array must be at
            // least as long as its keys. A byte is true when non-zero, e.g. 0 gives false and 2
            // gives true.
            if (bReportsKeys != null)
            {
                for (int i = 0; i < bReportsKeys.Length; i++)
                {
                    List<bool> list;
                    if (bools.TryGetValue(bReportsKeys[i], out list))
                    {
                        list.Add(bReportsVals[i] != 0);
                    }
                    else
                    {
                        // A one-element list is made by setting its count to 1 and writing slot 0
                        // through a span, which gives the same result as Add on an empty list.
                        list = new(1); CollectionsMarshal.SetCount(list, 1); CollectionsMarshal.AsSpan(list)[0] = bReportsVals[i] != 0;
                        this.bools[bReportsKeys[i]] = list;
                    }
                }
            }

            if (dReportsKeys != null)
            {
                for (int i = 0; i < dReportsKeys.Length; i++)
                {
                    List<double> list;
                    if (doubles.TryGetValue(dReportsKeys[i], out list))
                    {
                        list.Add(dReportsVals[i]);
                    }
                    else
                    {
                        list = new(1); CollectionsMarshal.SetCount(list, 1); CollectionsMarshal.AsSpan(list)[0] = dReportsVals[i];
                        this.doubles[dReportsKeys[i]] = list;
                    }
                }
            }

            if (sReportsKeys != null)
            {
                for (int i = 0; i < sReportsKeys.Length; i++)
                {
                    List<string> list;
                    if (strings.TryGetValue(sReportsKeys[i], out list))
                    {
                        list.Add(sReportsVals[i]);
                    }
                    else
                    {
                        list = new(1); CollectionsMarshal.SetCount(list, 1); CollectionsMarshal.AsSpan(list)[0] = sReportsVals[i];
                        this.strings[sReportsKeys[i]] = list;
                    }
                }
            }
        }

        public override string ToString()
        {
            return "PRTResult '" + mesh.Name + "',faces:" + mesh.FaceCount + ",reports:" + base.ToString();
        }
    }

    internal sealed class PRTMultipatchResult : PRTReports
    {
        /** This multipatch is the piece of the resulting geometry (from PRT) that was created from one inputFace. */
        internal readonly ShapeBufferWrapper multipatch;

        internal static PRTMultipatchResult Create(ShapeBufferWrapper multipatch, string[] bReportsKeys, byte[] bReportsVals, string[] dReportsKeys, double[] dReportsVals, string[] sReportsKeys, string[] sReportsVals)
        {
            return new PRTMultipatchResult(multipatch, bReportsKeys, bReportsVals, dReportsKeys, dReportsVals, sReportsKeys, sReportsVals);
        }

        /// <summary>
        /// Same report gathering as PRTResult, but the multipatch is stored as given rather than
        /// converted.
        /// </summary>
        internal PRTMultipatchResult(ShapeBufferWrapper multipatch, string[] bReportsKeys, byte[] bReportsVals, string[] dReportsKeys, double[] dReportsVals, string[] sReportsKeys, string[] sReportsVals)
        {
            this.multipatch = multipatch;

            // Repeated names append, e.g. keys {"a", "a"} with bytes {1, 0} give a → [true,
            // false].
            if (bReportsKeys != null)
            {
                for (int i = 0; i < bReportsKeys.Length; i++)
                {
                    List<bool> list;
                    if (bools.TryGetValue(bReportsKeys[i], out list))
                    {
                        list.Add(bReportsVals[i] != 0);
                    }
                    else
                    {
                        list = new(1); CollectionsMarshal.SetCount(list, 1); CollectionsMarshal.AsSpan(list)[0] = bReportsVals[i] != 0;
                        this.bools[bReportsKeys[i]] = list;
                    }
                }
            }

            if (dReportsKeys != null)
            {
                for (int i = 0; i < dReportsKeys.Length; i++)
                {
                    List<double> list;
                    if (doubles.TryGetValue(dReportsKeys[i], out list))
                    {
                        list.Add(dReportsVals[i]);
                    }
                    else
                    {
                        list = new(1); CollectionsMarshal.SetCount(list, 1); CollectionsMarshal.AsSpan(list)[0] = dReportsVals[i];
                        this.doubles[dReportsKeys[i]] = list;
                    }
                }
            }

            if (sReportsKeys != null)
            {
                for (int i = 0; i < sReportsKeys.Length; i++)
                {
                    List<string> list;
                    if (strings.TryGetValue(sReportsKeys[i], out list))
                    {
                        list.Add(sReportsVals[i]);
                    }
                    else
                    {
                        list = new(1); CollectionsMarshal.SetCount(list, 1); CollectionsMarshal.AsSpan(list)[0] = sReportsVals[i];
                        this.strings[sReportsKeys[i]] = list;
                    }
                }
            }
        }

        public override string ToString()
        {
            return "PRTMultipatchResult reports:" + base.ToString();
        }
    }
}
