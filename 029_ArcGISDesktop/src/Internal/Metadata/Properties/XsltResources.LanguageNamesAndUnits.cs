/*
 * Supplies 246 read-only static string properties. Each one hands a fixed key to GetResourceString
 * together with a zero-length string array and returns whatever comes back. The keys fall into
 * three runs: 103 that start with idLanguageName_ and end in three uppercase letters, 20 named
 * after metric prefixes from idYotta to idYocto, and 123 named after units, quantities and
 * constants from idMeter to idAcre. Every key literal matches the name of the property that passes
 * it. No property keeps a field or cache, so the properties share no state, can be read in any
 * order, and repeat the lookup on each read.
 */
namespace ArcGIS.Desktop.Internal.Metadata.Properties
{
    using System.Runtime.CompilerServices;


    internal partial class XsltResources
    {

        /// <summary>
        /// Returns whatever GetResourceString yields for the key "idLanguageName_SLV". The getter
        /// holds no backing field, so every read makes a fresh call, and any change in what that
        /// method returns for this key shows up on the next read. The key is a separate string
        /// literal, not derived from the property name. Renaming the property alone leaves the
        /// lookup key as it was, and editing the literal alone changes the lookup while callers
        /// keep the old property name.
        /// </summary>
        public static string idLanguageName_SLV
        {
            // Only a get accessor is declared, so callers can read this property but never assign
            // it. Its value can change only through what GetResourceString returns for this key.
            get
            {
                // Array.Empty<string>() yields a shared array of length 0, so the call carries the
                // key and no further values, and no new array is allocated per read. Whatever
                // GetResourceString returns, null included, is passed back unchanged, because the
                // getter applies no check or fallback. Any exception the lookup throws propagates
                // out of the getter, since nothing here catches it.
                return GetResourceString("idLanguageName_SLV", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The key here is "idLanguageName_SMA": the 15-character prefix idLanguageName_ plus the
        /// three-letter suffix SMA, 18 characters in all. All 103 language keys in this class have
        /// that same 18-character shape. A language property added to the run must spell out its
        /// own full literal, because nothing builds the key from the property name.
        /// </summary>
        public static string idLanguageName_SMA
        {
            get
            {
                return GetResourceString("idLanguageName_SMA", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The property is static, so it is read as XsltResources.idLanguageName_SME with no
        /// instance and no setup call first. The property itself is public, but it sits in an
        /// internal class, so it is reachable only where that class is accessible.
        /// </summary>
        public static string idLanguageName_SME
        {
            get
            {
                return GetResourceString("idLanguageName_SME", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SMI
        {
            get
            {
                return GetResourceString("idLanguageName_SMI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SMJ
        {
            get
            {
                return GetResourceString("idLanguageName_SMJ", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The getter reads and writes no field of its own, so concurrent reads of this or any
        /// neighboring property share no state inside these accessors. Whether concurrent lookups
        /// are safe depends only on GetResourceString.
        /// </summary>
        public static string idLanguageName_SMN
        {
            get
            {
                return GetResourceString("idLanguageName_SMN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SMO
        {
            get
            {
                return GetResourceString("idLanguageName_SMO", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SMS
        {
            get
            {
                return GetResourceString("idLanguageName_SMS", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SNA
        {
            get
            {
                return GetResourceString("idLanguageName_SNA", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SND
        {
            get
            {
                return GetResourceString("idLanguageName_SND", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SNK
        {
            get
            {
                return GetResourceString("idLanguageName_SNK", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// A caller that reads the same property several times, for instance once per row while
        /// building output, triggers one GetResourceString call per read. Holding the result in a
        /// local variable gives one lookup and one consistent value for the whole loop.
        /// </summary>
        public static string idLanguageName_SOG
        {
            get
            {
                return GetResourceString("idLanguageName_SOG", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SOM
        {
            get
            {
                return GetResourceString("idLanguageName_SOM", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SON
        {
            get
            {
                return GetResourceString("idLanguageName_SON", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SOT
        {
            get
            {
                return GetResourceString("idLanguageName_SOT", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SPA
        {
            get
            {
                return GetResourceString("idLanguageName_SPA", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The language properties mostly run in alphabetical order of their suffix, but not
        /// strictly: idLanguageName_ESG sits between idLanguageName_SPA and idLanguageName_SRD.
        /// Order has no effect on any result, because each getter names its key directly. A new
        /// entry can be inserted anywhere in the run without changing what the others return.
        /// </summary>
        public static string idLanguageName_ESG
        {
            get
            {
                return GetResourceString("idLanguageName_ESG", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SRD
        {
            get
            {
                return GetResourceString("idLanguageName_SRD", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SRN
        {
            get
            {
                return GetResourceString("idLanguageName_SRN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SRP
        {
            get
            {
                return GetResourceString("idLanguageName_SRP", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SRR
        {
            get
            {
                return GetResourceString("idLanguageName_SRR", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Each getter body is a single call with a constant key and no branch, so there is no
        /// input for which this property reads a different key. The result varies only if
        /// GetResourceString itself returns different text for "idLanguageName_SSA" at different
        /// times.
        /// </summary>
        public static string idLanguageName_SSA
        {
            get
            {
                return GetResourceString("idLanguageName_SSA", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SSW
        {
            get
            {
                return GetResourceString("idLanguageName_SSW", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SUK
        {
            get
            {
                return GetResourceString("idLanguageName_SUK", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SUN
        {
            get
            {
                return GetResourceString("idLanguageName_SUN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SUS
        {
            get
            {
                return GetResourceString("idLanguageName_SUS", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SUX
        {
            get
            {
                return GetResourceString("idLanguageName_SUX", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SWA
        {
            get
            {
                return GetResourceString("idLanguageName_SWA", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SWE
        {
            get
            {
                return GetResourceString("idLanguageName_SWE", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SYC
        {
            get
            {
                return GetResourceString("idLanguageName_SYC", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_SYR
        {
            get
            {
                return GetResourceString("idLanguageName_SYR", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TAH
        {
            get
            {
                return GetResourceString("idLanguageName_TAH", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TAI
        {
            get
            {
                return GetResourceString("idLanguageName_TAI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TAM
        {
            get
            {
                return GetResourceString("idLanguageName_TAM", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TAT
        {
            get
            {
                return GetResourceString("idLanguageName_TAT", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TEL
        {
            get
            {
                return GetResourceString("idLanguageName_TEL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TEM
        {
            get
            {
                return GetResourceString("idLanguageName_TEM", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TER
        {
            get
            {
                return GetResourceString("idLanguageName_TER", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TET
        {
            get
            {
                return GetResourceString("idLanguageName_TET", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TGK
        {
            get
            {
                return GetResourceString("idLanguageName_TGK", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TGL
        {
            get
            {
                return GetResourceString("idLanguageName_TGL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_THA
        {
            get
            {
                return GetResourceString("idLanguageName_THA", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TIB
        {
            get
            {
                return GetResourceString("idLanguageName_TIB", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idLanguageName_BOD comes right after idLanguageName_TIB but passes its own key. Nothing
        /// in this code links the two properties: each returns only what its own key resolves to.
        /// Both keys need an entry wherever both properties are read.
        /// </summary>
        public static string idLanguageName_BOD
        {
            get
            {
                return GetResourceString("idLanguageName_BOD", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TIG
        {
            get
            {
                return GetResourceString("idLanguageName_TIG", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TIR
        {
            get
            {
                return GetResourceString("idLanguageName_TIR", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TIV
        {
            get
            {
                return GetResourceString("idLanguageName_TIV", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TKL
        {
            get
            {
                return GetResourceString("idLanguageName_TKL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TLH
        {
            get
            {
                return GetResourceString("idLanguageName_TLH", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Neighboring getters differ only in the property name and the string literal. When one is
        /// copied to add another, both must be changed. If only the name is changed, two properties
        /// read the same key and return the same text with no error at compile time.
        /// </summary>
        public static string idLanguageName_TLI
        {
            get
            {
                return GetResourceString("idLanguageName_TLI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TMH
        {
            get
            {
                return GetResourceString("idLanguageName_TMH", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TOG
        {
            get
            {
                return GetResourceString("idLanguageName_TOG", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TON
        {
            get
            {
                return GetResourceString("idLanguageName_TON", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TPI
        {
            get
            {
                return GetResourceString("idLanguageName_TPI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TSI
        {
            get
            {
                return GetResourceString("idLanguageName_TSI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TSN
        {
            get
            {
                return GetResourceString("idLanguageName_TSN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TSO
        {
            get
            {
                return GetResourceString("idLanguageName_TSO", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TUK
        {
            get
            {
                return GetResourceString("idLanguageName_TUK", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TUM
        {
            get
            {
                return GetResourceString("idLanguageName_TUM", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TUP
        {
            get
            {
                return GetResourceString("idLanguageName_TUP", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TUR
        {
            get
            {
                return GetResourceString("idLanguageName_TUR", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TUT
        {
            get
            {
                return GetResourceString("idLanguageName_TUT", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TVL
        {
            get
            {
                return GetResourceString("idLanguageName_TVL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TWI
        {
            get
            {
                return GetResourceString("idLanguageName_TWI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_TYV
        {
            get
            {
                return GetResourceString("idLanguageName_TYV", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_UDM
        {
            get
            {
                return GetResourceString("idLanguageName_UDM", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_UGA
        {
            get
            {
                return GetResourceString("idLanguageName_UGA", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_UIG
        {
            get
            {
                return GetResourceString("idLanguageName_UIG", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_UKR
        {
            get
            {
                return GetResourceString("idLanguageName_UKR", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_UMB
        {
            get
            {
                return GetResourceString("idLanguageName_UMB", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Like every property here, this getter makes exactly one lookup, with the literal
        /// "idLanguageName_UND". It does not retry with another key or substitute a default, so
        /// what reaches the caller is that single result.
        /// </summary>
        public static string idLanguageName_UND
        {
            get
            {
                return GetResourceString("idLanguageName_UND", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_URD
        {
            get
            {
                return GetResourceString("idLanguageName_URD", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_UZB
        {
            get
            {
                return GetResourceString("idLanguageName_UZB", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_VAI
        {
            get
            {
                return GetResourceString("idLanguageName_VAI", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_VEN
        {
            get
            {
                return GetResourceString("idLanguageName_VEN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_VIE
        {
            get
            {
                return GetResourceString("idLanguageName_VIE", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_VOL
        {
            get
            {
                return GetResourceString("idLanguageName_VOL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_VOT
        {
            get
            {
                return GetResourceString("idLanguageName_VOT", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WAK
        {
            get
            {
                return GetResourceString("idLanguageName_WAK", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WAL
        {
            get
            {
                return GetResourceString("idLanguageName_WAL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WAR
        {
            get
            {
                return GetResourceString("idLanguageName_WAR", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WAS
        {
            get
            {
                return GetResourceString("idLanguageName_WAS", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WEL
        {
            get
            {
                return GetResourceString("idLanguageName_WEL", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idLanguageName_CYM follows idLanguageName_WEL as a separate property with a separate
        /// key, the same arrangement as idLanguageName_TIB and idLanguageName_BOD. Changing the
        /// text for one of the two keys leaves the other property's result untouched.
        /// </summary>
        public static string idLanguageName_CYM
        {
            get
            {
                return GetResourceString("idLanguageName_CYM", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WEN
        {
            get
            {
                return GetResourceString("idLanguageName_WEN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WLN
        {
            get
            {
                return GetResourceString("idLanguageName_WLN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_WOL
        {
            get
            {
                return GetResourceString("idLanguageName_WOL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_XAL
        {
            get
            {
                return GetResourceString("idLanguageName_XAL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_XHO
        {
            get
            {
                return GetResourceString("idLanguageName_XHO", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_YAO
        {
            get
            {
                return GetResourceString("idLanguageName_YAO", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_YAP
        {
            get
            {
                return GetResourceString("idLanguageName_YAP", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_YID
        {
            get
            {
                return GetResourceString("idLanguageName_YID", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_YOR
        {
            get
            {
                return GetResourceString("idLanguageName_YOR", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_YPK
        {
            get
            {
                return GetResourceString("idLanguageName_YPK", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZAP
        {
            get
            {
                return GetResourceString("idLanguageName_ZAP", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZBL
        {
            get
            {
                return GetResourceString("idLanguageName_ZBL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZEN
        {
            get
            {
                return GetResourceString("idLanguageName_ZEN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZHA
        {
            get
            {
                return GetResourceString("idLanguageName_ZHA", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZND
        {
            get
            {
                return GetResourceString("idLanguageName_ZND", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZUL
        {
            get
            {
                return GetResourceString("idLanguageName_ZUL", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZUN
        {
            get
            {
                return GetResourceString("idLanguageName_ZUN", System.Array.Empty<string>());
            }
        }

        public static string idLanguageName_ZXX
        {
            get
            {
                return GetResourceString("idLanguageName_ZXX", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Last of the 103 language keys, which run from idLanguageName_SLV down to here. Every key
        /// after this one drops the idLanguageName_ prefix and uses a single camel-case word or
        /// phrase after id instead.
        /// </summary>
        public static string idLanguageName_ZZA
        {
            get
            {
                return GetResourceString("idLanguageName_ZZA", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Starts the 20 prefix keys, which run from idYotta to idYocto in the order of the prefix
        /// names from largest to smallest. Each is a short key such as "idKilo", 6 characters. Like
        /// the language keys, the literal is passed as written and returns only text.
        /// </summary>
        public static string idYotta
        {
            get
            {
                return GetResourceString("idYotta", System.Array.Empty<string>());
            }
        }

        public static string idZetta
        {
            get
            {
                return GetResourceString("idZetta", System.Array.Empty<string>());
            }
        }

        public static string idExa
        {
            get
            {
                return GetResourceString("idExa", System.Array.Empty<string>());
            }
        }

        public static string idPeta
        {
            get
            {
                return GetResourceString("idPeta", System.Array.Empty<string>());
            }
        }

        public static string idTera
        {
            get
            {
                return GetResourceString("idTera", System.Array.Empty<string>());
            }
        }

        public static string idGiga
        {
            get
            {
                return GetResourceString("idGiga", System.Array.Empty<string>());
            }
        }

        public static string idMega
        {
            get
            {
                return GetResourceString("idMega", System.Array.Empty<string>());
            }
        }

        public static string idKilo
        {
            get
            {
                return GetResourceString("idKilo", System.Array.Empty<string>());
            }
        }

        public static string idHecto
        {
            get
            {
                return GetResourceString("idHecto", System.Array.Empty<string>());
            }
        }

        public static string idDeka
        {
            get
            {
                return GetResourceString("idDeka", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idDeci opens the second half of the prefix run. The 10 keys from idYotta through idDeka
        /// come before it, and the 10 from idDeci through idYocto follow, for 20 in all. Inserting
        /// a new prefix key in the middle shifts nothing, because no index or position is used.
        /// </summary>
        public static string idDeci
        {
            get
            {
                return GetResourceString("idDeci", System.Array.Empty<string>());
            }
        }

        public static string idCenti
        {
            get
            {
                return GetResourceString("idCenti", System.Array.Empty<string>());
            }
        }

        public static string idMilli
        {
            get
            {
                return GetResourceString("idMilli", System.Array.Empty<string>());
            }
        }

        public static string idMicro
        {
            get
            {
                return GetResourceString("idMicro", System.Array.Empty<string>());
            }
        }

        public static string idNano
        {
            get
            {
                return GetResourceString("idNano", System.Array.Empty<string>());
            }
        }

        public static string idPico
        {
            get
            {
                return GetResourceString("idPico", System.Array.Empty<string>());
            }
        }

        public static string idFemto
        {
            get
            {
                return GetResourceString("idFemto", System.Array.Empty<string>());
            }
        }

        public static string idAtto
        {
            get
            {
                return GetResourceString("idAtto", System.Array.Empty<string>());
            }
        }

        public static string idZepto
        {
            get
            {
                return GetResourceString("idZepto", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Last prefix key. The getter returns only the looked-up text for "idYocto". No numeric
        /// factor is stored or computed in any of these properties, so they can supply a label but
        /// not a multiplier.
        /// </summary>
        public static string idYocto
        {
            get
            {
                return GetResourceString("idYocto", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Starts the 123 unit and quantity keys, which run from idMeter to idAcre. They follow the
        /// same one-call pattern: a single literal key, a zero-length array, and the lookup result
        /// returned unchanged.
        /// </summary>
        public static string idMeter
        {
            get
            {
                return GetResourceString("idMeter", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idSecond has a sibling, idSecond_auxUCUM, further down. The two properties pass
        /// different literals, so they can resolve to different text and are not interchangeable.
        /// Reading one never consults the other's key.
        /// </summary>
        public static string idSecond
        {
            get
            {
                return GetResourceString("idSecond", System.Array.Empty<string>());
            }
        }

        public static string idGram
        {
            get
            {
                return GetResourceString("idGram", System.Array.Empty<string>());
            }
        }

        public static string idRadian
        {
            get
            {
                return GetResourceString("idRadian", System.Array.Empty<string>());
            }
        }

        public static string idKelvin
        {
            get
            {
                return GetResourceString("idKelvin", System.Array.Empty<string>());
            }
        }

        public static string idCoulomb
        {
            get
            {
                return GetResourceString("idCoulomb", System.Array.Empty<string>());
            }
        }

        public static string idCandela
        {
            get
            {
                return GetResourceString("idCandela", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idTenArbPowsStar and idTenArbPowsCarat differ only in their final word. Each needs its
        /// exact literal, since a single-word slip would silently read the other entry's text.
        /// </summary>
        public static string idTenArbPowsStar
        {
            get
            {
                return GetResourceString("idTenArbPowsStar", System.Array.Empty<string>());
            }
        }

        public static string idTenArbPowsCarat
        {
            get
            {
                return GetResourceString("idTenArbPowsCarat", System.Array.Empty<string>());
            }
        }

        public static string idPi
        {
            get
            {
                return GetResourceString("idPi", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idPercent, idPPTh, idPPM, idPPB and idPPTr are five consecutive keys. idPPTh and idPPTr
        /// differ only in their last letter, so a mistyped final character in either literal points
        /// the getter at the other key.
        /// </summary>
        public static string idPercent
        {
            get
            {
                return GetResourceString("idPercent", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The literal "idPPTh" mixes upper and lower case. Copy it exactly as written when
        /// referring to this key elsewhere, because this getter passes no other form of the name.
        /// </summary>
        public static string idPPTh
        {
            get
            {
                return GetResourceString("idPPTh", System.Array.Empty<string>());
            }
        }

        public static string idPPM
        {
            get
            {
                return GetResourceString("idPPM", System.Array.Empty<string>());
            }
        }

        public static string idPPB
        {
            get
            {
                return GetResourceString("idPPB", System.Array.Empty<string>());
            }
        }

        public static string idPPTr
        {
            get
            {
                return GetResourceString("idPPTr", System.Array.Empty<string>());
            }
        }

        public static string idMole
        {
            get
            {
                return GetResourceString("idMole", System.Array.Empty<string>());
            }
        }

        public static string idSteradian
        {
            get
            {
                return GetResourceString("idSteradian", System.Array.Empty<string>());
            }
        }

        public static string idHertz
        {
            get
            {
                return GetResourceString("idHertz", System.Array.Empty<string>());
            }
        }

        public static string idNewton
        {
            get
            {
                return GetResourceString("idNewton", System.Array.Empty<string>());
            }
        }

        public static string idPascal
        {
            get
            {
                return GetResourceString("idPascal", System.Array.Empty<string>());
            }
        }

        public static string idJoule
        {
            get
            {
                return GetResourceString("idJoule", System.Array.Empty<string>());
            }
        }

        public static string idWatt
        {
            get
            {
                return GetResourceString("idWatt", System.Array.Empty<string>());
            }
        }

        public static string idAmp
        {
            get
            {
                return GetResourceString("idAmp", System.Array.Empty<string>());
            }
        }

        public static string idVolt
        {
            get
            {
                return GetResourceString("idVolt", System.Array.Empty<string>());
            }
        }

        public static string idFarad
        {
            get
            {
                return GetResourceString("idFarad", System.Array.Empty<string>());
            }
        }

        public static string idOhm
        {
            get
            {
                return GetResourceString("idOhm", System.Array.Empty<string>());
            }
        }

        public static string idSiemens
        {
            get
            {
                return GetResourceString("idSiemens", System.Array.Empty<string>());
            }
        }

        public static string idWeber
        {
            get
            {
                return GetResourceString("idWeber", System.Array.Empty<string>());
            }
        }

        public static string idDegCelsius
        {
            get
            {
                return GetResourceString("idDegCelsius", System.Array.Empty<string>());
            }
        }

        public static string idTesla
        {
            get
            {
                return GetResourceString("idTesla", System.Array.Empty<string>());
            }
        }

        public static string idHenry
        {
            get
            {
                return GetResourceString("idHenry", System.Array.Empty<string>());
            }
        }

        public static string idLumen
        {
            get
            {
                return GetResourceString("idLumen", System.Array.Empty<string>());
            }
        }

        public static string idLux
        {
            get
            {
                return GetResourceString("idLux", System.Array.Empty<string>());
            }
        }

        public static string idBecquerel
        {
            get
            {
                return GetResourceString("idBecquerel", System.Array.Empty<string>());
            }
        }

        public static string idGray
        {
            get
            {
                return GetResourceString("idGray", System.Array.Empty<string>());
            }
        }

        public static string idSievert
        {
            get
            {
                return GetResourceString("idSievert", System.Array.Empty<string>());
            }
        }

        public static string idGonGrade
        {
            get
            {
                return GetResourceString("idGonGrade", System.Array.Empty<string>());
            }
        }

        public static string idDegree
        {
            get
            {
                return GetResourceString("idDegree", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idMinute is one of the 7 plain keys that also has an _auxUCUM sibling; idMinute_auxUCUM
        /// appears a few properties below. Each of the pair performs its own lookup.
        /// </summary>
        public static string idMinute
        {
            get
            {
                return GetResourceString("idMinute", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// First of the 7 keys ending in _auxUCUM. Their stems, in file order, are Second, Liter,
        /// Minute, Foot, Yard, Inch and Fathom, and each pairs with a plain key of the same stem.
        /// Here the plain partner is idSecond near the top of the unit run. The suffixed getter
        /// passes the full literal, suffix included, so its result never comes from the plain key.
        /// </summary>
        public static string idSecond_auxUCUM
        {
            get
            {
                return GetResourceString("idSecond_auxUCUM", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idLiter is followed directly by idLiter_auxUCUM, two separate lookups side by side.
        /// Moving or renaming one of them does not affect the other.
        /// </summary>
        public static string idLiter
        {
            get
            {
                return GetResourceString("idLiter", System.Array.Empty<string>());
            }
        }

        public static string idLiter_auxUCUM
        {
            get
            {
                return GetResourceString("idLiter_auxUCUM", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idAre differs from idAcre, the last property in the class, by a single letter c. Each
        /// literal must be kept exact, or the getter would read the other's entry.
        /// </summary>
        public static string idAre
        {
            get
            {
                return GetResourceString("idAre", System.Array.Empty<string>());
            }
        }

        public static string idMinute_auxUCUM
        {
            get
            {
                return GetResourceString("idMinute_auxUCUM", System.Array.Empty<string>());
            }
        }

        public static string idHour
        {
            get
            {
                return GetResourceString("idHour", System.Array.Empty<string>());
            }
        }

        public static string idDay
        {
            get
            {
                return GetResourceString("idDay", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Three year keys, idTropicalYear, idMeanJulianYear and idMeanGregorianYear, come before
        /// the plain idYear. Each is its own lookup, and the plain key is neither derived from nor
        /// defaulted to any of the other three.
        /// </summary>
        public static string idTropicalYear
        {
            get
            {
                return GetResourceString("idTropicalYear", System.Array.Empty<string>());
            }
        }

        public static string idMeanJulianYear
        {
            get
            {
                return GetResourceString("idMeanJulianYear", System.Array.Empty<string>());
            }
        }

        public static string idMeanGregorianYear
        {
            get
            {
                return GetResourceString("idMeanGregorianYear", System.Array.Empty<string>());
            }
        }

        public static string idYear
        {
            get
            {
                return GetResourceString("idYear", System.Array.Empty<string>());
            }
        }

        public static string idWeek
        {
            get
            {
                return GetResourceString("idWeek", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// The month keys mirror the year keys: idSynodalMonth, idMeanJulianMonth and
        /// idMeanGregorianMonth precede the plain idMonth. Four separate literals mean four entries
        /// to keep, one for each getter that is read.
        /// </summary>
        public static string idSynodalMonth
        {
            get
            {
                return GetResourceString("idSynodalMonth", System.Array.Empty<string>());
            }
        }

        public static string idMeanJulianMonth
        {
            get
            {
                return GetResourceString("idMeanJulianMonth", System.Array.Empty<string>());
            }
        }

        public static string idMeanGregorianMonth
        {
            get
            {
                return GetResourceString("idMeanGregorianMonth", System.Array.Empty<string>());
            }
        }

        public static string idMonth
        {
            get
            {
                return GetResourceString("idMonth", System.Array.Empty<string>());
            }
        }

        public static string idTonne
        {
            get
            {
                return GetResourceString("idTonne", System.Array.Empty<string>());
            }
        }

        public static string idBar
        {
            get
            {
                return GetResourceString("idBar", System.Array.Empty<string>());
            }
        }

        public static string idAMU
        {
            get
            {
                return GetResourceString("idAMU", System.Array.Empty<string>());
            }
        }

        public static string idEV
        {
            get
            {
                return GetResourceString("idEV", System.Array.Empty<string>());
            }
        }

        public static string idAU
        {
            get
            {
                return GetResourceString("idAU", System.Array.Empty<string>());
            }
        }

        public static string idParsec
        {
            get
            {
                return GetResourceString("idParsec", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// From idVelocityOfLight to idStdAtmo the keys are named for physical constants, yet each
        /// getter returns only a string from the lookup. None of these properties holds or
        /// calculates a constant's numeric value.
        /// </summary>
        public static string idVelocityOfLight
        {
            get
            {
                return GetResourceString("idVelocityOfLight", System.Array.Empty<string>());
            }
        }

        public static string idPlanckConstant
        {
            get
            {
                return GetResourceString("idPlanckConstant", System.Array.Empty<string>());
            }
        }

        public static string idBoltzmannConstant
        {
            get
            {
                return GetResourceString("idBoltzmannConstant", System.Array.Empty<string>());
            }
        }

        public static string idPermittivityOfVacuum
        {
            get
            {
                return GetResourceString("idPermittivityOfVacuum", System.Array.Empty<string>());
            }
        }

        public static string idPermeabilityOfVacuum
        {
            get
            {
                return GetResourceString("idPermeabilityOfVacuum", System.Array.Empty<string>());
            }
        }

        public static string idElementaryCharge
        {
            get
            {
                return GetResourceString("idElementaryCharge", System.Array.Empty<string>());
            }
        }

        public static string idElectronMass
        {
            get
            {
                return GetResourceString("idElectronMass", System.Array.Empty<string>());
            }
        }

        public static string idProtonMass
        {
            get
            {
                return GetResourceString("idProtonMass", System.Array.Empty<string>());
            }
        }

        public static string idNewtonGravConstant
        {
            get
            {
                return GetResourceString("idNewtonGravConstant", System.Array.Empty<string>());
            }
        }

        public static string idStdFreefallAccel
        {
            get
            {
                return GetResourceString("idStdFreefallAccel", System.Array.Empty<string>());
            }
        }

        public static string idStdAtmo
        {
            get
            {
                return GetResourceString("idStdAtmo", System.Array.Empty<string>());
            }
        }

        public static string idLightyear
        {
            get
            {
                return GetResourceString("idLightyear", System.Array.Empty<string>());
            }
        }

        public static string idGramForce
        {
            get
            {
                return GetResourceString("idGramForce", System.Array.Empty<string>());
            }
        }

        public static string idPoundForce
        {
            get
            {
                return GetResourceString("idPoundForce", System.Array.Empty<string>());
            }
        }

        public static string idKayser
        {
            get
            {
                return GetResourceString("idKayser", System.Array.Empty<string>());
            }
        }

        public static string idGal
        {
            get
            {
                return GetResourceString("idGal", System.Array.Empty<string>());
            }
        }

        public static string idDyne
        {
            get
            {
                return GetResourceString("idDyne", System.Array.Empty<string>());
            }
        }

        public static string idErg
        {
            get
            {
                return GetResourceString("idErg", System.Array.Empty<string>());
            }
        }

        public static string idPoise
        {
            get
            {
                return GetResourceString("idPoise", System.Array.Empty<string>());
            }
        }

        public static string idBiot
        {
            get
            {
                return GetResourceString("idBiot", System.Array.Empty<string>());
            }
        }

        public static string idStokes
        {
            get
            {
                return GetResourceString("idStokes", System.Array.Empty<string>());
            }
        }

        public static string idMaxwell
        {
            get
            {
                return GetResourceString("idMaxwell", System.Array.Empty<string>());
            }
        }

        public static string idGauss
        {
            get
            {
                return GetResourceString("idGauss", System.Array.Empty<string>());
            }
        }

        public static string idOersted
        {
            get
            {
                return GetResourceString("idOersted", System.Array.Empty<string>());
            }
        }

        public static string idGilbert
        {
            get
            {
                return GetResourceString("idGilbert", System.Array.Empty<string>());
            }
        }

        public static string idStilb
        {
            get
            {
                return GetResourceString("idStilb", System.Array.Empty<string>());
            }
        }

        public static string idLambert
        {
            get
            {
                return GetResourceString("idLambert", System.Array.Empty<string>());
            }
        }

        public static string idPhot
        {
            get
            {
                return GetResourceString("idPhot", System.Array.Empty<string>());
            }
        }

        public static string idCurie
        {
            get
            {
                return GetResourceString("idCurie", System.Array.Empty<string>());
            }
        }

        public static string idRoentgen
        {
            get
            {
                return GetResourceString("idRoentgen", System.Array.Empty<string>());
            }
        }

        public static string idRadiationAbsorbedDose
        {
            get
            {
                return GetResourceString("idRadiationAbsorbedDose", System.Array.Empty<string>());
            }
        }

        public static string idRadiationEquivalentMan
        {
            get
            {
                return GetResourceString("idRadiationEquivalentMan", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Starts a run of keys named for inch-pound units. idInch, idFoot, idYard and idFathom
        /// each also have an _auxUCUM sibling further down, accounting for 4 of the 7 suffixed
        /// keys.
        /// </summary>
        public static string idInch
        {
            get
            {
                return GetResourceString("idInch", System.Array.Empty<string>());
            }
        }

        public static string idFoot
        {
            get
            {
                return GetResourceString("idFoot", System.Array.Empty<string>());
            }
        }

        public static string idYard
        {
            get
            {
                return GetResourceString("idYard", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idStatuteMile and idMile, near the end of the class, are distinct keys. A caller that
        /// reads one gets nothing from the other's entry, even if the two texts happen to match.
        /// </summary>
        public static string idStatuteMile
        {
            get
            {
                return GetResourceString("idStatuteMile", System.Array.Empty<string>());
            }
        }

        public static string idFathom
        {
            get
            {
                return GetResourceString("idFathom", System.Array.Empty<string>());
            }
        }

        public static string idNauticalMile
        {
            get
            {
                return GetResourceString("idNauticalMile", System.Array.Empty<string>());
            }
        }

        public static string idKnot
        {
            get
            {
                return GetResourceString("idKnot", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Area and volume units have whole keys of their own, such as idSquareFoot and
        /// idCubicFoot, rather than idFoot combined with a power. Each area or volume label
        /// therefore needs its own entry under its exact key.
        /// </summary>
        public static string idSquareInch
        {
            get
            {
                return GetResourceString("idSquareInch", System.Array.Empty<string>());
            }
        }

        public static string idSquareFoot
        {
            get
            {
                return GetResourceString("idSquareFoot", System.Array.Empty<string>());
            }
        }

        public static string idSquareYard
        {
            get
            {
                return GetResourceString("idSquareYard", System.Array.Empty<string>());
            }
        }

        public static string idCubicInch
        {
            get
            {
                return GetResourceString("idCubicInch", System.Array.Empty<string>());
            }
        }

        public static string idCubicFoot
        {
            get
            {
                return GetResourceString("idCubicFoot", System.Array.Empty<string>());
            }
        }

        public static string idCubicYard
        {
            get
            {
                return GetResourceString("idCubicYard", System.Array.Empty<string>());
            }
        }

        public static string idBoardFoot
        {
            get
            {
                return GetResourceString("idBoardFoot", System.Array.Empty<string>());
            }
        }

        public static string idCord
        {
            get
            {
                return GetResourceString("idCord", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idMil and idMile differ by one trailing letter, and idCircularMil is a third, separate
        /// key. A dropped or added letter in any of these literals silently switches which entry is
        /// read.
        /// </summary>
        public static string idMil
        {
            get
            {
                return GetResourceString("idMil", System.Array.Empty<string>());
            }
        }

        public static string idCircularMil
        {
            get
            {
                return GetResourceString("idCircularMil", System.Array.Empty<string>());
            }
        }

        public static string idHand
        {
            get
            {
                return GetResourceString("idHand", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idFoot_auxUCUM, idYard_auxUCUM and idInch_auxUCUM sit together here, away from their
        /// plain partners idFoot, idYard and idInch higher up. Position has no bearing on the
        /// lookup; only the literal counts.
        /// </summary>
        public static string idFoot_auxUCUM
        {
            get
            {
                return GetResourceString("idFoot_auxUCUM", System.Array.Empty<string>());
            }
        }

        public static string idYard_auxUCUM
        {
            get
            {
                return GetResourceString("idYard_auxUCUM", System.Array.Empty<string>());
            }
        }

        public static string idInch_auxUCUM
        {
            get
            {
                return GetResourceString("idInch_auxUCUM", System.Array.Empty<string>());
            }
        }

        public static string idRod
        {
            get
            {
                return GetResourceString("idRod", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idGunterSurveyorChain, idGunterChainLink, idRamdenEngineerChain and idRamdenChainLink
        /// are four separate keys, each read by its own getter. Renaming a property without editing
        /// its literal, or the reverse, separates the name callers use from the key that is looked
        /// up.
        /// </summary>
        public static string idGunterSurveyorChain
        {
            get
            {
                return GetResourceString("idGunterSurveyorChain", System.Array.Empty<string>());
            }
        }

        public static string idGunterChainLink
        {
            get
            {
                return GetResourceString("idGunterChainLink", System.Array.Empty<string>());
            }
        }

        public static string idRamdenEngineerChain
        {
            get
            {
                return GetResourceString("idRamdenEngineerChain", System.Array.Empty<string>());
            }
        }

        public static string idRamdenChainLink
        {
            get
            {
                return GetResourceString("idRamdenChainLink", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// idFathom_auxUCUM is the seventh and last of the _auxUCUM keys. Its plain partner,
        /// idFathom, is the fifth property of the inch-pound run above.
        /// </summary>
        public static string idFathom_auxUCUM
        {
            get
            {
                return GetResourceString("idFathom_auxUCUM", System.Array.Empty<string>());
            }
        }

        public static string idFurlong
        {
            get
            {
                return GetResourceString("idFurlong", System.Array.Empty<string>());
            }
        }

        public static string idMile
        {
            get
            {
                return GetResourceString("idMile", System.Array.Empty<string>());
            }
        }

        /// <summary>
        /// Last of the 246 properties. Like every other one, it passes its own name as the key with
        /// a zero-length array and returns the lookup result unchanged, with no field, check or
        /// fallback of its own.
        /// </summary>
        public static string idAcre
        {
            get
            {
                return GetResourceString("idAcre", System.Array.Empty<string>());
            }
        }
    }
}
