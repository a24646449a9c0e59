/*
 * Provides string helpers for the transportation UI: null- and empty-aware comparison of strings
 * and string arrays, shortening text and file paths to a length with an ellipsis, header/value
 * formatting, and trace logging wrapped in asterisk banners. Two nested utilities pack a value
 * into one string whose fields are separated by the DLE control character.
 * ToggleItemStateFlagUtility packs a name with its on, off, mixed and read-only state, and
 * DistanceValuesUtility packs a distance with its units. In each, Decode splits what Encode writes
 * and Describe builds localized display text from the decoded parts. The methods keep no mutable
 * state and delegate line counting, list delimiters and bidirectional adornment to the catalog's
 * StringUtility and formats to CommandsRes resources.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  internal static class NAStringExtensions
  {
    /// <summary>
    /// The text with its punctuation marked for the reading direction of the UI (the catalog's
    /// StringUtility does the work).
    /// </summary>
    public static string AdornBidirectionalPunctuation(this string text, bool forceRTL = false)
      => StringUtility.AdornBidirectionalPunctuation(text, forceRTL);

    /// <summary>
    /// Compares two strings with the given comparison, ordinal and case-insensitive by default, so
    /// "Route" and "ROUTE" match. When isNullEqualEmpty is true, null and empty are both read as
    /// empty and match each other; when it is false, a null matches only another null.
    /// </summary>
    public static bool IsEquivalent(this string inputString, string otherString, StringComparison comparison = StringComparison.OrdinalIgnoreCase, bool isNullEqualEmpty = true)
    {
      string thisString = inputString;
      string thatString = otherString;

      if (isNullEqualEmpty)
      {
        if (string.IsNullOrEmpty(thisString))
        {
          thisString = string.Empty;
        }

        if (string.IsNullOrEmpty(thatString))
        {
          thatString = string.Empty;
        }
      }
      else if (thisString == null ^ thatString == null)
      {
        // With null kept distinct from empty, exactly one null side can never match.
        return false;
      }

      // thisString can be null here only when isNullEqualEmpty is false and both inputs are null,
      // which counts as a match; otherwise string.Equals decides.
      return thisString == null ? true : string.Equals(thisString, thatString, comparison);
    }

    /// <summary>
    /// Compares arrays element by element, passing the same options to IsEquivalent for each pair.
    /// With isNullEqualEmpty true, a null array equals an empty one and a null element equals an
    /// empty string, so null matches new string[0] and { null } matches { "" }. With it false, a
    /// null array matches only a null array.
    /// </summary>
    public static bool AreEquivalent(this string[] inputStrings, string[] otherStrings, StringComparison comparison = StringComparison.OrdinalIgnoreCase, bool isNullEqualEmpty = true)
    {
      string[] thisStrings = inputStrings;
      string[] thatStrings = otherStrings;

      if (isNullEqualEmpty)
      {
        if (thisStrings == null)
        {
          thisStrings = Array.Empty<string>();
        }

        if (thatStrings == null)
        {
          thatStrings = Array.Empty<string>();
        }
      }
      else if ((thisStrings == null) ^ (thatStrings == null))
      {
        return false;
      }

      // Both arrays are null here only in the distinct-null case, which falls through to true.
      if (thisStrings != null)
      {
        // Lengths must agree first because the loop indexes thatStrings by the positions of
        // thisStrings.
        if (thisStrings.Length != thatStrings.Length)
        {
          return false;
        }

        for (int index = 0; index < thisStrings.Length; index++)
        {
          if (!IsEquivalent(thisStrings[index], thatStrings[index], comparison, isNullEqualEmpty))
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Trims surrounding white space, with null becoming empty. If the text is still longer than
    /// maxLength, it keeps maxLength - 1 characters and adds the one-character ellipsis, so the
    /// result is exactly maxLength long. With trimStart true the start is dropped: "abcdefghij"
    /// with maxLength 6 gives "…fghij"; with false it gives "abcde…".
    /// </summary>
    public static string GetEllipsisAbbreviatedEndTrim(this string inputString, bool trimStart = true, int maxLength = 80)
    {
      inputString = inputString?.Trim() ?? string.Empty;

      var lengthAboveMax = maxLength > 0 ? inputString.Length - maxLength : 0;
      // The text comes back unshortened when it already fits, when maxLength is zero or negative
      // (lengthAboveMax is forced to 0), or when maxLength is below MinTrimMaxLength.
      if (lengthAboveMax <= 0 || maxLength < MinTrimMaxLength)
      {
        return inputString;
      }

      // replacementLength is the count of characters to remove plus room for the ellipsis, and
      // replacementLength + trimmedLength equals the input length, so the start-trim substring
      // always ends at the last character.
      var replacementLength = lengthAboveMax + Ellipsis.Length;
      var trimmedLength = maxLength - Ellipsis.Length;
      string replacementText;
      if (trimStart)
      {
        var trimmedString = inputString.Substring(replacementLength, trimmedLength);
        replacementText = $"{Ellipsis}{trimmedString}";
      }
      else
      {
        var trimmedString = inputString.Substring(0, trimmedLength);
        replacementText = $"{trimmedString}{Ellipsis}";
      }

      return replacementText;
    }

    /// <summary>
    /// Shortens a path by replacing characters from its middle with the ellipsis. It keeps
    /// everything up to and including the first run of separators (such as "C:\" or a leading
    /// double slash) and keeps the final separator with the last name. The same maxLength rules as
    /// GetEllipsisAbbreviatedEndTrim apply. Paths with fewer than two separators, or whose
    /// separators are all adjacent, come back trimmed of white space but otherwise unchanged.
    /// </summary>
    public static string GetEllipsisAbbreviatedPath(this string fullPath, int maxLength = 80)
    {
      var pathSeperators = new char[] { '\\', '/' };
      fullPath = fullPath?.Trim() ?? string.Empty;

      var lengthAboveMax = maxLength > 0 ? fullPath.Length - maxLength : 0;
      if (lengthAboveMax <= 0 || maxLength < MinTrimMaxLength)
      {
        return fullPath;
      }

      // Both separator kinds are gathered and then sorted, so paths mixing '\\' and '/' are
      // handled by position.
      var separatorIndices = new List<int>();
      foreach (var seperator in pathSeperators)
      {
        var index = fullPath.IndexOf(seperator);
        while (index > -1)
        {
          separatorIndices.Add(index);
          index = fullPath.IndexOf(seperator, index + 1);
        }
      }

      separatorIndices.Sort();
      if (separatorIndices.Count < 2)
      {
        return fullPath;
      }

      var lastPathToken = separatorIndices.Last();
      var firstPathToken = separatorIndices.First();
      // Steps past separators that directly follow the first one, so a run such as two leading
      // slashes forms one prefix boundary, and stops at the first gap. If every separator is
      // contiguous the loop never breaks, lastPathToken stays at the final separator,
      // trimmableLength becomes -1 and the path is returned unchanged.
      for (int index = 1; index < separatorIndices.Count; index++)
      {
        var thisSeperator = separatorIndices[index];
        if (thisSeperator == firstPathToken + 1)
        {
          firstPathToken = thisSeperator;
          continue;
        }
        lastPathToken = firstPathToken;
        break;
      }

      var finalPathToken = separatorIndices.Last();
      var prefixLength = lastPathToken + 1;
      var nonTrimmablePrefixLength = prefixLength;
      // The suffix starts at the final separator, so it holds that separator and the last name.
      // trimmableLength counts only the characters between the prefix and that separator, so
      // prefix, middle and suffix add up to the path length.
      var suffixLength = fullPath.Length - finalPathToken;
      var nonTrimmableSuffixLength = suffixLength;
      var trimmableLength = finalPathToken - lastPathToken - 1;
      var replacementLength = lengthAboveMax + Ellipsis.Length;

      // When the whole middle is too short to absorb the excess, only the middle is replaced, so
      // the result can still be longer than maxLength.
      if (replacementLength > trimmableLength)
      {
        replacementLength = trimmableLength;
      }

      if (replacementLength <= 0)
      {
        return fullPath;
      }

      // trimmedProportionLength is the part of the middle that survives (trimmableLength -
      // replacementLength). The suffix gets the floor half of it and the prefix gets the rest.
      // Example: "C:\abcdefgh\file.txt" (20 characters) with maxLength 16 has prefix "C:\", middle
      // "abcdefgh" and suffix "\file.txt". Five characters are replaced and three survive, two
      // going to the prefix and one to the suffix, giving "C:\ab…h\file.txt", 16 characters.
      var trimmedProportionLength = fullPath.Length - (nonTrimmablePrefixLength + nonTrimmableSuffixLength + replacementLength);
      var trimmableSuffixLength = trimmedProportionLength / 2;
      var trimmablePrefixLength = trimmedProportionLength - trimmableSuffixLength;

      var newPrefixLength = prefixLength + trimmablePrefixLength;
      var prefix = fullPath.Substring(0, newPrefixLength);
      var newSuffixLength = suffixLength + trimmableSuffixLength;
      var suffix = fullPath.Substring(fullPath.Length - newSuffixLength, newSuffixLength);

      var combined = $"{prefix}{Ellipsis}{suffix}";
      return combined;
    }

    /// <summary>
    /// Both ellipsis helpers rely on this being one character wide, so each replaced character
    /// costs exactly one character of length.
    /// </summary>
    internal static string Ellipsis => "…";

    internal static int MinTrimMaxLength => 4; // must be at least strictly more than the ellipsis length of 1

    /// <summary>
    /// Joins with the catalog's default list delimiter; a null array yields an empty string.
    /// </summary>
    public static string QueryCombinedString(this string[] inputStrings)
    {
      return string.Join(ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.DefaultListDelimiter(true, true), inputStrings ?? Array.Empty<string>());
    }

    /// <summary>
    /// Formats header and value with the CommandsRes header/value pattern. The header is used only
    /// when it is not blank and either the input is not blank or excludeHeaderPrefixIfInputEmpty is
    /// false. Without a header, a non-blank input is returned as is, and a blank or null input
    /// gives an empty string.
    /// </summary>
    internal static string QueryHeaderedValueString(this string inputString, string headerPrefix = "", bool excludeHeaderPrefixIfInputEmpty = true)
    {
      var isHeaderPopulated = !string.IsNullOrWhiteSpace(headerPrefix);
      var isInputPopulated = !string.IsNullOrWhiteSpace(inputString);
      var includeHeader = isHeaderPopulated && (isInputPopulated || !excludeHeaderPrefixIfInputEmpty);

      if (includeHeader || isInputPopulated)
      {
        return includeHeader ? string.Format(CommandsRes.HeaderValuePairFormat2ArgHeaderAndValue, headerPrefix, inputString ?? string.Empty) : (inputString ?? string.Empty);
      }

      return string.Empty;
    }

    internal static void SafeLogError(string header, Exception ex)
    {
      // A null exception logs the header alone.
      SafeLog(header, ex?.Message);
    }

    internal static void SafeLog(string header, string msg = null)
    {
      try
      {
        // The banner from QueryBannerString is written as one Trace entry, so a multi-line message
        // stays together.
        Trace.WriteLine(QueryBannerString(header, msg));
      }
      catch // Never assert or fail out due to a logging failure
      {
      }
    }

    internal static int CountLines(this string text)
    {
      return ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.CountLines(text);
    }

    /// <summary>
    /// Builds a log banner of asterisk lines around a header and message. A single-line header is
    /// centred inside one star line. Any other header is moved into the message body, and a plain
    /// line of minLength stars is used instead. When there is body text, it sits between two copies
    /// of the banner line, each on its own line.
    /// </summary>
    internal static string QueryBannerString(string header, string msg = null, int minLength = 60)
    {
      string bannerHeader;
      try
      {
        var headerLines = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.CountLinesEx(header, out var headerEndsWithTerminator);
        var messageLines = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.CountLinesEx(msg, out var messageEndsWithTerminator);
        // Single-line means exactly one line with no trailing line terminator, so a header ending
        // in a newline takes the multi-line path.
        var isHeaderSingleLine = headerLines == 1 && !headerEndsWithTerminator;
        if (isHeaderSingleLine)
        {
          var headerLength = header?.Length ?? 0;
          // Padding is split with the smaller half leading and never drops below one star per
          // side. Example: header "Start" (5 characters) with minLength 60 gives paddingDemand 53,
          // 26 leading and 27 trailing stars, and 26 + 1 + 5 + 1 + 27 = 60 characters. A header
          // longer than minLength - 4 still gets one star on each side, so the line grows past
          // minLength.
          var paddingDemand = minLength - 2 - headerLength; // asterisk length plus space character is 2
          var leadingPaddingDemand = Math.Max(paddingDemand / 2, 1);
          var trailingPaddingDemand = Math.Max(paddingDemand - leadingPaddingDemand, 1);
          bannerHeader = $"{new string('*', leadingPaddingDemand)} {header} {new string('*', trailingPaddingDemand)}";
        }
        else
        {
          bannerHeader = new string('*', minLength);
          // A header with lines is folded into the message, with a line break inserted between
          // them only if the header does not already end with one. The merged text is then
          // recounted so the terminator check below reflects it.
          if (headerLines > 0)
          {
            if (messageLines == 0)
            {
              msg = header; // bump out to message so that it'll get sandwiched between the banner lines
            }
            else
            {
              if (headerEndsWithTerminator)
              {
                msg = header + msg;
              }
              else
              {
                msg = header + Environment.NewLine + msg;
              }
            }

            var messageLinesIncludingHeader = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.StringUtility.CountLinesEx(msg, out var headerMessageEndsWithTerminator);
            messageLines = messageLinesIncludingHeader;
            messageEndsWithTerminator = headerMessageEndsWithTerminator;
          }
        }

        // With no message lines the result is the banner line alone. A line break is added before
        // the closing banner line only if the message lacks a trailing one, so no blank line
        // appears.
        if (messageLines > 0)
        {
          var banner = new StringBuilder(bannerHeader);
          banner.Append(Environment.NewLine);
          banner.Append(msg);
          if (!messageEndsWithTerminator)
          {
            banner.Append(Environment.NewLine);
          }
          banner.Append(bannerHeader);
          bannerHeader = banner.ToString();
        }
      }
      catch // Never assert or fail out due to a logging failure
      {
        bannerHeader = string.Empty;
      }

      return bannerHeader;
    }

    /// <summary>
    /// Encodes a name and its toggle state as the name, a DLE character and the integer value of an
    /// NAToggleItemStateFlag; a bare name with no DLE means on and editable. A name that itself
    /// contains DLE splits into three or more fields and decodes as invalid.
    /// </summary>
    internal static class ToggleItemStateFlagUtility
    {
      private static readonly char DataLinkEscapeParsingToken = '\u0010'; // DLE

      /// <summary>
      /// Take codified text with meta flags for undefined/unset isActive value or readOnly value embedded using DataLinkEscapeParsingToken between fields and sparse representation for defaults and parse the content giving back isActive flag, readOnly flag, and directionTokensRawText
      /// </summary>
      internal static void Decode(string encodedName, out string decodedName, out bool? isActive, out bool isReadOnly)
      {
        decodedName = string.Empty;
        isActive = (bool?)null;
        isReadOnly = false;
        var isInvalid = false;
        // Because it starts as Undefined, a present but blank flag field leaves isActive null
        // rather than invalid.
        var stateFlag = NAToggleItemStateFlag.Undefined; // by definition result is not set
        // A null input yields no tokens and falls to the invalid case. StringSplitOptions.None
        // keeps empty fields, so a name followed by DLE and nothing else still has two tokens.
        var tokens = encodedName?.Split(new string[] { $"{DataLinkEscapeParsingToken}" }, StringSplitOptions.None) ?? Array.Empty<string>();
        switch (tokens.Length)
        {
          case 1:
            decodedName = tokens[0];
            stateFlag = NAToggleItemStateFlag.On; // has no state component so isActive true and readOnly false (on and editable)
            break;
          case 2:
            decodedName = tokens[0];
            if (!string.IsNullOrWhiteSpace(tokens[1]))
            {
              // Parses with the invariant culture, so UI settings do not affect the result. Any
              // integer is accepted and cast, and a value that is neither Off nor On once the
              // read-only bit is removed yields a null isActive.
              if (int.TryParse(tokens[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var encodedFlag))
              {
                stateFlag = (NAToggleItemStateFlag)encodedFlag;
              }
              else
              {
                isInvalid = true;
              }
            }
            break;
          default:
            isInvalid = true;
            break;
        }

        // A blank name makes even a well-formed flag field invalid.
        if (!isInvalid && string.IsNullOrWhiteSpace(decodedName))
        {
          isInvalid = true;
        }

        if (!isInvalid)
        {
          // The read-only bit is masked off before matching, so it never changes the on/off
          // result; isReadOnly is set from it alone.
          isReadOnly = (stateFlag & NAToggleItemStateFlag.ReadOnly) != 0;
          var switchFlag = stateFlag & ~NAToggleItemStateFlag.ReadOnly;
          switch (switchFlag)
          {
            case NAToggleItemStateFlag.Off:
              isActive = false;
              break;
            case NAToggleItemStateFlag.On:
              isActive = true;
              break;
            default:
              isActive = (bool?)null;
              break;
          }
        }
        else
        {
          // Invalid input reports an empty name and isActive false, while isReadOnly keeps its
          // initial false.
          isActive = false;
          decodedName = string.Empty;
        }
      }

      /// <summary>
      /// Decodes each entry and sorts the names into off, on and mixed (null isActive) lists,
      /// keeping input order and duplicates. Read-only names also go into the read-only list, so
      /// one name can appear in two arrays. Entries that decode to an empty name, which includes
      /// every invalid one, are dropped, and a null sequence gives four empty arrays.
      /// </summary>
      internal static void Decode(IEnumerable<string> encodedNames, out string[] decodedOffNames, out string[] decodedOnNames, out string[] decodedMixedNames, out string[] decodedReadOnlyNames)
      {
        var temporaryNames = encodedNames?.ToArray() ?? Array.Empty<string>();
        var resultsOff = new List<string>();
        var resultsOn = new List<string>();
        var resultsMixed = new List<string>();
        var resultsReadOnly = new List<string>();

        foreach (var encodedName in temporaryNames)
        {
          Decode(encodedName, out var decodedName, out var isActive, out var isReadOnly);
          if (!string.IsNullOrWhiteSpace(decodedName))
          {
            if (isActive.HasValue)
            {
              if(isActive.Value == false)
              {
                resultsOff.Add(decodedName);
              }
              else
              {
                resultsOn.Add(decodedName);
              }
            }
            else
            {
              resultsMixed.Add(decodedName);
            }
            if (isReadOnly)
            {
              resultsReadOnly.Add(decodedName);
            }
          }
        }

        decodedOffNames = resultsOff.ToArray();
        decodedOnNames = resultsOn.ToArray();
        decodedMixedNames = resultsMixed.ToArray();
        decodedReadOnlyNames = resultsReadOnly.ToArray();
      }

      /// <summary>
      /// Take a name and encode its isActive state into a field which can be split apart into tuple using Decode()
      /// </summary>
      internal static string Encode(string decodedName, bool? isActive)
      {
        // name was empty and active status was false. Not set because this is the no state case.
        if ((isActive == false) || string.IsNullOrWhiteSpace(decodedName))
        {
          // Decode reads this empty string as invalid and the list Decode drops it, so an off item
          // is represented only by its absence.
          return string.Empty;
        }

        var stateFlag = NAToggleItemStateFlag.Undefined;
        // Since false has already returned, only On (for true) or Mixed (for null) is written, and
        // Encode never sets the ReadOnly bit.
        stateFlag |= (isActive.HasValue) ? (isActive.Value ? NAToggleItemStateFlag.On : NAToggleItemStateFlag.Off) : NAToggleItemStateFlag.Mixed;
        return $"{decodedName}{DataLinkEscapeParsingToken}{(int)stateFlag}"; // valueName ^P on/off/other flags
      }

      /// <summary>
      /// Returns the decoded name adorned with a localized on, off or partial label through the
      /// CommandsRes name/state format. By default only the mixed (null) state is adorned; with the
      /// flag false every named item is. Invalid input returns an empty string.
      /// </summary>
      internal static string Describe(string encodedName, bool onlyAdornDescriptionWithActiveStatusForPartialCase = true)
      {
        Decode(encodedName, out var decodedName, out var isActive, out var isReadOnly);

        var hasUsefulDecodedName = !string.IsNullOrWhiteSpace(decodedName) && (!onlyAdornDescriptionWithActiveStatusForPartialCase || !isActive.HasValue);
        var stateDescription = string.Empty;
        if (hasUsefulDecodedName)
        {
          if (isActive.HasValue)
          {
            if(isActive.Value)
            {
              stateDescription = CommandsRes.AccumulateAttributeItemState_On;
            }
            else
            {
              stateDescription = CommandsRes.AccumulateAttributeItemState_Off;
            }
          }
          else
          {
            stateDescription = CommandsRes.AccumulateAttributeItemState_Partial;
          }
          // An empty resource string cancels the adornment, so the bare name is returned instead.
          hasUsefulDecodedName = !string.IsNullOrWhiteSpace(stateDescription);
        }

        var description = decodedName;
        if(hasUsefulDecodedName)
        {
          description = StringUtility.AdornBidirectionalPunctuation(string.Format(CommandsRes.AccumulateAttributeItem_AdornedDescriptionFormat2ArgNameAndState, decodedName, stateDescription), false);
        }
        return description;
      }
    }

    /// <summary>
    /// Encodes an optional distance and its esriUnits value as an invariant-culture number, a DLE
    /// character and the units as an integer, with a missing magnitude written as -1.
    /// </summary>
    internal static class DistanceValuesUtility
    {
      private static readonly char DataLinkEscapeParsingToken = '\u0010'; // DLE

      /// <summary>
      /// Take codified text with fields separated by DataLinkEscapeParsingToken and sparse representation for defaults and parse the content giving back the magnitude and the units
      /// </summary>
      internal static bool Decode(string encodedValues, out double? magnitude, out ArcGIS.Core.CIM.esriUnits units)
      {
        // Outputs start as no magnitude and unknown units and stay that way for any field that is
        // blank or rejected. The return is false when the field count is not one or two, or when a
        // non-blank field fails to parse, yet a field that did parse is still reported.
        magnitude = (double?)null;
        units = ArcGIS.Core.CIM.esriUnits.esriUnknownUnits;
        var isInvalid = false;
        var tokens = encodedValues?.Split(new string[] { $"{DataLinkEscapeParsingToken}" }, StringSplitOptions.None) ?? Array.Empty<string>();
        var magnitudeText = string.Empty;
        var unitsText = string.Empty;
        switch (tokens.Length)
        {
          case 1:
            magnitudeText = tokens[0];
            break;
          case 2:
            magnitudeText = tokens[0];
            unitsText = tokens[1];
            break;
          default:
            isInvalid = true;
            break;
        }

        if (!string.IsNullOrWhiteSpace(magnitudeText))
        {
          if (double.TryParse(magnitudeText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var ditanceMagnitude))
          {
            // Negative values decode as no magnitude while still counting as valid. So
            // Encode(null, esriMeters) comes back as null and meters, and any negative magnitude
            // handed to Encode also comes back as null.
            if (ditanceMagnitude >= 0) // specifically, -1 is used to indicate null's location in the string represention
            {
              magnitude = ditanceMagnitude;
            }
          }
          else
          {
            isInvalid = true;
          }
        }

        if (!string.IsNullOrWhiteSpace(unitsText))
        {
          if (int.TryParse(unitsText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var encodedFlag))
          {
            // Any integer is cast without checking that it names an esriUnits member.
            units = (ArcGIS.Core.CIM.esriUnits)encodedFlag;
          }
          else
          {
            isInvalid = true;
          }
        }

        return !isInvalid;
      }

      /// <summary>
      /// Encode the magnitude and the units into a field which can be split apart using Decode()
      /// </summary>
      internal static string Encode(double? magnitude, ArcGIS.Core.CIM.esriUnits units)
      {
        // Encoding with the invariant culture matches Decode's invariant parse, so 12.5 encodes as
        // "12.5" whatever the UI culture.
        var magnitudeRep = -1d;
        if(magnitude.HasValue)
        {
          magnitudeRep = magnitude.Value;
        }
        var unitsEncode = (int)units;
        var magnitudeToken = magnitudeRep.ToString(System.Globalization.CultureInfo.InvariantCulture);
        var unitsToken = unitsEncode.ToString(System.Globalization.CultureInfo.InvariantCulture);
        return $"{magnitudeToken}{DataLinkEscapeParsingToken}{unitsToken}";
      }

      /// <summary>
      /// Formats the magnitude with the current culture, unlike Encode's invariant text, and
      /// appends the plural unit name. For example, 2.5 with esriMeters looks up the plural name of
      /// esriNAUMeters.
      /// </summary>
      internal static string Describe(double magnitude, ArcGIS.Core.CIM.esriUnits units)
      {
        var magnitudeText = magnitude.ToString(System.Globalization.CultureInfo.CurrentCulture);
        if(string.IsNullOrWhiteSpace(magnitudeText))
        {
          return string.Empty;
        }

        // Unknown units, or units with no plural name, show the number alone.
        // The plural names are kept by network attribute units, which name the same linear units with the esriNAU prefix.
        if (!Enum.TryParse<ArcGIS.Core.CIM.esriNetworkAttributeUnits>("esriNAU" + units.ToString().Substring("esri".Length), out var networkUnits) || !ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.NetworkAttributeUnitsEnumManager.PluralNames.TryGetValue(networkUnits, out var unitsDescription) || units == ArcGIS.Core.CIM.esriUnits.esriUnknownUnits)
        {
          return magnitudeText;
        }

        var description = $"{magnitudeText} {unitsDescription}";
        return description;
      }
    }
  }
}
