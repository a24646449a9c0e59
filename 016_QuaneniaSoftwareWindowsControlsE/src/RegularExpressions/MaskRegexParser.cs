/*
 * Recursive-descent parser that turns a mask pattern string into a RegexNode tree, then simplifies
 * it with Reduce. ParsePatternCore stores the pattern, position and case mode in fields.
 * ProcessNode reads characters through GetCharacter, Peek, Pop and Skip and hands quoted strings,
 * character classes and Unicode categories to helper methods. Every new node goes through AddNode,
 * which applies a following quantifier through ProcessPostUnaryOperator and appends the node to
 * the open alternation branch when there is one. Parentheses recurse into ProcessNode, which
 * returns at the closing ')' or at the end of the text. All helpers share patternPosition, and any
 * malformed input throws InvalidRegexPatternException.
 */
using System;
using QuaneniaSoftware.Products.Editors;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	internal class MaskRegexParser
	{
		/// <summary>
		/// Set by ParsePatternCore and read by every helper; patternPosition is the index of the
		/// next unread character.
		/// </summary>
		private CaseSensitivity caseSensitivity;
		private string pattern;
		private int patternPosition;

		/// <remarks>
		/// Adds a new regular expression node.
		/// </remarks>
		private void AddNode(RegexNode concatenationNode, RegexNode childNode)
		{
			// If the last child is a non-empty alternation, the new node joins its last branch: it
			// is appended if that branch is a concatenation, otherwise the branch is wrapped with
			// it in a new concatenation. For a|bc, reading c turns the branch b into
			// Concatenate(b, c).
			int childCount = concatenationNode.Children.Count;

			if ((childCount > 0) && (concatenationNode.Children[childCount-1].NodeType == (int)RegexNodeType.Alternate) && (concatenationNode.Children[childCount-1].Children.Count > 0))
			{
				RegexNode alternationNode = concatenationNode.Children[childCount-1];
				int alternationChildCount = alternationNode.Children.Count;
				if (alternationNode.Children[alternationChildCount-1].NodeType == (int)RegexNodeType.Concatenate)
				{
					alternationNode.Children[alternationChildCount-1].Children.Add(this.ProcessPostUnaryOperator(childNode));
					return;
				}
				else
				{
					RegexNode newConcatenationNode = new RegexNode((int)RegexNodeType.Concatenate);
					newConcatenationNode.Children.Add(alternationNode.Children[alternationChildCount-1]);
					newConcatenationNode.Children.Add(this.ProcessPostUnaryOperator(childNode));
					alternationNode.Children[alternationChildCount-1] = newConcatenationNode;
					return;
				}
			}

			// The quantifier, if any, is read before the node is stored, so it binds to this node
			// only.
			concatenationNode.Children.Add(this.ProcessPostUnaryOperator(childNode));
        }

		/// <summary>
		/// Returns the numeric value of the specified hexidecimal character with the assumption that it is a valid hexidecimal character.
		/// </summary>
		private static byte GetByteValueOfHexCharacter(char ch)
		{
			// Letters A-F in either case map to 10-15 by subtracting 'A' (65) after upper-casing,
			// so 'c' gives 10 + (67 - 65) = 12.
			if (char.IsNumber(ch))
				return byte.Parse(ch.ToString(), System.Globalization.CultureInfo.InvariantCulture);
			else if ("ABCDEF".IndexOf(ch.ToString(), StringComparison.OrdinalIgnoreCase) != -1)
				return (byte)(10 + (ch.ToString().ToUpperInvariant()[0] - 65));
			else
				throw new InvalidRegexPatternException(SR.GetString(SRName.ExInvalidEncodedCharacter));
		}

		/// <remarks>
		/// The escaped character is translated.
		/// </remarks>
		private void GetCharacter(out char ch, out bool isEscapedChar)
		{
			int internalValue = 0;

			// A backslash with more text after it starts an escape, and each case consumes the
			// escape letter; a lone trailing backslash is returned as an ordinary character.
			ch = this.Pop();
			if ((ch == '\\') && !this.IsEnd)
			{
				isEscapedChar = true;
				ch = this.Peek();
				switch (ch)
				{
					case 'a':
						// Each of these letters maps to the control character with the code shown,
						// for example \n to 10.
						ch = Convert.ToChar(7);
						this.Pop();
						break;

					case 'e':
						ch = Convert.ToChar(27);
						this.Pop();
						break;

					case 'f':
						ch = Convert.ToChar(12);
						this.Pop();
						break;

					case 'n':
						ch = Convert.ToChar(10);
						this.Pop();
						break;

					case 'r':
						ch = Convert.ToChar(13);
						this.Pop();
						break;

					case 't':
						ch = Convert.ToChar(9);
						this.Pop();
						break;

					case 'u':
						this.Pop();
						for (int i = 0; i < 4; i++)
						{
							ch = this.Pop();
							byte value = GetByteValueOfHexCharacter(ch);
							internalValue |= value << ((3 - i) * 4);
						}

						ch = Convert.ToChar(internalValue);
						break;

					case 'v':
						ch = Convert.ToChar(11);
						this.Pop();
						break;

					case 'x':
						// Two hex digits follow, so \x4A gives 4 * 16 + 10 = 74.
						this.Pop();
						for (int i = 0; i < 2; i++)
						{
							ch = this.Pop();
							byte value = GetByteValueOfHexCharacter(ch);
							internalValue |= value << ((1 - i) * 4);
						}

						ch = Convert.ToChar(internalValue);
						break;

					default:
						//Handle octal character
						string tempPattern = this.Peek(3);
						if (tempPattern.Length == 3)
						{
							int octalValue = OctalToDecimal(tempPattern);
							if (octalValue != -1)
							{
								ch = Convert.ToChar(octalValue);
								this.Skip(3);
								break;
							}
						}
						ch = this.Pop();
						break;
				}
			}
			else
				isEscapedChar = false;
		}

		/// <summary>
		/// Determines whether the parser is at the end of the expression text.
		/// </summary>
		/// <returns><see langword="true"/> if the parser is at the end of the expression text; otherwise, <see langword="false"/>.</returns>
		private bool IsEnd
		{
			get { return (this.patternPosition >= this.pattern.Length); }
		}

		private static int OctalToDecimal(string text)
		{
			// Each digit fills three bits, most significant first, so OR adds without carries; any
			// non-octal digit returns -1.
			int value = 0;
			for (int i = 0; i < text.Length; i++)
			{
				if ("01234567".IndexOf(text[i]) == -1)
					return -1;
				value |= (GetByteValueOfHexCharacter(text[i]) << ((text.Length - 1 - i) * 3));
			}
			return value;
		}

		internal RegexNode ParsePattern(string requestPattern, CaseSensitivity requestCaseSensitivity)
		{
			return this.ParsePatternCore(requestPattern, requestCaseSensitivity).Reduce();
		}

		private RegexNode ParsePatternCore(string requestPattern, CaseSensitivity requestCaseSensitivity)
		{
			this.pattern = requestPattern;
			this.patternPosition = 0;
			this.caseSensitivity = requestCaseSensitivity;

            // Parses from index 0 and returns at the end of the text or at the first ')' that
            // closes this level.
            return this.ProcessNode(0, false);
		}

		/// <remarks>
		/// Gets the current character in the expression text without moving the text pointer forward so that
		/// the next call to Peek or Pop will return the same character.
		/// </remarks>
		private char Peek()
		{
			// Throws IndexOutOfRangeException past the end, so callers check IsEnd first.
			return this.pattern[this.patternPosition];
		}

		/// <returns>The x characters after the current character.</returns>
		/// <remarks>
		/// If there are less than x characters remaining in the expression text, the remaining characters are returned.
		/// This method does not move the text pointer.
		/// </remarks>
		private string Peek(int length)
		{
			// With two characters left, Peek(3) returns those two, which is how the octal check
			// detects too few digits.
			string text = string.Empty;
			for (int i = 0; i < length; i++)
			{
				if ((this.patternPosition + i) >= this.pattern.Length)
					break;
				text += this.pattern[this.patternPosition + i].ToString();
			}
			return text;
		}

		/// <remarks>
		/// Gets the current character in the expression text and moves the text pointer forward so that
		/// the next call to Peek or Pop will return the character that immediately follows.
		/// </remarks>
		private char Pop()
		{
			return this.pattern[this.patternPosition++];
		}

		/// <remarks>
		/// The text pointer should be positioned after the open brace and question mark.
		/// </remarks>
		private RegexNode ProcessAdvancedGroupingConstruct()
		{
			char ch;
			bool isEscapedChar;
			string comment = string.Empty;

			if (this.IsEnd)
				throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnexpectedGroupingConstructEnd));
			// The character after '?' picks the construct.
			ch = this.Pop();
			switch (ch)
			{
				case '#':
					this.Pop();
					while (true)
					{
						if (this.IsEnd)
							throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnexpectedGroupingConstructEnd));
						this.GetCharacter(out ch, out isEscapedChar);
						// Any ')' ends the comment, escaped or not; reaching the end first throws.
						if (ch == ')')
							break;
						comment += ch.ToString();
					}

					return new RegexNode((int)RegexNodeType.CommentGroup, comment);

				case '!':
				case '=':
					// The body is parsed by a nested ProcessNode, which consumes through the
					// closing ')'.
					return new RegexNode(ch == '=' ? (int)RegexNodeType.PositiveLookahead : (int)RegexNodeType.NegativeLookahead, this.ProcessNode(this.patternPosition, false));

				case '<':
					if (this.IsEnd)
						throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnexpectedLookBehindConstructEnd));
					// The character after '<' decides: '=' gives a positive lookbehind, anything
					// else a negative one.
					this.GetCharacter(out ch, out isEscapedChar);
					return new RegexNode(ch == '=' ? (int)RegexNodeType.PositiveLookbehind : (int)RegexNodeType.NegativeLookbehind, this.ProcessNode(this.patternPosition, false));

				default:
					throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnknownGroupingConstruct));

			}
		}

		/// <remarks>
		/// The text pointer should be positioned before the open bracket.
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private RegexNode ProcessCharClass()
		{
			char ch;
			bool isEscapedChar;
			bool isNegated = false;
			// Two classes are built side by side: normalCharClass also gets case variants when
			// matching is not case sensitive, while negatedCharClass holds the characters as
			// written. Both are passed with isNegated to the node.
			CharClass normalCharClass = new CharClass();
			CharClass negatedCharClass = new CharClass();

			// Entered with '[' already consumed by ProcessNode; a leading '^' sets isNegated.
			if (this.IsEnd)
                throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnexpectedCharClassEnd));
			
            if (this.Peek() == '^')
			{
				this.Pop();
				isNegated = true;
			}

			while (true)
			{
				if (this.IsEnd)
					throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnexpectedCharClassEnd));
				this.GetCharacter(out ch, out isEscapedChar);

				// Only an unescaped ']' closes the class, so \] adds a literal bracket.
				if ((!isEscapedChar) && (ch == ']'))
					break;

				// Escaped shortcut letters add predefined ranges or a Unicode category to both
				// classes; 'P' passes true to AddCategory and 'p' passes false.
				if (isEscapedChar && "dpswDPSW".IndexOf(ch) != -1)
				{
					//Process a sub-expression for a character class
					switch (ch)
					{
						case 'd':
							normalCharClass.AddRange(CharClass.Digit);
							negatedCharClass.AddRange(CharClass.Digit);
							break;

						case 'p':
							try
							{
								// An ArgumentException from AddCategory is turned into the
								// parser's own exception type.
								string category = this.ProcessUnicodeGeneralCategory();
								normalCharClass.AddCategory(category, false);
								negatedCharClass.AddCategory(category, false);
							}
                            catch (ArgumentException)
							{
                                throw new InvalidRegexPatternException(SR.GetString(SRName.ExInvalidUnicodeCategoryName));
							}
							break;

						case 's':
							normalCharClass.AddRange(CharClass.LineTerminatorWhitespace);
							negatedCharClass.AddRange(CharClass.LineTerminatorWhitespace);
							break;

						case 'w':
							normalCharClass.AddRange(CharClass.Word);
							negatedCharClass.AddRange(CharClass.Word);
							break;

						case 'D':
							normalCharClass.AddRange(CharClass.NonDigit);
							negatedCharClass.AddRange(CharClass.NonDigit);
							break;

						case 'P':
							try
							{
								string category = this.ProcessUnicodeGeneralCategory();
								normalCharClass.AddCategory(category, true);
								negatedCharClass.AddCategory(category, true);
							}
                            catch (ArgumentException)
							{
                                throw new InvalidRegexPatternException(SR.GetString(SRName.ExInvalidUnicodeCategoryName));
							}
							break;

						case 'S':
							normalCharClass.AddRange(CharClass.NonLineTerminatorWhitespace);
							negatedCharClass.AddRange(CharClass.NonLineTerminatorWhitespace);
							break;

						case 'W':
							normalCharClass.AddRange(CharClass.NonWord);
							negatedCharClass.AddRange(CharClass.NonWord);
							break;
					}
				}
				else
				{
					// A '-' after a character makes a range with the next character, as in a-f.
					if ((!this.IsEnd) && (this.Peek() == '-'))
					{
						this.Pop();
						this.GetCharacter(out char ch2, out isEscapedChar);
						normalCharClass.Add(ch, ch2);
						negatedCharClass.Add(ch, ch2);

						//If case-insensitive, then invert the case of the characters in this range so they are added the the set as well
						if (this.caseSensitivity != CaseSensitivity.Sensitive)
						{
							char tempChar;

							// In non-sensitive modes each letter in the range also adds its other
							// case, but only to normalCharClass. The i < char.MaxValue test stops
							// the char counter from wrapping to 0 when ch2 is char.MaxValue.
							for (char i = ch; ((i <= ch2) && (i < char.MaxValue)); i++)
							{
								//Inverted case...
								if (char.IsLower(i))
								{
									tempChar = char.ToUpperInvariant(i);
									if (!normalCharClass.Contains(tempChar))
									{
										normalCharClass.Add(tempChar);
									}
								}
								else if (char.IsUpper(i))
								{
									tempChar = char.ToLowerInvariant(i);
									if (!normalCharClass.Contains(tempChar))
									{
										normalCharClass.Add(tempChar);
									}
								}
							}
						}
					}
					else
					{
						//If case-insensitive, add the other version of the character so that it matches when ignoring case
						if ((this.caseSensitivity != CaseSensitivity.Sensitive) && Char.IsLetter(ch))
						{
							// A letter in a non-sensitive mode adds both cases, so 'k' adds 'K'
							// and 'k', while negatedCharClass still gets only 'k'.
							normalCharClass.Add(Char.ToUpperInvariant(ch));
							normalCharClass.Add(Char.ToLowerInvariant(ch));
						}
						else
							normalCharClass.Add(ch);

						negatedCharClass.Add(ch);
					}
				}
			}
			return new RegexNode(normalCharClass, negatedCharClass, isNegated, this.caseSensitivity);
		}

		/// <remarks>
		/// The text pointer should be positioned just after the open parenthesis.
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private RegexNode ProcessNode(int startIndex, bool processOne)
		{
			// The items of this level collect in one Concatenate node; startIndex positions the
			// pointer, so recursive calls carry on from the caller's position.
			RegexNode concatenationNode = new RegexNode((int)RegexNodeType.Concatenate);
			this.patternPosition = startIndex;

			// With processOne the loop reads a single item, used for the right side of '|'; later
			// items still join that branch through AddNode.
			bool exitLoop = processOne;
			char ch;
			bool isEscapedChar;

			do
			{
				if (this.IsEnd)
					break;

				startIndex = this.patternPosition;
				this.GetCharacter(out ch, out isEscapedChar);

				//Check for shortcut
				if (isEscapedChar)
				{
					// Escaped shortcut letters become class nodes; any other escaped character
					// becomes a literal SingleChar.
					switch (ch)
					{
						case 'd':
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.Digit));
							break;

						case 'p':
							// \p and \P build a set node from the named Unicode category, with
							// AddCategory's ArgumentException turned into
							// InvalidRegexPatternException.
							CharClass normalUnicodeCategory = new CharClass();
							CharClass invertedUnicodeCategory = new CharClass();
							try
							{
								string category = this.ProcessUnicodeGeneralCategory();
								normalUnicodeCategory.AddCategory(category, false);
								invertedUnicodeCategory.AddCategory(category, false);
							}
                            catch (ArgumentException)
							{
                                throw new InvalidRegexPatternException(SR.GetString(SRName.ExInvalidUnicodeCategoryName));
							}
							this.AddNode(concatenationNode, new RegexNode(normalUnicodeCategory, invertedUnicodeCategory, false, this.caseSensitivity));
							break;

						case 's':
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.Whitespace));
							break;

						case 'w':
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.Word));
							break;

						case 'D':
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.NonDigit));
							break;

						case 'P':
							CharClass normalUnicodeNonCategory = new CharClass();
							CharClass invertedUnicodeNonCategory = new CharClass();
							try
							{
								string category = this.ProcessUnicodeGeneralCategory();
								normalUnicodeNonCategory.AddCategory(category, true);
								invertedUnicodeNonCategory.AddCategory(category, true);
							}
                            catch (ArgumentException)
							{
                                throw new InvalidRegexPatternException(SR.GetString(SRName.ExInvalidUnicodeCategoryName));
							}
							this.AddNode(concatenationNode, new RegexNode(normalUnicodeNonCategory, invertedUnicodeNonCategory, false, this.caseSensitivity));
							break;

						case 'S':
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.NonWhitespace));
							break;

						case 'W':
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.NonWord));
							break;

						default:
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.SingleChar, ch, this.caseSensitivity));
							break;
					}
				}
				else
				{
					switch (ch)
					{
						case '.':
							// The dot stores '\n' as its data and is always case sensitive.
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.AnyCharNotNewLine, '\n', CaseSensitivity.Sensitive));
							break;

						case '"':
							// Text between double quotes becomes one SingleString node; backslash
							// escapes still apply inside.
							this.AddNode(concatenationNode, this.ProcessQuotedString());
							break;

						case '[':
							this.AddNode(concatenationNode, this.ProcessCharClass());
							break;

						case '{':
							// A '{' reaches here only when no node has just been added, such as at
							// the start of the pattern, because AddNode consumes a '{' that
							// follows a node; it is taken literally.
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.SingleChar, '{', this.caseSensitivity));
							break;

						case '(':
							// Every parenthesis opens a capture. The nested ProcessNode consumes
							// through the matching ')', and AddNode then reads any quantifier
							// after it.
							RegexNode captureNode = new RegexNode((int)RegexNodeType.Capture);
                            captureNode.Children.Add(this.ProcessNode(this.patternPosition, false));
							this.AddNode(concatenationNode, captureNode);
							break;

						case ')':
							// Ends this level; the caller continues after the ')'.
							exitLoop = true;
							break;

						case '\t':
						case '\n':
						case '\r':
						case ' ':
							// Whitespace is literal, not skipped.
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.SingleChar, ch, this.caseSensitivity));
							break;
                        
                        case '|':
							// '|' needs an item on its left at this level, otherwise it throws.
							if (concatenationNode.Children.Count == 0)
                                throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserNoLeftExpressionForBarOperand));
							RegexNode lastNode = concatenationNode.Children[concatenationNode.Children.Count - 1];
							// If the last child is already an alternation, the next item becomes a
							// new branch of it.
							if (lastNode.NodeType == (int)RegexNodeType.Alternate)
							{
								lastNode.Children.Add(this.ProcessNode(this.patternPosition, true));
							}
							else
							{
								// Otherwise every child after the most recent earlier alternation
								// (all of them if there is none) moves into a Concatenate that
								// becomes the left branch. Children [x, y] followed by |z give
								// Alternate(Concatenate(x, y), z).
								int index = concatenationNode.Children.Count - 1;
								for (; index >= 0; index--)
								{
									if (concatenationNode.Children[index].NodeType == (int)RegexNodeType.Alternate)
										break;
								}

								lastNode = new RegexNode((int)RegexNodeType.Concatenate);
								for (int i = index + 1; i < concatenationNode.Children.Count; i++)
								{
									lastNode.Children.Add(concatenationNode.Children[i]);
								}
								concatenationNode.Children.RemoveRange(index + 1, concatenationNode.Children.Count - (index + 1));

								RegexNode alternateNode = new RegexNode((int)RegexNodeType.Alternate);
								alternateNode.Children.Add(lastNode);
								alternateNode.Children.Add(this.ProcessNode(this.patternPosition, true));
								concatenationNode.Children.Add(alternateNode);
							}
							break;

						default:
							this.AddNode(concatenationNode, new RegexNode((int)RegexNodeType.SingleChar, ch, this.caseSensitivity));
							break;
					}
				}

			} while (!exitLoop);

			// An empty level, such as an empty pattern or (), throws.
			if (concatenationNode.Children.Count == 0)
				throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserNoRegularExpression));

			// A single child is returned directly rather than as a one-item concatenation.
			if ((concatenationNode.NodeType == (int)RegexNodeType.Concatenate) && (concatenationNode.Children.Count == 1))
				return concatenationNode.Children[0];
			return concatenationNode;
		}

		/// <remarks>
		/// The text pointer should be positioned after the post-operator.
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private RegexNode ProcessPostUnaryOperator(RegexNode regexNode)
		{
			// Called with the pointer just after the node; only a following *, +, ? or { is
			// consumed, and anything else leaves the node unchanged.
			if (this.IsEnd)
				return regexNode;

			char ch = this.Peek();
			switch (ch)
			{
				case '*':
				case '+':
				case '?':
				case '{':
					this.Pop();
					break;

				default:
					return regexNode;
			}

			switch (ch)
			{
				case '+':
					// Quantify takes the minimum and then the maximum, with int.MaxValue meaning
					// unbounded.
					regexNode = regexNode.Quantify(1, int.MaxValue);
					break;

				case '*':
					regexNode = regexNode.Quantify(0, int.MaxValue);
					break;

				case '?':
					regexNode = regexNode.Quantify(0, 1);
					break;

				case '{':
					// Digits before ',' form the minimum and digits after it the maximum, so {3}
					// gives (3, 3), {3,} gives (3, int.MaxValue) and {3,5} gives (3, 5). Any other
					// character, including a space, throws, and hitting the end before '}' makes
					// Pop throw.
					string range = string.Empty;
					string limit = string.Empty;
					bool hasLimit = false;
					bool exitLoop = false;
					do
					{
						ch = this.Pop();
						switch (ch)
						{
							case ',':
								hasLimit = true;
								break;

							case '0':
							case '1':
							case '2':
							case '3':
							case '4':
							case '5':
							case '6':
							case '7':
							case '8':
							case '9':
								if (hasLimit)
									limit += ch.ToString();
								else
									range += ch.ToString();
								break;

							case '}':
								// A missing minimum, as in {,5}, throws.
								if (range.Length == 0)
                                    throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserNoRangeMinimum));

								if (limit.Length == 0)
								{
									if (hasLimit)				
										regexNode = regexNode.Quantify(int.Parse(range, System.Globalization.CultureInfo.InvariantCulture), int.MaxValue);
									else
										regexNode = regexNode.Quantify(int.Parse(range, System.Globalization.CultureInfo.InvariantCulture), int.Parse(range, System.Globalization.CultureInfo.InvariantCulture));
								}
								else
									regexNode = regexNode.Quantify(int.Parse(range, System.Globalization.CultureInfo.InvariantCulture), int.Parse(limit, System.Globalization.CultureInfo.InvariantCulture));
								exitLoop = true;
								break;

							default:
                                throw new InvalidRegexPatternException(string.Format(System.Globalization.CultureInfo.CurrentCulture, SR.GetString(SRName.ExRegexParserInvalidRangeCharacter), ch));
						}
					} while (!exitLoop);
					break;
			}

			return regexNode;
		}

		/// <remarks>
		/// The text pointer should be positioned after the open quote.
		/// </remarks>
		private RegexNode ProcessQuotedString()
		{
			char ch;
			bool isEscapedChar;
			string quotedString = string.Empty;

			while (true)
			{
				// An unterminated string throws; \" puts a quote inside the string because only an
				// unescaped quote closes it.
				if (this.IsEnd)
					throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserUnexpectedQuotedStringEnd));
				this.GetCharacter(out ch, out isEscapedChar);
				if ((!isEscapedChar) && (ch == '"'))
					break;
				quotedString += ch.ToString();
			}

			// The string node keeps the parser's case mode.
			return new RegexNode((int)RegexNodeType.SingleString, quotedString, this.caseSensitivity);
		}

		/// <remarks>
		/// The text pointer should be positioned after the dollar sign.
		/// </remarks>
		private RegexNode ProcessSubstitution()
		{
			char ch;
			string name = string.Empty;

			while (!this.IsEnd)
			{
				ch = this.Peek();
				// Collects a run of digits 1-9 as a group name; a '0' or other character after
				// digits ends it.
				if ((ch != '0') && char.IsDigit(ch))
				{
					this.Pop();
					name += ch.ToString();
					continue;
				}
				else
				{
					if (name.Length > 0)
						break;

					switch (ch)
					{
						// $$ is a literal dollar, while $& and $0 both name the group "&";
						// anything else with no digits throws.
						case '$':
							this.Pop();
							return new RegexNode((int)RegexNodeType.SingleChar, '$', CaseSensitivity.Sensitive);
						case '&':
						case '0':
							this.Pop();
							return new RegexNode((int)RegexNodeType.BackreferenceGroup, "&");
					}
					break;
				}
			}

			if (name.Length == 0)
				throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserInvalidSubstitutionGroupNumber));

			return new RegexNode((int)RegexNodeType.BackreferenceGroup, name);
		}

		/// <returns>A string containing the general category name.</returns>
		/// <remarks>
		/// The text pointer should be positioned after the character escape sequence.
		/// </remarks>
		private string ProcessUnicodeGeneralCategory()
		{
			char ch;
			string unicodeGeneralCategory = string.Empty;

			if (this.IsEnd)
				throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserOpenCurlyBraceExpected));

			ch = this.Pop();
			// A '{' must follow p or P directly; letters are then collected up to '}', so \p{Lu}
			// gives "Lu", and any non-letter throws.
			if (ch != '{')
				throw new InvalidRegexPatternException(SR.GetString(SRName.ExRegexParserOpenCurlyBraceExpected));

			while (!this.IsEnd)
			{
				ch = this.Pop();
				if (ch == '}')
					break;

                if (!char.IsLetter(ch))
                    throw new InvalidRegexPatternException(SR.GetString(SRName.ExInvalidUnicodeCategoryName));
				
                unicodeGeneralCategory += ch.ToString();
			}

			// If the text ends before '}', the letters read so far are returned.
			return unicodeGeneralCategory;
		}

		/// <remarks>
		/// Skips the specifid number of characters.
		/// </remarks>
		private void Skip(int length)
		{
			// Clamped so the pointer never goes past the pattern length.
			this.patternPosition = Math.Min(this.pattern.Length, this.patternPosition + length);
		}
	}
}
