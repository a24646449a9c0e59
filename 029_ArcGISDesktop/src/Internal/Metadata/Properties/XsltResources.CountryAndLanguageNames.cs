/*
 * Maps a fixed set of country and language keys to text obtained from the class's
 * GetResourceString, with one read-only static property per key. Every getter passes a string
 * literal identical to its own property name, together with an empty string array, and returns the
 * result untouched. No getter keeps a field or shares state with another, so each read repeats the
 * lookup and the properties may be read in any order. Country keys carry the idCountryName_ prefix
 * and language keys carry idLanguageName_, which keeps keys with the same three-letter suffix
 * apart.
 */
using System;

namespace ArcGIS.Desktop.Internal.Metadata.Properties {
    internal partial class XsltResources {

        /// <summary>
        /// Declared public, but its reach is capped by the internal containing class, so only code
        /// in the same assembly can read it. Being static, it is read as
        /// XsltResources.idCountryName_SLB with no instance.
        /// </summary>
        public static string idCountryName_SLB {
            // Only a get accessor exists and there is no backing field, so nothing can assign the
            // property and its value is produced anew on each access rather than held here.
            get {
                // The key literal repeats the property name character for character, including
                // case. A rename done through refactoring tools does not touch this string, so the
                // name and the literal must be kept identical by hand.
                return GetResourceString( "idCountryName_SLB", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Every property in this list is independent of the others and none reads another, so the
        /// order of the blocks has no effect on what any of them returns.
        /// </summary>
        public static string idCountryName_SOM {
            get {
                // Array.Empty<string>() gives a cached, shared zero-length array, so reading this
                // property repeatedly does not allocate a new array for the second argument.
                return GetResourceString( "idCountryName_SOM", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Nothing guards the call. If GetResourceString throws for a key, the exception propagates
        /// to whoever read the property, and a null result comes back to the caller as null.
        /// </summary>
        public static string idCountryName_ZAF {
            get {
                // The key sent here is the 17-character string idCountryName_ZAF: the 14-character
                // prefix idCountryName_ followed by a three-letter suffix. Every country key in
                // this list has that same length.
                return GetResourceString( "idCountryName_ZAF", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// When adding a country, copy a whole block and change the property name and the literal
        /// together. A copied block whose literal was left unchanged would still compile and would
        /// return the other entry's text under the new name.
        /// </summary>
        public static string idCountryName_SGS {
            get {
                // The second argument is the empty array in every getter of this list, so these
                // getters never hand GetResourceString any per-property values.
                return GetResourceString( "idCountryName_SGS", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Removing a property such as this one breaks, at compile time, every caller that names
        /// it. A mistyped key literal, by contrast, compiles cleanly and only shows its effect at
        /// run time when the property is read.
        /// </summary>
        public static string idCountryName_ESP {
            get {
                return GetResourceString( "idCountryName_ESP", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The getters hold no mutable state of their own, so concurrent reads from several threads
        /// cannot interfere with each other inside this code. Any thread-related behaviour comes
        /// from GetResourceString.
        /// </summary>
        public static string idCountryName_LKA {
            get {
                return GetResourceString( "idCountryName_LKA", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idCountryName_SDN and the following idCountryName_SSD differ in a single letter of the
        /// suffix. A typo that swapped them would still compile, so compare each literal against
        /// its property name when editing nearby blocks.
        /// </summary>
        public static string idCountryName_SDN {
            get {
                return GetResourceString( "idCountryName_SDN", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Because each read calls GetResourceString again, a caller that needs this text many
        /// times, for example inside a loop, can keep the returned string in a local rather than
        /// reading the property on every pass.
        /// </summary>
        public static string idCountryName_SSD {
            get {
                return GetResourceString( "idCountryName_SSD", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The string is passed straight through. The getter does not trim, format or check the
        /// value, so whatever GetResourceString yields, including an empty string, reaches the
        /// caller as it is.
        /// </summary>
        public static string idCountryName_SUR {
            get {
                return GetResourceString( "idCountryName_SUR", Array.Empty<string>() );
            }
        }

        public static string idCountryName_SJM {
            get {
                return GetResourceString( "idCountryName_SJM", Array.Empty<string>() );
            }
        }

        public static string idCountryName_SWZ {
            get {
                return GetResourceString( "idCountryName_SWZ", Array.Empty<string>() );
            }
        }

        public static string idCountryName_SWE {
            get {
                return GetResourceString( "idCountryName_SWE", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idCountryName_CHE has the same suffix as idLanguageName_CHE further down. The different
        /// prefixes make them two distinct keys, so each getter reads its own entry and the two
        /// cannot collide.
        /// </summary>
        public static string idCountryName_CHE {
            get {
                return GetResourceString( "idCountryName_CHE", Array.Empty<string>() );
            }
        }

        public static string idCountryName_SYR {
            get {
                return GetResourceString( "idCountryName_SYR", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The key and the empty array are fixed inside the getter, so a caller cannot steer this
        /// member toward a different key; reading it always requests idCountryName_TWN.
        /// </summary>
        public static string idCountryName_TWN {
            get {
                return GetResourceString( "idCountryName_TWN", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TJK {
            get {
                return GetResourceString( "idCountryName_TJK", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TZA {
            get {
                return GetResourceString( "idCountryName_TZA", Array.Empty<string>() );
            }
        }

        public static string idCountryName_THA {
            get {
                return GetResourceString( "idCountryName_THA", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Static members cannot be overridden, so every caller of this property reaches exactly
        /// this getter and this key, with no derived version in between.
        /// </summary>
        public static string idCountryName_TLS {
            get {
                return GetResourceString( "idCountryName_TLS", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TGO {
            get {
                return GetResourceString( "idCountryName_TGO", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TKL {
            get {
                return GetResourceString( "idCountryName_TKL", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TON {
            get {
                // Writing new string[0] in place of Array.Empty<string>() would give an equally
                // empty argument but would allocate a fresh array on each read.
                return GetResourceString( "idCountryName_TON", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TTO {
            get {
                return GetResourceString( "idCountryName_TTO", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TUN {
            get {
                return GetResourceString( "idCountryName_TUN", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The getter needs no earlier call or setup from the caller. It can be the first member of
        /// the class touched, and it depends on nothing else in this list.
        /// </summary>
        public static string idCountryName_TUR {
            get {
                return GetResourceString( "idCountryName_TUR", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TKM {
            get {
                return GetResourceString( "idCountryName_TKM", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The body is a single call, so the cost of a read is the cost of GetResourceString for
        /// this key plus the property call itself.
        /// </summary>
        public static string idCountryName_TCA {
            get {
                return GetResourceString( "idCountryName_TCA", Array.Empty<string>() );
            }
        }

        public static string idCountryName_TUV {
            get {
                return GetResourceString( "idCountryName_TUV", Array.Empty<string>() );
            }
        }

        public static string idCountryName_UGA {
            get {
                return GetResourceString( "idCountryName_UGA", Array.Empty<string>() );
            }
        }

        public static string idCountryName_UKR {
            get {
                return GetResourceString( "idCountryName_UKR", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// A null or empty return is not replaced by any fallback text in the getter. A caller that
        /// needs a fallback must supply one itself after reading the property.
        /// </summary>
        public static string idCountryName_ARE {
            get {
                return GetResourceString( "idCountryName_ARE", Array.Empty<string>() );
            }
        }

        public static string idCountryName_GBR {
            get {
                return GetResourceString( "idCountryName_GBR", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Tracing a read of XsltResources.idCountryName_USA: the getter runs, builds nothing of
        /// its own, calls GetResourceString with the key idCountryName_USA and a length-0 array,
        /// and returns that string to the caller in one step.
        /// </summary>
        public static string idCountryName_USA {
            get {
                return GetResourceString( "idCountryName_USA", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idCountryName_UMI sits next to idCountryName_USA, yet the two keys share nothing beyond
        /// the prefix, so each reads a separate entry.
        /// </summary>
        public static string idCountryName_UMI {
            get {
                return GetResourceString( "idCountryName_UMI", Array.Empty<string>() );
            }
        }

        public static string idCountryName_URY {
            get {
                return GetResourceString( "idCountryName_URY", Array.Empty<string>() );
            }
        }

        public static string idCountryName_UZB {
            get {
                return GetResourceString( "idCountryName_UZB", Array.Empty<string>() );
            }
        }

        public static string idCountryName_VUT {
            get {
                return GetResourceString( "idCountryName_VUT", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The member names keep the id prefix and the underscore exactly as the keys do, which is
        /// why the literal can be written by copying the name. The compiler checks neither against
        /// the other.
        /// </summary>
        public static string idCountryName_VEN {
            get {
                return GetResourceString( "idCountryName_VEN", Array.Empty<string>() );
            }
        }

        public static string idCountryName_VNM {
            get {
                return GetResourceString( "idCountryName_VNM", Array.Empty<string>() );
            }
        }

        public static string idCountryName_VGB {
            get {
                return GetResourceString( "idCountryName_VGB", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idCountryName_VGB and idCountryName_VIR both start with V and sit side by side. They
        /// remain separate keys and separate properties, and nothing in the getters links them.
        /// </summary>
        public static string idCountryName_VIR {
            get {
                return GetResourceString( "idCountryName_VIR", Array.Empty<string>() );
            }
        }

        public static string idCountryName_WLF {
            get {
                return GetResourceString( "idCountryName_WLF", Array.Empty<string>() );
            }
        }

        public static string idCountryName_ESH {
            get {
                return GetResourceString( "idCountryName_ESH", Array.Empty<string>() );
            }
        }

        public static string idCountryName_YEM {
            get {
                return GetResourceString( "idCountryName_YEM", Array.Empty<string>() );
            }
        }

        public static string idCountryName_ZMB {
            get {
                return GetResourceString( "idCountryName_ZMB", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idCountryName_ZWE closes the country group. The language properties that follow use keys
        /// built from the longer idLanguageName_ prefix.
        /// </summary>
        public static string idCountryName_ZWE {
            get {
                return GetResourceString( "idCountryName_ZWE", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Language keys use the 15-character prefix idLanguageName_, one character longer than
        /// idCountryName_, so a key such as idLanguageName_AAR is 18 characters long. Apart from
        /// that, the getter pattern is the same as for countries.
        /// </summary>
        public static string idLanguageName_AAR {
            get {
                return GetResourceString( "idLanguageName_AAR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ABK {
            get {
                return GetResourceString( "idLanguageName_ABK", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ACE {
            get {
                return GetResourceString( "idLanguageName_ACE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ACH {
            get {
                return GetResourceString( "idLanguageName_ACH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ADA {
            get {
                return GetResourceString( "idLanguageName_ADA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ADY {
            get {
                return GetResourceString( "idLanguageName_ADY", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The suffixes are three uppercase letters, in the same form as the country suffixes. The
        /// getter does not interpret the suffix; it only forms part of the literal key.
        /// </summary>
        public static string idLanguageName_AFA {
            get {
                return GetResourceString( "idLanguageName_AFA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AFH {
            get {
                return GetResourceString( "idLanguageName_AFH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AFR {
            get {
                return GetResourceString( "idLanguageName_AFR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AIN {
            get {
                return GetResourceString( "idLanguageName_AIN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AKA {
            get {
                return GetResourceString( "idLanguageName_AKA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AKK {
            get {
                return GetResourceString( "idLanguageName_AKK", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idLanguageName_ALB is followed directly by idLanguageName_SQI. They are separate keys,
        /// so each getter reads its own entry and nothing in the code ties one result to the other.
        /// </summary>
        public static string idLanguageName_ALB {
            get {
                return GetResourceString( "idLanguageName_ALB", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Here the list leaves suffix order, placing SQI after ALB rather than among the S
        /// entries. Since the properties are independent, this placement changes nothing about any
        /// lookup.
        /// </summary>
        public static string idLanguageName_SQI {
            get {
                return GetResourceString( "idLanguageName_SQI", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ALE {
            get {
                return GetResourceString( "idLanguageName_ALE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ALG {
            get {
                return GetResourceString( "idLanguageName_ALG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ALT {
            get {
                return GetResourceString( "idLanguageName_ALT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AMH {
            get {
                return GetResourceString( "idLanguageName_AMH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ANG {
            get {
                return GetResourceString( "idLanguageName_ANG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ANP {
            get {
                return GetResourceString( "idLanguageName_ANP", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_APA {
            get {
                return GetResourceString( "idLanguageName_APA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ARA {
            get {
                return GetResourceString( "idLanguageName_ARA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ARC {
            get {
                return GetResourceString( "idLanguageName_ARC", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ARG {
            get {
                return GetResourceString( "idLanguageName_ARG", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idLanguageName_ARM and idLanguageName_HYE form another adjacent pair with distinct keys.
        /// A caller that wants both texts must read both properties, because neither getter returns
        /// or includes the other's result.
        /// </summary>
        public static string idLanguageName_ARM {
            get {
                return GetResourceString( "idLanguageName_ARM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_HYE {
            get {
                return GetResourceString( "idLanguageName_HYE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ARN {
            get {
                return GetResourceString( "idLanguageName_ARN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ARP {
            get {
                return GetResourceString( "idLanguageName_ARP", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ART {
            get {
                return GetResourceString( "idLanguageName_ART", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ARW {
            get {
                return GetResourceString( "idLanguageName_ARW", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ASM {
            get {
                return GetResourceString( "idLanguageName_ASM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AST {
            get {
                return GetResourceString( "idLanguageName_AST", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ATH {
            get {
                return GetResourceString( "idLanguageName_ATH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AUS {
            get {
                return GetResourceString( "idLanguageName_AUS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AVA {
            get {
                return GetResourceString( "idLanguageName_AVA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AVE {
            get {
                return GetResourceString( "idLanguageName_AVE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AWA {
            get {
                return GetResourceString( "idLanguageName_AWA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AYM {
            get {
                return GetResourceString( "idLanguageName_AYM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_AZE {
            get {
                return GetResourceString( "idLanguageName_AZE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAD {
            get {
                return GetResourceString( "idLanguageName_BAD", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAI {
            get {
                return GetResourceString( "idLanguageName_BAI", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAK {
            get {
                return GetResourceString( "idLanguageName_BAK", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAL {
            get {
                return GetResourceString( "idLanguageName_BAL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAM {
            get {
                return GetResourceString( "idLanguageName_BAM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAN {
            get {
                return GetResourceString( "idLanguageName_BAN", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// BAQ and the following EUS are a further pair kept next to each other. Editing one block,
        /// such as its key literal, does not alter the other, so any change meant for both has to
        /// be made in both blocks.
        /// </summary>
        public static string idLanguageName_BAQ {
            get {
                return GetResourceString( "idLanguageName_BAQ", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EUS {
            get {
                return GetResourceString( "idLanguageName_EUS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAS {
            get {
                return GetResourceString( "idLanguageName_BAS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BAT {
            get {
                return GetResourceString( "idLanguageName_BAT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BEJ {
            get {
                return GetResourceString( "idLanguageName_BEJ", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BEL {
            get {
                return GetResourceString( "idLanguageName_BEL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BEM {
            get {
                return GetResourceString( "idLanguageName_BEM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BEN {
            get {
                return GetResourceString( "idLanguageName_BEN", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// This block, like its neighbours, adds no logic of its own. Checking a new or changed
        /// block means confirming only that the name, the literal and the Array.Empty argument
        /// match the pattern.
        /// </summary>
        public static string idLanguageName_BER {
            get {
                return GetResourceString( "idLanguageName_BER", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BHO {
            get {
                return GetResourceString( "idLanguageName_BHO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BIH {
            get {
                return GetResourceString( "idLanguageName_BIH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BIK {
            get {
                return GetResourceString( "idLanguageName_BIK", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BIN {
            get {
                return GetResourceString( "idLanguageName_BIN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BIS {
            get {
                return GetResourceString( "idLanguageName_BIS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BLA {
            get {
                return GetResourceString( "idLanguageName_BLA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BNT {
            get {
                return GetResourceString( "idLanguageName_BNT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BOS {
            get {
                return GetResourceString( "idLanguageName_BOS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BRA {
            get {
                return GetResourceString( "idLanguageName_BRA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BRE {
            get {
                return GetResourceString( "idLanguageName_BRE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BTK {
            get {
                return GetResourceString( "idLanguageName_BTK", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BUA {
            get {
                return GetResourceString( "idLanguageName_BUA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BUG {
            get {
                return GetResourceString( "idLanguageName_BUG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BUL {
            get {
                return GetResourceString( "idLanguageName_BUL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BUR {
            get {
                return GetResourceString( "idLanguageName_BUR", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// BUR and MYA repeat the pattern of two adjacent, distinct keys. MYA is placed here rather
        /// than among the M suffixes, again without effect on lookups.
        /// </summary>
        public static string idLanguageName_MYA {
            get {
                return GetResourceString( "idLanguageName_MYA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_BYN {
            get {
                return GetResourceString( "idLanguageName_BYN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CAD {
            get {
                return GetResourceString( "idLanguageName_CAD", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CAI {
            get {
                return GetResourceString( "idLanguageName_CAI", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CAR {
            get {
                return GetResourceString( "idLanguageName_CAR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CAT {
            get {
                return GetResourceString( "idLanguageName_CAT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CAU {
            get {
                return GetResourceString( "idLanguageName_CAU", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CEB {
            get {
                return GetResourceString( "idLanguageName_CEB", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CEL {
            get {
                return GetResourceString( "idLanguageName_CEL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHA {
            get {
                return GetResourceString( "idLanguageName_CHA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHB {
            get {
                return GetResourceString( "idLanguageName_CHB", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idLanguageName_CHE matches the country key idCountryName_CHE in suffix only. The prefix
        /// keeps them apart, so renaming or removing one property leaves the other unaffected.
        /// </summary>
        public static string idLanguageName_CHE {
            get {
                return GetResourceString( "idLanguageName_CHE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHG {
            get {
                return GetResourceString( "idLanguageName_CHG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHI {
            get {
                return GetResourceString( "idLanguageName_CHI", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idLanguageName_CHI and idLanguageName_ZHO are read separately. The ZHO block sits among
        /// the C entries, so looking for a suffix by its alphabetical position alone will not find
        /// it.
        /// </summary>
        public static string idLanguageName_ZHO {
            get {
                return GetResourceString( "idLanguageName_ZHO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHK {
            get {
                return GetResourceString( "idLanguageName_CHK", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHM {
            get {
                return GetResourceString( "idLanguageName_CHM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHN {
            get {
                return GetResourceString( "idLanguageName_CHN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHO {
            get {
                return GetResourceString( "idLanguageName_CHO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHP {
            get {
                return GetResourceString( "idLanguageName_CHP", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHR {
            get {
                return GetResourceString( "idLanguageName_CHR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHU {
            get {
                return GetResourceString( "idLanguageName_CHU", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHV {
            get {
                return GetResourceString( "idLanguageName_CHV", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CHY {
            get {
                return GetResourceString( "idLanguageName_CHY", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CMC {
            get {
                return GetResourceString( "idLanguageName_CMC", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// There is no attribute, cache or lazy field around this getter, so the first read and
        /// every later read run the same single call.
        /// </summary>
        public static string idLanguageName_COP {
            get {
                return GetResourceString( "idLanguageName_COP", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_COR {
            get {
                return GetResourceString( "idLanguageName_COR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_COS {
            get {
                return GetResourceString( "idLanguageName_COS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CPE {
            get {
                return GetResourceString( "idLanguageName_CPE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CPF {
            get {
                return GetResourceString( "idLanguageName_CPF", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CPP {
            get {
                return GetResourceString( "idLanguageName_CPP", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CRE {
            get {
                return GetResourceString( "idLanguageName_CRE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CRH {
            get {
                return GetResourceString( "idLanguageName_CRH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CRP {
            get {
                return GetResourceString( "idLanguageName_CRP", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CSB {
            get {
                return GetResourceString( "idLanguageName_CSB", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CUS {
            get {
                return GetResourceString( "idLanguageName_CUS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_CZE {
            get {
                return GetResourceString( "idLanguageName_CZE", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// CZE and CES are another adjacent pair, and each block must keep its own literal. A copy
        /// of the CZE block left unedited under the CES name would quietly return the CZE entry.
        /// </summary>
        public static string idLanguageName_CES {
            get {
                return GetResourceString( "idLanguageName_CES", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DAK {
            get {
                return GetResourceString( "idLanguageName_DAK", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DAN {
            get {
                return GetResourceString( "idLanguageName_DAN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DAR {
            get {
                return GetResourceString( "idLanguageName_DAR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DAY {
            get {
                return GetResourceString( "idLanguageName_DAY", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DEL {
            get {
                return GetResourceString( "idLanguageName_DEL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DEN {
            get {
                return GetResourceString( "idLanguageName_DEN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DGR {
            get {
                return GetResourceString( "idLanguageName_DGR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DIN {
            get {
                return GetResourceString( "idLanguageName_DIN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DIV {
            get {
                return GetResourceString( "idLanguageName_DIV", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DOI {
            get {
                return GetResourceString( "idLanguageName_DOI", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DRA {
            get {
                return GetResourceString( "idLanguageName_DRA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DSB {
            get {
                return GetResourceString( "idLanguageName_DSB", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DUA {
            get {
                return GetResourceString( "idLanguageName_DUA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DUM {
            get {
                return GetResourceString( "idLanguageName_DUM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DUT {
            get {
                return GetResourceString( "idLanguageName_DUT", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// DUT is followed by NLD and then NLG, three keys with distinct suffixes. NLD and NLG
        /// differ only in their last letter, so a one-letter slip in either literal would still
        /// compile.
        /// </summary>
        public static string idLanguageName_NLD {
            get {
                return GetResourceString( "idLanguageName_NLD", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_NLG {
            get {
                return GetResourceString( "idLanguageName_NLG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DYU {
            get {
                return GetResourceString( "idLanguageName_DYU", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_DZO {
            get {
                return GetResourceString( "idLanguageName_DZO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EFI {
            get {
                return GetResourceString( "idLanguageName_EFI", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EGY {
            get {
                return GetResourceString( "idLanguageName_EGY", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EKA {
            get {
                return GetResourceString( "idLanguageName_EKA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ELX {
            get {
                return GetResourceString( "idLanguageName_ELX", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// A read of idLanguageName_ENG traces like every other getter: the 18-character key
        /// idLanguageName_ENG and a zero-length array go to GetResourceString, and its string comes
        /// back unchanged.
        /// </summary>
        public static string idLanguageName_ENG {
            get {
                return GetResourceString( "idLanguageName_ENG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ENM {
            get {
                return GetResourceString( "idLanguageName_ENM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EPO {
            get {
                return GetResourceString( "idLanguageName_EPO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EST {
            get {
                return GetResourceString( "idLanguageName_EST", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EWE {
            get {
                return GetResourceString( "idLanguageName_EWE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_EWO {
            get {
                return GetResourceString( "idLanguageName_EWO", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// The getter cannot fail on its own because it performs no parsing, indexing or
        /// arithmetic. Any failure during a read originates in GetResourceString.
        /// </summary>
        public static string idLanguageName_FAN {
            get {
                return GetResourceString( "idLanguageName_FAN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FAO {
            get {
                return GetResourceString( "idLanguageName_FAO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FAT {
            get {
                return GetResourceString( "idLanguageName_FAT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FIJ {
            get {
                return GetResourceString( "idLanguageName_FIJ", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FIL {
            get {
                return GetResourceString( "idLanguageName_FIL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FIN {
            get {
                return GetResourceString( "idLanguageName_FIN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FIU {
            get {
                return GetResourceString( "idLanguageName_FIU", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FON {
            get {
                return GetResourceString( "idLanguageName_FON", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FRE {
            get {
                return GetResourceString( "idLanguageName_FRE", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// FRE and FRA sit together as two separate keys. As with the other pairs, neither property
        /// falls back to the other when its own lookup yields null or empty text.
        /// </summary>
        public static string idLanguageName_FRA {
            get {
                return GetResourceString( "idLanguageName_FRA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FRM {
            get {
                return GetResourceString( "idLanguageName_FRM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FRO {
            get {
                return GetResourceString( "idLanguageName_FRO", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FRR {
            get {
                return GetResourceString( "idLanguageName_FRR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FRS {
            get {
                return GetResourceString( "idLanguageName_FRS", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FRY {
            get {
                return GetResourceString( "idLanguageName_FRY", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FUL {
            get {
                return GetResourceString( "idLanguageName_FUL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_FUR {
            get {
                return GetResourceString( "idLanguageName_FUR", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// Reflection finds this member by its exact name, idLanguageName_GAA, as a public static
        /// property of XsltResources, so renaming it also breaks any lookup that uses the name as a
        /// string.
        /// </summary>
        public static string idLanguageName_GAA {
            get {
                return GetResourceString( "idLanguageName_GAA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GAY {
            get {
                return GetResourceString( "idLanguageName_GAY", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GBA {
            get {
                return GetResourceString( "idLanguageName_GBA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GEM {
            get {
                return GetResourceString( "idLanguageName_GEM", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GEO {
            get {
                return GetResourceString( "idLanguageName_GEO", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// GEO and KAT form a pair whose second member appears here rather than among the K
        /// suffixes. Both getters still follow the same pattern and stand alone.
        /// </summary>
        public static string idLanguageName_KAT {
            get {
                return GetResourceString( "idLanguageName_KAT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GER {
            get {
                return GetResourceString( "idLanguageName_GER", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// GER is immediately followed by DEU. They are independent keys, so a caller that switches
        /// from one property to the other changes which entry is read.
        /// </summary>
        public static string idLanguageName_DEU {
            get {
                return GetResourceString( "idLanguageName_DEU", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GEZ {
            get {
                return GetResourceString( "idLanguageName_GEZ", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GIL {
            get {
                return GetResourceString( "idLanguageName_GIL", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GLA {
            get {
                return GetResourceString( "idLanguageName_GLA", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GLE {
            get {
                return GetResourceString( "idLanguageName_GLE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GLG {
            get {
                return GetResourceString( "idLanguageName_GLG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GLV {
            get {
                return GetResourceString( "idLanguageName_GLV", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GMH {
            get {
                return GetResourceString( "idLanguageName_GMH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GOH {
            get {
                return GetResourceString( "idLanguageName_GOH", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GON {
            get {
                return GetResourceString( "idLanguageName_GON", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GOR {
            get {
                return GetResourceString( "idLanguageName_GOR", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GOT {
            get {
                return GetResourceString( "idLanguageName_GOT", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GRB {
            get {
                return GetResourceString( "idLanguageName_GRB", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GRC {
            get {
                return GetResourceString( "idLanguageName_GRC", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GRE {
            get {
                return GetResourceString( "idLanguageName_GRE", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_ELL {
            get {
                return GetResourceString( "idLanguageName_ELL", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// GRE, ELL and ELG follow one another. ELL and ELG differ only in their last letter, and
        /// the two keys are looked up independently.
        /// </summary>
        public static string idLanguageName_ELG {
            get {
                return GetResourceString( "idLanguageName_ELG", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GRN {
            get {
                return GetResourceString( "idLanguageName_GRN", Array.Empty<string>() );
            }
        }

        public static string idLanguageName_GSW {
            get {
                return GetResourceString( "idLanguageName_GSW", Array.Empty<string>() );
            }
        }

        /// <summary>
        /// idLanguageName_GUJ is the last member here. A property appended after it must follow the
        /// same block shape: a static getter, a literal equal to its name, and the empty array.
        /// </summary>
        public static string idLanguageName_GUJ {
            get {
                return GetResourceString( "idLanguageName_GUJ", Array.Empty<string>() );
            }
        }
    }
}
