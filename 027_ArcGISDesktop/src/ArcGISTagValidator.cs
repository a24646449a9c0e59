using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Rewrites tagged text so supported tags nest properly; text outside tags is XML-encoded, tag
/// markup itself is copied as written.
/// </summary>
internal static class ArcGISTagValidator
{
    /// <summary>
    /// Only names listed here take part in nesting repair; names are case-sensitive and the regex
    /// only captures upper-case letters and underscores.
    /// </summary>
    private static readonly HashSet<string> SupportedTags = new HashSet<string>
        {
            "BOL", "ITA", "UND", "ACP", "SCP",
            "SUP", "SUB", "FNT", "CLR",
            "_BOL", "_ITA", "_UND", "BGD",
            "LST", "ITM"
        };

    /// <summary>
    /// Validates and fixes ArcGIS dynamic text tags, ensuring proper nesting.
    /// Implements ArcGIS's AutoFixInvalidTags behavior.
    /// </summary>
    public static string Validate(string input)
    {
        // Null and empty input come back as given, so callers may still receive null.
        if (string.IsNullOrEmpty(input))
            return input;

        // Any exception makes the whole call return the original, unencoded input rather than a
        // partial result.
        try
        {
            // Group 1 marks a closing slash, group 2 the tag name, group 3 optional attributes
            // starting with whitespace.
            var tagRegex = new Regex(@"<(/?)([A-Z_]+)(\s[^>]*)?>", RegexOptions.Compiled);
            var tagStack = new Stack<(string tagName, int position)>();
            var fixedOutput = new StringBuilder();
            int lastIndex = 0;

            foreach (Match match in tagRegex.Matches(input))
            {
                string fullTag = match.Value;
                string tagName = match.Groups[2].Value;
                bool isClosing = match.Groups[1].Value == "/";
                int matchStart = match.Index;
                int matchEnd = match.Index + match.Length;

                // Encode text between tags
                string textBetween = input.Substring(lastIndex, matchStart - lastIndex);
                string encoded = ArcGIS.Desktop.Internal.Layouts.Utilities.DynamicTextUtil.EncodeXml(textBetween);
                fixedOutput.Append(encoded);

                // Advancing past the tag keeps tag markup out of the encoded text runs.
                lastIndex = matchEnd;

                // Pass unsupported tags through unchanged
                if (!SupportedTags.Contains(tagName))
                {
                    // Unsupported tags are not pushed, so they never get auto-closed or matched.
                    fixedOutput.Append(fullTag);
                    continue;
                }

                if (!isClosing)
                {
                    // Opening tag - push to stack
                    tagStack.Push((tagName, fixedOutput.Length));
                    fixedOutput.Append(fullTag);
                }
                else
                {
                    // Closing tag - check if it matches the most recent opening tag
                    if (tagStack.Count > 0 && tagStack.Peek().tagName == tagName)
                    {
                        // Correct nesting - pop and add closing tag
                        tagStack.Pop();
                        fixedOutput.Append(fullTag);
                    }
                    else
                    {
                        // This is the ArcGIS fix: search for matching opening tag
                        // and close everything in between

                        // Search backwards in stack for matching opening tag
                        var tempStack = new Stack<(string tagName, int position)>();
                        // If no matching opener exists, the closing tag is dropped, and every
                        // popped tag is restored to the stack so it is still auto-closed later.
                        bool foundMatch = false;

                        while (tagStack.Count > 0)
                        {
                            var currentTag = tagStack.Pop();

                            if (currentTag.tagName == tagName)
                            {
                                // Found matching opening tag!
                                foundMatch = true;

                                // Close all tags that came after (in reverse order)
                                while (tempStack.Count > 0)
                                {
                                    var tagToClose = tempStack.Pop();
                                    // Example: "<BOL><ITA>x</BOL>" becomes
                                    // "<BOL><ITA>x</ITA></BOL>"; the ITA opener is not reopened
                                    // afterwards.
                                    fixedOutput.Append($"</{tagToClose.tagName}>");
                                }

                                // Now close the matched tag
                                fixedOutput.Append(fullTag);
                                break;
                            }
                            else
                            {
                                // Not the match, push back to temp stack
                                tempStack.Push(currentTag);
                            }
                        }

                        if (!foundMatch)
                        {
                            while (tempStack.Count > 0)
                                tagStack.Push(tempStack.Pop());
                        }
                    }
                }
            }

            // Encode any remaining text
            string remainingText = input.Substring(lastIndex);
            string encodedRemaining = ArcGIS.Desktop.Internal.Layouts.Utilities.DynamicTextUtil.EncodeXml(remainingText);
            fixedOutput.Append(encodedRemaining);

            // Close any remaining open tags in proper nesting order
            while (tagStack.Count > 0)
            {
                // Popping closes innermost first, so "<BOL><ITA>x" ends "</ITA></BOL>".
                var remaining = tagStack.Pop();
                fixedOutput.Append($"</{remaining.tagName}>");
            }

            return fixedOutput.ToString();
        }
        catch (Exception)
        {
            // If any error occurs, return the input unchanged
            return input;
        }
    }
}
