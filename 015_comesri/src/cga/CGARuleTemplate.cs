/*
 * Represents one start rule of a rule package as a tool template. The constructor loads the
 * package's RuleFileInfo, finds the entry for the start rule and reads option keywords from its
 * @Description annotation into boolean flags, which are afterwards only read. Templates are equal,
 * hashed and ordered by ordinal alone. Activated and Deactivated pass the state to the callback
 * and then refresh the tool configuration.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Windows;

namespace com.esri.cga
{
    internal sealed class CGARuleTemplate : IComparable
    {
        private readonly int _ordinal;
        private readonly Module _module;
        private readonly string _id;
        private readonly Uri _rpkURI;
        private readonly string _startRule;

        private readonly RuleFileInfo _ruleFileInfo;

        internal readonly Func<int, object, string, int, Vector3, Vector3[], bool,
         Dictionary<string, double>, Dictionary<string, List<bool>>, Dictionary<string, List<double>>,
          Dictionary<string, List<string>>, bool> _fireEvent;

        internal readonly Action<bool> _activated;

        private readonly bool supportsExtrudeToGround;
        private readonly bool removeCoplanar;
        private readonly bool cleanupVertices;
        private readonly bool unify;
        private readonly bool noCleanup;
        private readonly bool replaceFace;

        internal CGARuleTemplate(int ordinal, Module module, string id, Uri rpkURI, string startRule,
         Func<int, object, string, int, Vector3, Vector3[], bool,
         Dictionary<string, double>, Dictionary<string, List<bool>>, Dictionary<string, List<double>>,
          Dictionary<string, List<string>>, bool> fireEvent, Action<bool> activated)
        {
            _ordinal = ordinal;
            _module = module;
            _id = id;
            _rpkURI = rpkURI;
            _startRule = startRule;

            // The package is looked up by its absolute URI string; an exception from this call
            // propagates out of the constructor.
            _ruleFileInfo = com.esri.prt.PRTToolbox.GetRuleFileInfo(rpkURI.AbsoluteUri);
            foreach (CGAEntry cgaEntry in _ruleFileInfo.Rules)
            {
                // Matches by short name or by the fully qualified style$name form with ordinal
                // comparison; every matching entry is scanned, and flags are only ever set, never
                // cleared.
                if (cgaEntry.Name.Equals(startRule, StringComparison.Ordinal) ||
                    cgaEntry.FQName.Equals(startRule, StringComparison.Ordinal))
                {
                    // found rule
                    foreach (CGAAnnot annot in cgaEntry.Annotations)
                    {
                        // This is an exact, case-sensitive match, so other annotations are
                        // ignored.
                        if (annot.Name.Equals("@Description", StringComparison.Ordinal))
                        {
                            foreach (CGAAnnotArgument annotArg in annot.Arguments)
                            {
                                if (annotArg.sval != null)
                                {
                                    // These are substring tests, so one description can switch on
                                    // several options: "unify removeCoplanar" sets both unify and
                                    // removeCoplanar, and a longer word that contains a keyword
                                    // also counts.
                                    if (annotArg.sval.Contains("supportsDistanceToGround"))
                                    {
                                        supportsExtrudeToGround = true;
                                    }
                                    if (annotArg.sval.Contains("unify"))
                                    {
                                        unify = true;
                                    }
                                    if (annotArg.sval.Contains("removeCoplanar"))
                                    {
                                        removeCoplanar = true;
                                    }
                                    if (annotArg.sval.Contains("cleanupVertices"))
                                    {
                                        cleanupVertices = true;
                                    }
                                    if (annotArg.sval.Contains("noCleanup"))
                                    {
                                        noCleanup = true;
                                    }
                                    // A rule whose short name is Face gets replaceFace without the
                                    // keyword, but only when its @Description has at least one
                                    // string argument, since the test sits inside this loop.
                                    if (annotArg.sval.Contains("replaceFace") || cgaEntry.Name.Equals("Face", StringComparison.Ordinal))
                                    {
                                        replaceFace = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            _fireEvent = fireEvent;
            _activated = activated;
        }

        internal string Name
        {
            get
            {
                // Strips the style prefix, so "Default$Lot" gives "Lot"; with no '$', or with '$'
                // at position 0, the whole start rule is returned.
                int idx = _startRule.IndexOf('$');
                return idx > 0 ? _startRule.Substring(idx + 1) : _startRule;
            }
        }

        internal Module Module => _module;

        internal string ID => _id;

        internal string StartRule => _startRule;

        internal string RPKURI => _rpkURI.AbsoluteUri;

        internal int Ordinal => _ordinal;

        internal RuleFileInfo RuleFileInfo => _ruleFileInfo;

        public int CompareTo(object obj)
        {
            // Returns -1 for any object that is not a template, so this template sorts before it.
            return obj is CGARuleTemplate desc ? _ordinal.CompareTo(desc._ordinal) : -1;
        }

        public override bool Equals(object obj)
        {
            // Equality and the hash code use only the ordinal, so two templates for different
            // rules with the same ordinal act as one key in sets and dictionaries.
            return obj is CGARuleTemplate t && _ordinal == t._ordinal;
        }

        public override int GetHashCode()
        {
            return _ordinal;
        }

        internal bool SupportsExtrudeToGround => supportsExtrudeToGround;

        internal bool RemoveCoplanar => removeCoplanar;

        internal bool CleanupVertices => cleanupVertices;

        internal bool Unify => unify;

        internal bool NoCleanup => noCleanup;

        internal bool ReplaceFace => replaceFace;

        internal void Activated(com.esri.tool.Editor3DState est)
        {
            try
            {
                // The callback runs before the configuration refresh; an exception from either is
                // caught and discarded, and one thrown by the callback skips the refresh.
                _activated?.Invoke(true);
                est.ToolSupport.UpdateConfiguration(est);
            }
            catch
            {
            }
        }

        internal void Deactivated(com.esri.tool.Editor3DState est)
        {
            try
            {
                // Follows the same sequence as Activated, passing false.
                _activated?.Invoke(false);
                est.ToolSupport.UpdateConfiguration(est);
            }
            catch
            {
            }
        }
    }
}
