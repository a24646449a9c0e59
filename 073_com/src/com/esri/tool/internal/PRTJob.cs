namespace com.esri.tool.@internal {
    [System.Serializable]
    [IKVM.Attributes.SignatureAttribute("Ljava/util/HashMap<Ljava/lang/String;Ljava/lang/Object;>;")]
    [IKVM.Attributes.ModifiersAttribute((IKVM.Attributes.Modifiers)32, true)]
    public class PRTJob : java.util.HashMap
    {
        private const long serialVersionUID = 2704484246156040503L;
        [IKVM.Attributes.ModifiersAttribute((IKVM.Attributes.Modifiers)18)]
        private com.esri.tool.ICEToolbox cetb;
        [IKVM.Attributes.ModifiersAttribute((IKVM.Attributes.Modifiers)17)]
        public com.esri.prt.clients.ce.MeshWrapper mesh;
        [IKVM.Attributes.ModifiersAttribute((IKVM.Attributes.Modifiers)17)]
        public string rpkURL;
        /// <summary>
        /// Null when no start rule was given; otherwise it holds the value normalised by
        /// setStartRule, so it always contains a '$' after its first character.
        /// </summary>
        public string startRule;
        [IKVM.Attributes.ModifiersAttribute((IKVM.Attributes.Modifiers)17)]
        public string ruleFile;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 131, 130, 109 })]
        public PRTJob(com.esri.tool.ICEToolbox cetb, com.esri.prt.clients.ce.MeshWrapper mesh, string rpkURL) :
            this(cetb, mesh, rpkURL, (string)null)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 125, 130, 110, 115 })]
        public virtual object put(string key, object value)
        {
            // Keys under the "/ce/rule/" prefix are stored without it, so "/ce/rule/height" is
            // stored as "height"; keys without the prefix are stored unchanged.
            if (java.lang.String.instancehelper_startsWith(key, "/ce/rule/"))
            {
                key = java.lang.String.instancehelper_substring(key, java.lang.String.instancehelper_length("/ce/rule/"));
            };
            return base.put((object)key, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 128, 130, 127, 16 })]
        public virtual void setStartRule(string startRule)
        {
            // indexOf returns -1 when there is no '$' and 0 when '$' is the first character, and
            // both cases get the "Default$" prefix: "Lot" becomes "Default$Lot" and "$Lot" becomes
            // "Default$$Lot", while "Style$Lot" is kept as given.
            this.startRule = java.lang.String.instancehelper_indexOf(startRule, 36) <= 0 ?
                new java.lang.StringBuilder().append("Default$").append(startRule).toString() : startRule;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 130, 98, 105, 104, 104, 104, 109, 109 })]
        public PRTJob(com.esri.tool.ICEToolbox cetb, com.esri.prt.clients.ce.MeshWrapper mesh, string rpkURL, string
            startRule)
        {
            this.cetb = cetb;
            this.mesh = mesh;
            this.rpkURL = rpkURL;
            // A null start rule bypasses setStartRule, so the field stays null instead of becoming
            // "Default$null".
            if (startRule != null) setStartRule(startRule);
            // ruleFile is computed from rpkURL alone, so it does not depend on the start rule set
            // just before.
            this.ruleFile = getRuleFile(rpkURL);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 137, 130, 119, 109, 109, 127, 10, 120, 155, 255, 15, 61,
            232, 69, 111 })]
        public PRTJob(com.esri.tool.ICEToolbox cetb, com.esri.prt.clients.ce.MeshWrapper mesh, com.esri.tool.PRTParams
            @params) :
            this(cetb, mesh, @params.rpkUrlField, @params.startRuleField)
        {
            java.util.Iterator i1 = null;
            java.util.Map.Entry me1 = null;
            string s1 = null;

            // startRule has already been normalised by the chained constructor, so for
            // "Default$street.Lot" the import prefix is "street.".
            s1 = getImport(startRule);
            if (java.lang.String.instancehelper_length(s1) > 0)
            {
                i1 = @params.attributes.entrySet().iterator();
                while (i1.hasNext())
                {
                    me1 = (java.util.Map.Entry)(object)i1.next();
                    // Keys beginning with "/" are passed through put unchanged, where the
                    // "/ce/rule/" prefix is stripped; other keys are qualified with the import
                    // prefix, so "height" becomes "street.height".
                    if (java.lang.String.instancehelper_startsWith((string)(object)me1.getKey(), "/"))
                    {
                        put((string)(object)me1.getKey(), (object)me1.getValue());
                    }
                    else
                    {
                        put(new java.lang.StringBuilder().append(s1).append((string)(object)me1.getKey()).
                            toString(), (object)me1.getValue());
                    };
                };
            }
            else
            {
                // With no import prefix the attributes are copied in bulk by the inherited putAll
                // rather than key by key through put.
                putAll((java.util.Map)(object)@params.attributes);
            };
        }

        [IKVM.Attributes.LineNumberTableAttribute((ushort)76)]
        public virtual com.esri.tool.ICEToolbox getCEToolbox()
        {
            return cetb;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 134, 162, 108, 106 })]
        public static string getImport(string ruleName)
        {
            // i1 is the position just after the first '$'; i2 is the last '.', and a result of 0
            // or -1 from it yields an empty prefix.
            int i1 = java.lang.String.instancehelper_indexOf(ruleName, 36) + 1;
            int i2 = java.lang.String.instancehelper_lastIndexOf(ruleName, 46);
            // The returned prefix keeps its trailing dot: "Default$street.Lot" gives i1 = 8 and i2
            // = 14, so substring(8, 15) is "street.".
            return i2 <= 0 ? "" : java.lang.String.instancehelper_substring(ruleName, i1, i2 + 1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 127, 130, 114, 114, 127, 46 })]
        public static string getRuleFile(string rpkURL)
        {
            string s1 = null;
            string s2 = null;

            // The path is stripped up to the last '/' and then the last '\\', so both separator
            // styles work: "C:\\rules\\city.rpk" becomes "city.rpk" and then "bin/city.cgb".
            s2 = java.lang.String.instancehelper_substring(rpkURL, java.lang.String.instancehelper_lastIndexOf(
                rpkURL, 47) + 1);
            s1 = java.lang.String.instancehelper_substring(s2, java.lang.String.instancehelper_lastIndexOf(
                s2, 92) + 1);
            s2 = new java.lang.StringBuilder().
            append("bin/").
            append(java.lang.String.instancehelper_replace(s1, java.lang.CharSequence.Cast(".rpk"),
                java.lang.CharSequence.Cast(".cgb"))).
            toString();
            return s2;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.LineNumberTableAttribute(new byte[] { 159, 132, 98, 106 })]
        public static string getStyle(string ruleName)
        {
            int i1 = java.lang.String.instancehelper_indexOf(ruleName, 36);
            // Returns the text before the first '$', so "Default$Lot" gives "Default"; a name
            // without '$' gives "".
            return i1 < 0 ? "" : java.lang.String.instancehelper_substring(ruleName, 0, i1);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [IKVM.Attributes.ModifiersAttribute((IKVM.Attributes.Modifiers)4161)]
        [IKVM.Attributes.LineNumberTableAttribute((ushort)12)]
        public override object put(object obj1, object obj2)
        {
            // Routes every untyped put, including calls made through the Map interface, to the
            // string overload so prefix stripping applies; a key that is not a string fails the
            // cast.
            return put((string)obj1, obj2);
        }

        /// <summary>
        /// Deserialization constructor; it restores only the base map's state and assigns none of
        /// the fields.
        /// </summary>
        [IKVM.Attributes.HideFromJavaAttribute]
        protected PRTJob(System.Runtime.Serialization.SerializationInfo a, 
            System.Runtime.Serialization.StreamingContext b)
            : base(a, b)
        {
        }
    }
}
