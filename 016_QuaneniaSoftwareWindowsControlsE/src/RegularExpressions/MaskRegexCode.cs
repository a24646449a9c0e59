using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions {
	/// <summary>
	/// Implements a machine for running a masked regular expression against input text.
	/// </summary>
	internal class MaskRegexCode {
		/// <summary>
		/// Opcode modifier bits: a handler runs with the base opcode OR-ed with BackTrack when a
		/// positive code position is popped from the track stack, or with BackTrackNegative when a
		/// negative one is popped, so the same instruction has a forward case and one or two undo
		/// cases.
		/// </summary>
		private const int BackTrack = 0x40;
		private const int BackTrackNegative = 0x80;
		/// <summary>
		/// Case-insensitive matching instruction.
		/// </summary>
		internal const int Insensitive = 0x100;
		/// <summary>
		/// Auto-correct instruction flag.
		/// </summary>
		internal const int AutoCorrect = 0x200;
		internal const char NullChar = '\0';
		private int opCode, codePosition;
		private int[] codes, intStack, trackStack;
		private int intStackSize;
		private int trackStackSize;
		private int alternationCount;
		private CharClass wordCharClass = CharClass.Word;
		private bool originalRightToLeft;
		private bool rightToLeft;
		private string[] stringTable;
		private ITextBufferReader reader;
		private char promptChar;
		private int pendingStringCharIndex;
		private List<int> choiceOffsets = new List<int>();
		private StringBuilder coercedInputTextBuilder = new StringBuilder();
		private Dictionary<int, char> inputCharsMap = new Dictionary<int, char>();
		private List<int> literalOffsets = new List<int>();
		private List<StateData> longestStateDataSet = new List<StateData>();

		/// <summary>
		/// Initializes a new instance of the MaskRegexCode class.
		/// </summary>
		/// <param name="codes">The codes.</param>
		/// <param name="stringTable">The string table.</param>
		/// <param name="rightToLeft">A value indicating the reading direction.</param>
		/// <param name="promptChar">The prompt indicator character.</param>
		internal MaskRegexCode(int[] codes, string[] stringTable, bool rightToLeft, char promptChar) {
			this.codes = codes;
			this.stringTable = stringTable;
			this.originalRightToLeft = rightToLeft;
			this.promptChar = promptChar;
			
			// Starting stack sizes; ResizeIntStack and ResizeTrackStack double them as needed and
			// ResetVariables brings them back to these sizes.
			this.intStack = new int[20];
			this.trackStack = new int[40];
		}
		
		/// <summary>
		/// Creates the prompts for the remaining characters.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		private string CreatePrompts(int targetAlternationCount, ref int alternationPromptLength) {
			int newPosition, newOffset, argument;
			string result = null;
			StringBuilder text = new StringBuilder();
			List<int> alternationRollbackSizes = new List<int>();
			int backtrackCount = 0;

			while (true) {
				switch (opCode) {
					// Search for a somewhat satisfying match...
					case (Operand.Match):
						// Only the shortest non-empty prompt is kept; for example prompts of
						// lengths 4 and 2 leave the length-2 one.
						if (text.Length > 0) {
							if ((result == null) || (text.Length < result.Length))
								result = text.ToString();
						}
						// Each ContinueLongestMatch visited adds one more retry, so every pending
						// branch is explored before the shortest prompt found so far is returned;
						// an empty string is returned when no branch produced any prompt text.
						if (backtrackCount-- <= 0)
							return result ?? String.Empty;
						break;
					// Core operations
					case (Operand.ContinueLongestMatch): {
							backtrackCount++;
							PushTrack(reader.Offset);
							Seek(2);
							// Not an atomic group, thus we should continue to search for longer matches
							continue;
						}
					case (Operand.ContinueLongestMatch + MaskRegexCode.BackTrack): {
							reader.Offset = PopTrack();
							GoTo(GetOpCodeArgument(1));
							continue;
						}
					case (Operand.AlternationBranch): {
							// Remembers the prompt length at the branch start so the undo handler
							// can drop everything this branch appended.
							alternationRollbackSizes.Add(text.Length);
							alternationCount++;
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.AlternationBranch + MaskRegexCode.BackTrack): {
							alternationCount = Math.Max(0, alternationCount - 1);
							// Cuts the prompt back to the length saved when the branch was
							// entered, then discards that saved length so nested branches unwind
							// in last-in, first-out order.
							newOffset = alternationRollbackSizes[alternationRollbackSizes.Count - 1];
							if (newOffset < text.Length)
								text.Remove(newOffset, text.Length - newOffset);
							alternationRollbackSizes.RemoveAt(alternationRollbackSizes.Count - 1);
							break;
						}
					case (Operand.AlternationBranchEnd): {
							alternationCount = Math.Max(0, alternationCount - 1);
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.AlternationBranchEnd + MaskRegexCode.BackTrack): {
							alternationCount++;
							break;
						}
					// Regular expression escape seqquences
					case (Operand.CharClass):
					case (Operand.CharClass + MaskRegexCode.Insensitive):
					case (Operand.CharClass + MaskRegexCode.AutoCorrect): {
							text.Append(promptChar);
							PushTrack();
							Seek(3);
							continue;
						}
					case (Operand.CharClass + MaskRegexCode.BackTrack):
					case (Operand.CharClass + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.CharClass + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							text.Remove(text.Length - 1, 1);
							break;
						}
					case (Operand.String):
					case (Operand.String + MaskRegexCode.Insensitive):
					case (Operand.String + MaskRegexCode.AutoCorrect): {
							string matchString = stringTable[GetOpCodeArgument(1)];
							int appendedLength = Math.Max(0, matchString.Length - pendingStringCharIndex);

							// pendingStringCharIndex is set by Restore from the saved
							// StringCharIndex, so only the unmatched tail of the literal becomes
							// prompt text; it is cleared below so later strings are emitted whole.
							if (pendingStringCharIndex < matchString.Length) {
								// Provides correct processing of the first alternation branch that repeats the match more than once
								if ((alternationPromptLength == text.Length) && (alternationCount == targetAlternationCount))
									alternationPromptLength = alternationPromptLength + (matchString.Length - pendingStringCharIndex);
								// Branches deeper than the target alternation get prompt
								// characters in place of the literal, so only the chosen branch
								// shows its fixed characters.
								text.Append(
									(alternationCount > targetAlternationCount)
									? new string(promptChar, matchString.Length - pendingStringCharIndex)
									: matchString.Substring(pendingStringCharIndex)
								);
							}

							pendingStringCharIndex = 0;
							PushTrack(appendedLength);
							Seek(2);
							continue;
						}
					case (Operand.String + MaskRegexCode.BackTrack):
					case (Operand.String + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.String + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							string matchString = stringTable[GetOpCodeArgument(1)];
							// Removes only the part of the literal that was appended above.
							int appendedLength = PopTrack();
							text.Remove(text.Length - appendedLength, appendedLength);
							break;
						}
					case (Operand.Chars):
					case (Operand.Chars + MaskRegexCode.Insensitive):
					case (Operand.Chars + MaskRegexCode.AutoCorrect): {
							// Provides correct processing of the first alternation branch that repeats the match more than once
							if ((alternationPromptLength == text.Length) && (alternationCount == targetAlternationCount))
								alternationPromptLength++;

							// Only write the prompt character in subsequent alternations
							text.Append((alternationCount > targetAlternationCount) ? promptChar : (char)GetOpCodeArgument(1));
							PushTrack();
							Seek(2);
							continue;
						}
					case (Operand.Chars + MaskRegexCode.BackTrack):
					case (Operand.Chars + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.Chars + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							text.Remove(text.Length - 1, 1);
							break;
						}
					case (Operand.CharNegative):
					case (Operand.CharNegative + MaskRegexCode.Insensitive):
					case (Operand.CharNegative + MaskRegexCode.AutoCorrect): {
							text.Append(promptChar);
							PushTrack();
							Seek(2);
							continue;
						}
					case (Operand.CharNegative + MaskRegexCode.BackTrack):
					case (Operand.CharNegative + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.CharNegative + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							text.Remove(text.Length - 1, 1);
							break;
						}
					// Generic tests
					case (Operand.GenericStart): {
							PushInt(reader.Offset);
							PushTrack();
							Seek(1);
							continue;
						}
					// Repeat operations
					case (Operand.AllowEmptyRepeatStart): {
							PushInt(-1);
							PushTrack();
							Seek(1);
							GoTo(GetOpCodeArgument(1));
							continue;
						}
					case (Operand.AllowEmptyRepeatStart + MaskRegexCode.BackTrack):
					case (Operand.GenericStart + MaskRegexCode.BackTrack): {
							PopInt();
							break;
						}
					case (Operand.ForcedRepeatAllowEmptyRepeatEndSetup): {
							newPosition = PopInt();
							PushTrackNegative(newPosition);
							Seek(2);
							continue;
						}
					case (Operand.ForcedRepeatAllowEmptyRepeatEndSetup + MaskRegexCode.BackTrack): {
							// Prompt text appended after this point is removed by the undo of
							// each instruction that appended it.
							newPosition = PopTrack();
							newOffset = PopTrack();
							PopInt();
							reader.Offset = newPosition;
							PushTrackNegative(newOffset);
							Seek(2);
							continue;
						}
					case (Operand.ForcedRepeatAllowEmptyRepeatEndSetup + MaskRegexCode.BackTrackNegative): {
							PushInt(PopTrack());
							break;
						}
					case (Operand.ForcedRepeatEndSetup): {
							reader.Offset = PopInt();
							PushTrack(reader.Offset);
							Seek(1);
							continue;
						}
					case (Operand.ForcedRepeatEndSetup + MaskRegexCode.BackTrack): {
							PushInt(PopTrack());
							break;
						}
					case (Operand.LazyRepeatEndSetup): {
							newPosition = PopInt();
							PushTrack(newPosition);
							Seek(2);
							continue;
						}
					case (Operand.LazyRepeatEndSetup + MaskRegexCode.BackTrack): {
							PushInt(PopTrack());
							break;
						}
					case (Operand.MinMaxRepeatStart): {
							PushInt(reader.Offset, GetOpCodeArgument(1));
							PushTrack();
							Seek(2);
							continue;
						}
					case (Operand.AllowEmptyMinMaxRepeatStart): {
							Seek(2);
							GoTo(GetOpCodeArgument(1) + 3);
							continue;
						}
					case (Operand.AllowEmptyMinMaxRepeatStart + MaskRegexCode.BackTrack):
					case (Operand.MinMaxRepeatStart + MaskRegexCode.BackTrack): {
							PopInt();
							PopInt();
							break;
						}
					case (Operand.MinMaxRepeatEnd): {
							newPosition = PopInt();
							newOffset = PopInt();
							// Math.Min(0, ...) caps the bound at zero, so the repeat body is only
							// re-entered while the counter is negative.
							if (newPosition < Math.Min(0, GetOpCodeArgument(2))) {
								if ((reader.Offset - newOffset != 0) || (newPosition < 0)) {
									// Forced repeat minimum needs to be satisfied...
									PushTrack(newOffset);
									PushInt(reader.Offset, newPosition + 1);
									GoTo(GetOpCodeArgument(1));
									continue;
								}
							}
							PushTrackNegative(newOffset, newPosition);
							Seek(3);
							// The repeat-end instruction takes three code slots, so Seek(3) lands
							// on the next instruction.
							continue;
						}
					case (Operand.MinMaxRepeatEnd + MaskRegexCode.BackTrack): {
							newPosition = PopTrack();
							newOffset = PopInt();
							// A positive counter means one pass can be given back: the offset is
							// restored and the counter lowered by one before moving past the
							// repeat.
							if (newOffset > 0) {
								reader.Offset = PopInt();
								PushTrackNegative(newPosition, newOffset - 1);
								Seek(3);
								continue;
							}
							else {
								PushInt(PopInt(), newOffset - 1);
								break;
							}
						}
					case (Operand.MinMaxRepeatEnd + MaskRegexCode.BackTrackNegative): {
							newPosition = PopTrack();
							newOffset = PopTrack();
							PushInt(newOffset, newPosition);
							break;
						}
					// Control flow operations
					case (Operand.Goto): {
							GoTo(GetOpCodeArgument(1));
							continue;
						}
					// Character test shortcuts
					case (Operand.Word):
					case (Operand.NotWord):
					case (Operand.AnyCharacterSingleLine):
					case (Operand.Letter):
					case (Operand.NotLetter):
					case (Operand.Digit):
					case (Operand.NotDigit):
					case (Operand.HexDigit):
					case (Operand.NotHexDigit):
					case (Operand.Whitespace):
					case (Operand.NotWhitespace):
					case (Operand.LineTerminator):
					case (Operand.AnyCharacter):
					case (Operand.ECMASpace):
					case (Operand.ECMANotSpace): {
							text.Append(promptChar);
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.Word + MaskRegexCode.BackTrack):
					case (Operand.NotWord + MaskRegexCode.BackTrack):
					case (Operand.AnyCharacterSingleLine + MaskRegexCode.BackTrack):
					case (Operand.Letter + MaskRegexCode.BackTrack):
					case (Operand.NotLetter + MaskRegexCode.BackTrack):
					case (Operand.Digit + MaskRegexCode.BackTrack):
					case (Operand.NotDigit + MaskRegexCode.BackTrack):
					case (Operand.HexDigit + MaskRegexCode.BackTrack):
					case (Operand.NotHexDigit + MaskRegexCode.BackTrack):
					case (Operand.Whitespace + MaskRegexCode.BackTrack):
					case (Operand.NotWhitespace + MaskRegexCode.BackTrack):
					case (Operand.LineTerminator + MaskRegexCode.BackTrack):
					case (Operand.AnyCharacter + MaskRegexCode.BackTrack):
					case (Operand.ECMASpace + MaskRegexCode.BackTrack):
					case (Operand.ECMANotSpace + MaskRegexCode.BackTrack): {
							text.Remove(text.Length - 1, 1);
							break;
						}
					// Right-To-Left setup instructions
					case (Operand.RightToLeft): {
							rightToLeft = true;
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.RightToLeft + MaskRegexCode.BackTrack): {
							rightToLeft = false;
							break;
						}
					case (Operand.ForceLeftToRight): {
							rightToLeft = false;
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.ForceLeftToRight + MaskRegexCode.BackTrack): {
							rightToLeft = true;
							break;
						}
					case (Operand.Nothing): {
							break;
						}
					default: {
							throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Products.Editors.SR.GetString(Products.Editors.SRName.ExInvalidRegexOpCode), opCode));
						}
				}
				
				// Search backwards
				argument = PopTrack();
				// A negative entry was pushed by PushTrackNegative and resumes the instruction's
				// BackTrackNegative handler; a positive one resumes its BackTrack handler.
				if (argument < 0) {
					// Backward through the regular expression
					codePosition = -argument;
					opCode = (codes[codePosition] | MaskRegexCode.BackTrackNegative);
				}
				else {
					codePosition = argument;
					opCode = (codes[codePosition] | MaskRegexCode.BackTrack);
				}
			}
		}
		
		/// <summary>
		/// Gets an argument for the current opcode.
		/// </summary>
		/// <param name="index">The argument index.</param>
		/// <returns>The argument for the current opcode.</returns>
		private int GetOpCodeArgument(int index) => codes[codePosition + index];

		/// <summary>
		/// Jumps to the specified operand.
		/// </summary>
		/// <param name="position">The offset from the beginning to jump to.</param>
		private void GoTo(int position) {
			codePosition = position;
			opCode = codes[codePosition];
		}

		/// <summary>
		/// Marks the specified offset as a route choice.
		/// </summary>
		/// <param name="offset">The offset.</param>
		private void MarkChoiceOffset(int offset) {
			// Removing at or beyond the offset first keeps the list in rising order with no
			// duplicates.
			UnmarkChoiceOffset(offset);
			choiceOffsets.Add(offset);
		}

		/// <summary>
		/// Marks the specified offset as an input character.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <param name="ch">The character at the offset.</param>
		private void MarkInputChar(int offset, char ch) {
			// An offset tested against two different characters, or against a class, is stored as
			// NullChar, and once NullChar it stays so; Match only reports NullChar offsets as
			// non-literal.
			if (inputCharsMap.TryGetValue(offset, out char existingChar)) {
				if ((existingChar == NullChar) || (existingChar == ch))
					return;
				
				inputCharsMap[offset] = NullChar;
			}
			else {
				inputCharsMap[offset] = ch;
			}
		}
		
		/// <summary>
		/// Marks the specified offset as a literal offset.
		/// </summary>
		/// <param name="offset">The offset.</param>
		private void MarkLiteralOffset(int offset) {
			UnmarkLiteralOffset(offset);
			
			// Offsets where a repeat may branch never count as literals, since the character there
			// depends on the chosen route.
			if (!choiceOffsets.Contains(offset))
				literalOffsets.Add(offset);
		}

		/// <summary>
		/// Performs the inner match against the text.
		/// </summary>
		/// <returns>The <see cref="StateData"/> for the match, or <see langword="null"/>.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
		private StateData MatchCore() {
			int newPosition, newOffset;
			int matchBackTrackCount = 0;

			// Set a dummy state
			PersistLongestMatch();

			while (true) {
				switch (opCode) {
					// Search for a somewhat satisfying match...
					case (Operand.Match): {
							// Each ContinueLongestMatch raises this counter, so reaching Match
							// only ends the run once every pending longer-match branch has been
							// retried through backtracking.
							if (matchBackTrackCount-- <= 0) {
								// The second orderby is the primary key, so captured states come
								// first and the offset order only breaks ties; FirstOrDefault
								// returns null when the set is empty.
								StateData bestStateData = (
									from d in longestStateDataSet
									orderby d.Offset descending
									orderby (d.IsCaptured ? 0 : 1)
									select d
								).FirstOrDefault();
								
								// Reset the state of the machine
								if (bestStateData != null)
									bestStateData.Restore(this);

								// Done!
								return bestStateData;
							}
							
							break;
						}
					// Core operations
					case (Operand.ContinueLongestMatch): {
							matchBackTrackCount++;
							PushTrack(reader.Offset);
							Seek(2);
							// Not an atomic group, thus we should continue to search for longer matches
							continue;
						}
					case (Operand.ContinueLongestMatch + MaskRegexCode.BackTrack): {
							matchBackTrackCount = Math.Max(0, matchBackTrackCount - 1);
							reader.Offset = PopTrack();
							GoTo(GetOpCodeArgument(1));
							continue;
						}
					case (Operand.AlternationBranch): {
							alternationCount++;
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.AlternationBranch + MaskRegexCode.BackTrack): {
							alternationCount = Math.Max(0, alternationCount - 1);
							break;
						}
					case (Operand.AlternationBranchEnd): {
							alternationCount = Math.Max(0, alternationCount - 1);
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.AlternationBranchEnd + MaskRegexCode.BackTrack): {
							alternationCount++;
							break;
						}
					// Regular expression escape seqquences
					case (Operand.CharClass):
					case (Operand.CharClass + MaskRegexCode.Insensitive):
					case (Operand.CharClass + MaskRegexCode.AutoCorrect): {
							string lookupString = stringTable[GetOpCodeArgument(1)];
							// NullChar records that any character could fill this offset, so it is
							// never reported as a literal.
							MarkInputChar(reader.Offset, NullChar);
							// Only the AutoCorrect variant may rewrite case; the plain and
							// Insensitive variants keep the typed character.
							bool caseCorrect = (opCode == (Operand.CharClass + MaskRegexCode.AutoCorrect));
							if (MatchCharClass(lookupString, stringTable[GetOpCodeArgument(2)], caseCorrect)) {
								// The saved offset is one before the advanced reader, which
								// assumes left-to-right reading.
								PushTrack(reader.Offset - 1);
								Seek(3);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.CharClass + MaskRegexCode.BackTrack):
					case (Operand.CharClass + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.CharClass + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							reader.Offset = PopTrack();
							TrimCoercedInputTextBuilderToReaderOffset();
							break;
						}
					case (Operand.Chars): {
							char ch = (char)GetOpCodeArgument(1);
							MarkInputChar(reader.Offset, ch);
							if (MatchCharSensitive(ch)) {
								coercedInputTextBuilder.Append(ch);
								MarkLiteralOffset(reader.Offset - 1);
								PushTrack(reader.Offset - 1);
								Seek(2);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.Chars + MaskRegexCode.Insensitive):
					case (Operand.Chars + MaskRegexCode.AutoCorrect): {
							char ch = (char)GetOpCodeArgument(1);
							MarkInputChar(reader.Offset, ch);
							bool caseCorrect = (opCode == (Operand.Chars + MaskRegexCode.AutoCorrect));
							if (MatchCharInsensitive(ch)) {
								// With AutoCorrect the pattern's own character is written, so 'a'
								// typed against 'A' becomes 'A'; otherwise the typed character is
								// kept.
								coercedInputTextBuilder.Append(caseCorrect ? ch : reader.PeekReverse());
								MarkLiteralOffset(reader.Offset - 1);
								PushTrack(reader.Offset - 1);
								Seek(2);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.Chars + MaskRegexCode.BackTrack):
					case (Operand.Chars + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.Chars + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							reader.Offset = PopTrack();
							TrimCoercedInputTextBuilderToReaderOffset();
							UnmarkLiteralOffset(reader.Offset);
							break;
						}
					case (Operand.String): {
							string str = stringTable[GetOpCodeArgument(1)];
							if (MatchStringSensitive(str)) {
								PushTrack(reader.Offset - str.Length);
								Seek(2);
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.String + MaskRegexCode.Insensitive): {
							string str = stringTable[GetOpCodeArgument(1)];
							if (MatchStringInsensitive(str, false)) {
								PushTrack(reader.Offset - str.Length);
								Seek(2);
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.String + MaskRegexCode.AutoCorrect): {
							string str = stringTable[GetOpCodeArgument(1)];
							if (MatchStringInsensitive(str, true)) {
								PushTrack(reader.Offset - str.Length);
								Seek(2);
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.String + MaskRegexCode.BackTrack):
					case (Operand.String + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.String + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							reader.Offset = PopTrack();
							TrimCoercedInputTextBuilderToReaderOffset();
							UnmarkLiteralOffset(reader.Offset);
							break;
						}
					case (Operand.CharNegative): {
							char ch = (char)GetOpCodeArgument(1);
							MarkInputChar(reader.Offset, NullChar);
							if (MatchCharNegativeSensitive(ch)) {
								coercedInputTextBuilder.Append(reader.PeekReverse());
								PushTrack(reader.Offset - 1);
								Seek(2);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.CharNegative + MaskRegexCode.Insensitive):
					case (Operand.CharNegative + MaskRegexCode.AutoCorrect): {
							char ch = (char)GetOpCodeArgument(1);
							MarkInputChar(reader.Offset, NullChar);
							if (MatchCharNegativeInsensitive(ch)) {
								coercedInputTextBuilder.Append(reader.PeekReverse());
								PushTrack(reader.Offset - 1);
								Seek(2);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					// Character test shortcuts
					case (Operand.Whitespace): {
							MarkInputChar(reader.Offset, NullChar);
							// Line terminators are excluded so this test only accepts spaces
							// within a line.
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (Char.IsWhiteSpace(TextChar()))
								&& (TextChar() != '\n') && (TextChar() != '\r') && (TextChar() != '\u2028') && (TextChar() != '\u2029')) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.LineTerminator): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar)
								&& ((TextChar() == '\n') || (TextChar() == '\r') || (TextChar() == '\u2028') || (TextChar() == '\u2029'))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.CharNegative + MaskRegexCode.BackTrack):
					case (Operand.Whitespace + MaskRegexCode.BackTrack):
					case (Operand.LineTerminator + MaskRegexCode.BackTrack):
					case (Operand.CharNegative + MaskRegexCode.Insensitive + MaskRegexCode.BackTrack):
					case (Operand.CharNegative + MaskRegexCode.AutoCorrect + MaskRegexCode.BackTrack): {
							reader.Offset = PopTrack();
							TrimCoercedInputTextBuilderToReaderOffset();
							break;
						}
					// Generic tests
					case (Operand.GenericStart): {
							PushInt(reader.Offset);
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.GenericStart + MaskRegexCode.BackTrack): {
							PopInt();
							break;
						}
					// Repeat operations
					case (Operand.AllowEmptyRepeatStart): {
							// Records this offset as a point where the route may branch, so
							// literal marking at the same offset is suppressed by
							// MarkLiteralOffset.
							MarkChoiceOffset(reader.Offset);
							PushInt(-1);
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.AllowEmptyRepeatStart + MaskRegexCode.BackTrack): {
							UnmarkChoiceOffset(reader.Offset);
							PopInt();
							break;
						}
					case (Operand.ForcedRepeatAllowEmptyRepeatEndSetup): {
							MarkChoiceOffset(reader.Offset);
							int start = PopInt();
							// A pass that consumed text loops back into the body; an empty pass
							// falls through, so a zero-width body cannot repeat forever.
							if (reader.Offset - start != 0) {
								PushTrack(start, reader.Offset);
								PushInt(reader.Offset);
								GoTo(GetOpCodeArgument(1));
								continue;
							}

							PushTrackNegative(start);
							Seek(2);
							continue;
						}
					case (Operand.ForcedRepeatAllowEmptyRepeatEndSetup + MaskRegexCode.BackTrack): {
							int pos = PopTrack();
							int offset = PopTrack();
							PopInt();
							reader.Offset = pos;
							PushTrackNegative(offset);
							Seek(2);
							continue;
						}
					case (Operand.ForcedRepeatAllowEmptyRepeatEndSetup + MaskRegexCode.BackTrackNegative): {
							PushInt(PopTrack());
							break;
						}
					case (Operand.ForcedRepeatEndSetup): {
							reader.Offset = PopInt();
							PushTrack(reader.Offset);
							Seek(1);
							continue;
						}
					case (Operand.ForcedRepeatEndSetup + MaskRegexCode.BackTrack): {
							PushInt(PopTrack());
							break;
						}
					case (Operand.LazyRepeatEndSetup): {
							newPosition = PopInt();
							// A zero argument marks a final lazy end; the newest longest state is
							// flagged as captured only when it sits exactly at the current offset,
							// which is what makes Match report a full match.
							if ((GetOpCodeArgument(1) == 0) && (longestStateDataSet.Count > 0)) {
								StateData stateData = longestStateDataSet[longestStateDataSet.Count - 1];
								if (stateData.Offset == reader.Offset)
									stateData.IsCaptured = true;
							}

							PushTrack(newPosition);
							Seek(2);
							continue;
						}
					case (Operand.LazyRepeatEndSetup + MaskRegexCode.BackTrack): {
							PushInt(PopTrack());
							break;
						}
					case (Operand.MinMaxRepeatStart): {
							PushInt(reader.Offset, GetOpCodeArgument(1));
							PushTrack();
							Seek(2);
							continue;
						}
					case (Operand.MinMaxRepeatStart + MaskRegexCode.BackTrack): {
							PopInt();
							PopInt();
							break;
						}
					case (Operand.AllowEmptyMinMaxRepeatStart): {
							MarkChoiceOffset(reader.Offset);
							PushInt(-1, GetOpCodeArgument(1));
							PushTrack();
							Seek(2);
							continue;
						}
					case (Operand.AllowEmptyMinMaxRepeatStart + MaskRegexCode.BackTrack): {
							UnmarkChoiceOffset(reader.Offset);
							PopInt();
							PopInt();
							break;
						}
					case (Operand.MinMaxRepeatEnd): {
							newPosition = PopInt();
							newOffset = PopInt();
							// The loop re-enters the body while the counter is below the opcode's
							// second argument, unless the last pass consumed no text and the
							// counter is not negative, which prevents an endless empty loop.
							if (newPosition < GetOpCodeArgument(2)) {
								if ((reader.Offset - newOffset != 0) || (newPosition < 0)) {
									// Forced repeat minimum needs to be satisfied...
									MarkChoiceOffset(reader.Offset);
									PushTrack(newOffset);
									PushInt(reader.Offset, newPosition + 1);
									GoTo(GetOpCodeArgument(1));
									continue;
								}
							}
							PushTrackNegative(newOffset, newPosition);
							Seek(3);
							continue;
						}
					case (Operand.MinMaxRepeatEnd + MaskRegexCode.BackTrack): {
							newPosition = PopTrack();
							newOffset = PopInt();
							// Gives back one completed pass: the saved start offset is restored
							// and matching resumes past the repeat with the counter reduced by
							// one.
							if (newOffset > 0) {
								reader.Offset = PopInt();
								PushTrackNegative(newPosition, newOffset - 1);
								Seek(3);
								continue;
							}

							PushInt(PopInt(), newOffset - 1);
							break;
						}
					case (Operand.MinMaxRepeatEnd + MaskRegexCode.BackTrackNegative): {
							newPosition = PopTrack();
							newOffset = PopTrack();
							PushInt(newOffset, newPosition);
							break;
						}
					// Control flow operations
					case (Operand.Goto): {
							GoTo(GetOpCodeArgument(1));
							continue;
						}
					// Character test shortcuts
					case (Operand.AnyCharacterSingleLine): {
							MarkInputChar(reader.Offset, NullChar);
							// The prompt character never matches any test, so unfilled positions
							// stop the match there.
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar)) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.Letter): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (Char.IsLetter(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.Digit): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (Char.IsDigit(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.HexDigit): {
							MarkInputChar(reader.Offset, NullChar);
							// Compares case-insensitively, so 'a' to 'f' count as hex digits as
							// well as 'A' to 'F'.
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && ("0123456789ABCDEF".IndexOf(TextChar().ToString(), StringComparison.OrdinalIgnoreCase) != -1)) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.ECMASpace): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (Char.IsWhiteSpace(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.NotLetter): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (!Char.IsLetter(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.NotDigit): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (!Char.IsDigit(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.NotHexDigit): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && ("0123456789ABCDEF".IndexOf(TextChar().ToString(), StringComparison.OrdinalIgnoreCase) == -1)) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.AnyCharacter): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar)
								&& (TextChar() != '\n') && (TextChar() != '\r') && (TextChar() != '\u2028') && (TextChar() != '\u2029')) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.ECMANotSpace): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (!Char.IsWhiteSpace(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.NotWhitespace): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar)
								&& ((!Char.IsWhiteSpace(TextChar())) || (TextChar() == '\n') || (TextChar() == '\r') || (TextChar() == '\u2028') || (TextChar() == '\u2029'))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.NotWord): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (!wordCharClass.Contains(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.Word): {
							MarkInputChar(reader.Offset, NullChar);
							if ((TextLengthRemaining() > 0) && (TextChar() != promptChar) && (wordCharClass.Contains(TextChar()))) {
								coercedInputTextBuilder.Append(TextChar());
								PushTrack(reader.Offset);
								TextAdvance();
								Seek(1);
								PersistLongestMatch();
								continue;
							}
							else {
								break;
							}
						}
					case (Operand.Word + MaskRegexCode.BackTrack):
					case (Operand.NotWord + MaskRegexCode.BackTrack):
					case (Operand.AnyCharacterSingleLine + MaskRegexCode.BackTrack):
					case (Operand.Letter + MaskRegexCode.BackTrack):
					case (Operand.NotLetter + MaskRegexCode.BackTrack):
					case (Operand.Digit + MaskRegexCode.BackTrack):
					case (Operand.NotDigit + MaskRegexCode.BackTrack):
					case (Operand.HexDigit + MaskRegexCode.BackTrack):
					case (Operand.NotHexDigit + MaskRegexCode.BackTrack):
					case (Operand.NotWhitespace + MaskRegexCode.BackTrack):
					case (Operand.AnyCharacter + MaskRegexCode.BackTrack):
					case (Operand.ECMASpace + MaskRegexCode.BackTrack):
					case (Operand.ECMANotSpace + MaskRegexCode.BackTrack): {
							reader.Offset = PopTrack();
							TrimCoercedInputTextBuilderToReaderOffset();
							break;
						}
					// Right-To-Left setup instructions
					case (Operand.RightToLeft): {
							rightToLeft = true;
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.RightToLeft + MaskRegexCode.BackTrack): {
							rightToLeft = false;
							break;
						}
					case (Operand.ForceLeftToRight): {
							rightToLeft = false;
							PushTrack();
							Seek(1);
							continue;
						}
					case (Operand.ForceLeftToRight + MaskRegexCode.BackTrack): {
							rightToLeft = true;
							break;
						}
					case (Operand.Nothing):
						break;
					default:
						throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Products.Editors.SR.GetString(Products.Editors.SRName.ExInvalidRegexOpCode), opCode));
				}

				// Search backwards
				newPosition = PopTrack();
				// The sign of the popped entry picks the undo handler: PushTrackNegative stores
				// the code position negated, so position zero can only be resumed through the
				// plain BackTrack variant.
				if (newPosition < 0) {
					// Backward through the regular expression
					codePosition = -newPosition;
					opCode = (codes[codePosition] | MaskRegexCode.BackTrackNegative);
				}
				else {
					codePosition = newPosition;
					opCode = (codes[codePosition] | MaskRegexCode.BackTrack);
				}
			}
		}

		/// <summary>
		/// Matches the specified character class against the current character.
		/// </summary>
		/// <param name="charClassLookupString">The character class to match against, after being converted into a lookup string.</param>
		/// <param name="originalCharClassLookupString">The original character class to match against, after being converted into a lookup string.</param>
		/// <param name="caseCorrect">true/false indicating whether the match will consider case-correct processing, otherwise; false.</param>
		/// <returns>true, if the character class matches the current character; otherwise, false.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId="System.Char.ToUpper(System.Char)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId="System.Char.ToLower(System.Char)")]
		private bool MatchCharClass(string charClassLookupString, string originalCharClassLookupString, bool caseCorrect) {
			if (TextLengthRemaining() <= 0)
				return false;

			char ch = TextChar();
			if (ch == promptChar)
				return false;
				
			// The unmodified class is tried first so a character that already fits keeps its case;
			// only a hit in the case-folded class is flipped when correcting.
			if (CharClass.IsLookupStringMatch(originalCharClassLookupString, ch)) {
				coercedInputTextBuilder.Append(ch);
				TextAdvance();
				return true;
			}
			
			if (!CharClass.IsLookupStringMatch(charClassLookupString, ch))
				return false;

			if (caseCorrect) {
				// Flips case so the character lands in the original class, e.g. 'a' becomes 'A'
				// when the class holds only capitals.
				if (Char.IsLower(ch))
					coercedInputTextBuilder.Append(Char.ToUpper(ch));
				else
					coercedInputTextBuilder.Append(Char.ToLower(ch));
			}
			else {
				coercedInputTextBuilder.Append(ch);
			}
				
			TextAdvance();
			return true;
		}

		/// <summary>
		/// Matches the specified character against the current character, ignoring case.
		/// </summary>
		/// <param name="ch">The character to match against.</param>
		/// <returns>true, if the character matches the current character; otherwise, false.</returns>
		private bool MatchCharInsensitive(char ch) {
			if (TextLengthRemaining() <= 0)
				return false;

			if (TextChar() == promptChar)
				return false;

			if (Char.ToUpperInvariant(TextChar()) == Char.ToUpperInvariant(ch)) {
				TextAdvance();
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Matches the specified character against the current character, considering case.
		/// </summary>
		/// <param name="ch">The character to match against.</param>
		/// <returns>true, if the character matches the current character; otherwise, false.</returns>
		private bool MatchCharSensitive(char ch) {
			if (TextLengthRemaining() <= 0)
				return false;

			if (TextChar() == promptChar)
				return false;

			if (TextChar() == ch) {
				TextAdvance();
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Negatively matches the specified character against the current character, ignoring case.
		/// </summary>
		/// <param name="ch">The character to match against.</param>
		/// <returns>true, if the character does not match the current character; otherwise, false.</returns>
		private bool MatchCharNegativeInsensitive(char ch) {
			if (TextLengthRemaining() <= 0)
				return false;

			if (TextChar() == promptChar)
				return false;

			if (Char.ToUpperInvariant(TextChar()) != Char.ToUpperInvariant(ch)) {
				TextAdvance();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Negatively matches the specified character against the current character, considering case.
		/// </summary>
		/// <param name="ch">The character to match against.</param>
		/// <returns>true, if the character does not match the current character; otherwise, false.</returns>
		private bool MatchCharNegativeSensitive(char ch) {
			if (TextLengthRemaining() <= 0)
				return false;

			if (TextChar() == promptChar)
				return false;

			// Negative without the case comparison
			if (TextChar() != ch) {
				TextAdvance();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Matches the specified string against the text, ignoring case.
		/// </summary>
		/// <param name="str">The string to match against.</param>
		/// <param name="caseCorrect">A value indicating whether the match will consider case-correct processing.</param>
		/// <returns>true, if the string matches the text; otherwise, false.</returns>
		private bool MatchStringInsensitive(string str, bool caseCorrect) {
			int strLen = str.Length;
			int coercedInputTextBuilderIndex = coercedInputTextBuilder.Length;
			int textReaderOffset = reader.Offset;
			
			if (rightToLeft) {
				for (int index = strLen; index > 0;) {
					char ch = str[--index];
					MarkInputChar(textReaderOffset + (strLen - index - 1), ch);
					// Reading stops at the start of the text, at a prompt character, or at the
					// first case-insensitive mismatch.
					if ((reader.IsAtStart) || (reader.PeekReverse() == promptChar) || (Char.ToUpperInvariant(reader.ReadReverse()) != Char.ToUpperInvariant(ch))) {
						// Reset builder and position in text...
						coercedInputTextBuilder.Remove(coercedInputTextBuilderIndex, coercedInputTextBuilder.Length - coercedInputTextBuilderIndex);
						reader.Offset = textReaderOffset;
						UnmarkLiteralOffset(textReaderOffset);
						return false;
					}

					// Without correction the typed character replaces the pattern character in the
					// coerced text.
					if (!caseCorrect)
						ch = reader.Peek();
					
					MarkLiteralOffset(reader.Offset);
					coercedInputTextBuilder.Append(ch);
					// Each matched character is saved as a possible longest state, together with
					// how far into the string it got, so a string cut short by the end of the
					// input can still produce prompts for its remaining characters.
					PersistLongestMatch(index);
				}
			}
			else {
				int index = 0;
				while (index < strLen) {
					char ch = str[index++];
					MarkInputChar(textReaderOffset + index - 1, ch);
					if ((reader.IsAtEnd) || (reader.Peek() == promptChar) || (Char.ToUpperInvariant(reader.Read()) != Char.ToUpperInvariant(ch))) {
						// Reset builder and position in text...
						coercedInputTextBuilder.Remove(coercedInputTextBuilderIndex, coercedInputTextBuilder.Length - coercedInputTextBuilderIndex);
						reader.Offset = textReaderOffset;
						UnmarkLiteralOffset(textReaderOffset);
						return false;
					}

					if (!caseCorrect)
						ch = reader.PeekReverse();

					MarkLiteralOffset(reader.Offset - 1);
					coercedInputTextBuilder.Append(ch);
					PersistLongestMatch(index);
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Matches the specified string against the text, considering case.
		/// </summary>
		/// <param name="str">The string to match against.</param>
		/// <returns>true, if the string matches the text; otherwise, false.</returns>
		private bool MatchStringSensitive(string str) {
			int strLen = str.Length;
			int coercedInputTextBuilderIndex = coercedInputTextBuilder.Length;
			int textReaderOffset = reader.Offset;
			
			if (rightToLeft) {
				for (int index = strLen; index > 0; ) {
					MarkInputChar(textReaderOffset + (strLen - index), str[index - 1]);
					if ((reader.IsAtStart) || (reader.PeekReverse() == promptChar) || (reader.ReadReverse() != str[--index])) {
						// Reset builder and position in text...
						coercedInputTextBuilder.Remove(coercedInputTextBuilderIndex, coercedInputTextBuilder.Length - coercedInputTextBuilderIndex);
						reader.Offset = textReaderOffset;
						UnmarkLiteralOffset(textReaderOffset);
						return false;
					}

					MarkLiteralOffset(reader.Offset);
					coercedInputTextBuilder.Append(reader.Peek());
					PersistLongestMatch(index);
				}
			}
			else {
				int index = 0;
				while (index < strLen) {
					MarkInputChar(textReaderOffset + index, str[index]);
					if ((reader.IsAtEnd) || (reader.Peek() == promptChar) || (reader.Read() != str[index++])) {
						// Reset builder and position in text...
						coercedInputTextBuilder.Remove(coercedInputTextBuilderIndex, coercedInputTextBuilder.Length - coercedInputTextBuilderIndex);
						reader.Offset = textReaderOffset;
						UnmarkLiteralOffset(textReaderOffset);
						return false;
					}

					MarkLiteralOffset(reader.Offset - 1);
					coercedInputTextBuilder.Append(reader.PeekReverse());
					PersistLongestMatch(index);
				}
			}

			return true;
		}
		
		/// <summary>
		/// Persists a state data if it represents the longest match against the text.
		/// </summary>
		/// <param name="stringCharIndex">The last character index that was matched from a string.</param>
		private void PersistLongestMatch(int stringCharIndex = 0) {
			// Initialize when empty
			if ((longestStateDataSet.Count == 0) || (!rightToLeft && reader.Offset > longestStateDataSet[0].Offset) || (rightToLeft && reader.Offset < longestStateDataSet[0].Offset)) {
				// A strictly longer advance in the current reading direction discards every tied
				// state collected so far, so the set only ever holds states that end at one common
				// offset.
				longestStateDataSet.Clear();
				longestStateDataSet.Add(new StateData(this, stringCharIndex));
			}
			else if (reader.Offset == longestStateDataSet[0].Offset) {
				// Equal offsets are kept side by side so that Match can later compare their
				// prompts and pick the one needing the fewest characters.
				longestStateDataSet.Add(new StateData(this, stringCharIndex));
			}
		}
		
		/// <summary>
		/// Pops an integer value from the stack.
		/// </summary>
		/// <returns>The popped value.</returns>
		private int PopInt() => (intStackSize--, intStack[intStackSize]).Item2;
		
		/// <summary>
		/// Pops a track value from the stack.
		/// </summary>
		/// <returns>The popped value.</returns>
		private int PopTrack() => (trackStackSize--, trackStack[trackStackSize]).Item2;

		/// <summary>
		/// Pushes an integer value onto the stack.
		/// </summary>
		/// <param name="value">The value.</param>
		private void PushInt(int value) {
			if (intStackSize >= intStack.Length)
				ResizeIntStack();

			intStack[intStackSize++] = value;
		}
		
		/// <summary>
		/// Pushes two integer values onto the stack.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		private void PushInt(int value1, int value2) {
			// Two slots are needed, hence the +1; doubling always frees at least two.
			if ((intStackSize + 1) >= intStack.Length)
				ResizeIntStack();

			intStack[intStackSize++] = value1;
			intStack[intStackSize++] = value2;
		}
		
		/// <summary>
		/// Pushes the current code position onto the track stack.
		/// </summary>
		private void PushTrack() {
			if (trackStackSize >= trackStack.Length)
				ResizeTrackStack();

			trackStack[trackStackSize++] = codePosition;
		}
		
		/// <summary>
		/// Pushes the specified argument and the current code position onto the track stack.
		/// </summary>
		/// <param name="arg">The argument to push.</param>
		private void PushTrack(int arg) {
			if ((trackStackSize + 1) >= trackStack.Length)
				ResizeTrackStack();

			trackStack[trackStackSize++] = arg;
			trackStack[trackStackSize++] = codePosition;
		}
		
		/// <summary>
		/// Pushes two arguments and the current code position onto the track stack.
		/// </summary>
		/// <param name="arg1">The first argument.</param>
		/// <param name="arg2">The second argument.</param>
		private void PushTrack(int arg1, int arg2) {
			// Three slots are needed; the +2 check keeps the doubled array large enough.
			if ((trackStackSize + 2) >= trackStack.Length)
				ResizeTrackStack();

			trackStack[trackStackSize++] = arg1;
			trackStack[trackStackSize++] = arg2;
			trackStack[trackStackSize++] = codePosition;
		}
		
		/// <summary>
		/// Pushes the specified argument and the negative of the current code position onto the track stack.
		/// </summary>
		/// <param name="arg">The argument to push.</param>
		private void PushTrackNegative(int arg) {
			if ((trackStackSize + 1) >= trackStack.Length)
				ResizeTrackStack();

			trackStack[trackStackSize++] = arg;
			trackStack[trackStackSize++] = -codePosition;
		}
		
		/// <summary>
		/// Pushes two arguments and the negative of the current code position onto the track stack.
		/// </summary>
		/// <param name="arg1">The first argument.</param>
		/// <param name="arg2">The second argument.</param>
		private void PushTrackNegative(int arg1, int arg2) {
			if ((trackStackSize + 2) >= trackStack.Length)
				ResizeTrackStack();

			trackStack[trackStackSize++] = arg1;
			trackStack[trackStackSize++] = arg2;
			trackStack[trackStackSize++] = -codePosition;
		}

		/// <summary>
		/// Resets all match-sensitive member variables.
		/// </summary>
		private void ResetVariables() {
			reader = null;
			
			// Initial state
			choiceOffsets.Clear();
			coercedInputTextBuilder.Clear();
			inputCharsMap.Clear();
			intStackSize = 0;
			trackStackSize = 0;

			// Re-declare the arrays when too large
			if (intStack.Length > 20)
				intStack = new int[20];
			if (trackStack.Length > 40)
				trackStack = new int[40];

			literalOffsets.Clear();
			longestStateDataSet.Clear();
		}
		
		/// <summary>
		/// Resizes the int stack.
		/// </summary>
		private void ResizeIntStack() {
			int[] newStack = new int[2 * intStack.Length];
			Array.Copy(intStack, 0, newStack, 0, intStackSize);
			intStack = newStack;
		}
		
		/// <summary>
		/// Resizes the track stack.
		/// </summary>
		private void ResizeTrackStack() {
			int[] newStack = new int[2 * trackStack.Length];
			Array.Copy(trackStack, 0, newStack, 0, trackStackSize);
			trackStack = newStack;
		}
		
		/// <summary>
		/// Skips over the specified number of code positions.
		/// </summary>
		/// <param name="delta">The number of code positions.</param>
		private void Seek(int delta) => GoTo(codePosition + delta);

		/// <summary>
		/// Jumps the text forward one character.
		/// </summary>
		private void TextAdvance() {
			if (rightToLeft)
				reader.ReadReverse();
			else
				reader.Read();
		}
		
		/// <summary>
		/// Returns the character value of the current character.
		/// </summary>
		/// <returns>The character value of the current character.</returns>
		private char TextChar() => rightToLeft ? reader.PeekReverse() : reader.Peek();
		
		/// <summary>
		/// Returns the number of characters remaining to be read in a specified direction.
		/// </summary>
		/// <returns>The number of characters remaining to be read in a specified direction.</returns>
		private int TextLengthRemaining() => rightToLeft ? (reader.Offset + reader.OffsetDelta) : (reader.Length - reader.Offset);

		/// <summary>
		/// Trims the coerced input text builder to the current reader's offset.
		/// </summary>
		private void TrimCoercedInputTextBuilderToReaderOffset() {
			// Assumes one coerced character per consumed input character, so the reader offset
			// doubles as the coerced text length.
			if (coercedInputTextBuilder.Length > reader.Offset)
				coercedInputTextBuilder.Remove(reader.Offset, coercedInputTextBuilder.Length - reader.Offset);
		}

		/// <summary>
		/// Unmarks the specified offset as a route choice.
		/// </summary>
		/// <param name="offset">The offset.</param>
		private void UnmarkChoiceOffset(int offset) {
			// Removes every trailing entry at or past the offset, which relies on offsets being
			// added in rising order.
			while ((choiceOffsets.Count > 0) && (choiceOffsets[choiceOffsets.Count - 1] >= offset))
				choiceOffsets.RemoveAt(choiceOffsets.Count - 1);
		}

		/// <summary>
		/// Unmarks the specified offset as a literal offset.
		/// </summary>
		/// <param name="offset">The offset.</param>
		private void UnmarkLiteralOffset(int offset) {
			// Same trailing removal as for choice offsets; offsets are expected to be added in
			// rising order.
			while ((literalOffsets.Count > 0) && (literalOffsets[literalOffsets.Count - 1] >= offset))
				literalOffsets.RemoveAt(literalOffsets.Count - 1);
		}
		
		/// <summary>
		/// Matches the masked regular expression against the specified text.
		/// </summary>
		/// <param name="text">The text to match against.</param>
		/// <param name="appendPrompts">true/false indicating whether the match will append prompt characters, otherwise; false.</param>
		/// <returns>The result of the match.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public MaskMatchResult Match(string text, bool appendPrompts) {
			MaskMatchResult result = new MaskMatchResult();
			
			result.InputText = text;
			result.MatchedText = String.Empty;
			result.PromptText = String.Empty;

			reader = new StringTextBufferReader(text);
			rightToLeft = originalRightToLeft;
			GoTo(0);
			
			StateData stateData = MatchCore();
			if (stateData != null) {
				result.MatchedText = stateData.CoercedInputText;
				result.IsMatch = stateData.IsCaptured;
			}
			
			// Calculate the overall literal offsets
			List<int> literalOffsets = new List<int>();
			if (result.IsMatch) {
				// Default the literal characters to being the same as the matched characters when prompts aren't appended
				foreach (int i in this.literalOffsets) {
					// Offsets never tested, or tested only against one fixed character, are
					// literal; a NullChar offset could have taken several characters.
					if (!inputCharsMap.TryGetValue(i, out char ch) || (ch != NullChar))
						literalOffsets.Add(i);
				}
			}
			else if (longestStateDataSet.Count > 0) {
				// Partial match state

				// Calculate the shortest prompt length and most right state
				int minPromptLength = Int32.MaxValue;
				int minAlternationCount = Int32.MaxValue;
				// Every tied state is replayed through CreatePrompts; the prompt length minus the
				// part that belongs to the alternation itself is used to compare them fairly.
				for (int i = longestStateDataSet.Count - 1; i >= 0; i--) {
					int alternationPromptLength = 0;
					StateData currStateData = longestStateDataSet[i];
					currStateData.Restore(this);
					currStateData.PromptText = CreatePrompts(currStateData.AlternationCount, ref alternationPromptLength);
					currStateData.AlternationPromptLength = alternationPromptLength;
					minPromptLength = Math.Min(minPromptLength, currStateData.PromptText.Length - currStateData.AlternationPromptLength);
					minAlternationCount = Math.Min(minAlternationCount, currStateData.AlternationCount);
				}
				
				// Prune the tentative states by prompt length
				for (int i = longestStateDataSet.Count - 1; i >= 0; i--) {
					// Keeps only the states whose own prompt is as short as the shortest one
					// found.
					if ((longestStateDataSet[i].PromptText.Length - longestStateDataSet[i].AlternationPromptLength) > minPromptLength)
						longestStateDataSet.RemoveAt(i);
				}
				
				// Sort the remaining states by text length
				longestStateDataSet.Sort((d1, d2) => d1.PromptText.Length.CompareTo(d2.PromptText.Length));
				
				StateData bestStateData = longestStateDataSet[0];
				// A best state at offset zero consumed nothing, so it is not reported as a partial
				// match.
				if (bestStateData.Offset > 0) {
					result.IsMatch = true;
					result.IsPartialMatch = true;
					result.MatchedText = bestStateData.CoercedInputText;
				}
				
				// Calculate the remaining literal offsets
				foreach (int i in bestStateData.LiteralOffsets) {
					if (!inputCharsMap.TryGetValue(i, out char ch) || (ch != NullChar))
						literalOffsets.Add(i);
				}
				
				if (appendPrompts) {
					// Create the prompt where the pipe inside an alternation branch has reached the end of the input text
					// If the text matched up to a branch point in one instance, the matcher will always choose the other branch,
					// even if there's more text to process.  This allows for the match to process as much text (even in an alternation)
					// as possible and lead to a longer input text match.  In the result, the matched text may not be in accordance with 
					// the first alternation, but rather the second where more of the text is matched.
					//
					//   Example: Date formats ("M/d" or "M/d/y")
					//            Input: "6/14/2017"
					//            Prompt: "6/14/____"
					int alternationCount = (longestStateDataSet.Count > 1) ? Math.Max(0, minAlternationCount - 1) : bestStateData.AlternationCount;
					int junk = 0;
					bestStateData.Restore(this);
					result.PromptText = CreatePrompts(alternationCount, ref junk);

					// Account for the remaining prompt offsets
					int offsetDelta = result.MatchedText.Length;
					for (int i = 0; i < result.PromptText.Length; i++) {
						if (result.PromptText[i] != promptChar) {
							if (!inputCharsMap.TryGetValue(offsetDelta + i, out char ch) || (ch != NullChar))
								literalOffsets.Add(offsetDelta + i);
						}
					}

					// Final, fleshed-out prompt creation (if any prompts exist)
					if ((result.PromptText.Length > 0) && (!result.PromptText.Contains(promptChar))) {
						// Clears the previous run's marks and stacks before the second pass; the
						// literal offsets were already copied into a local list.
						ResetVariables();
						reader = new StringTextBufferReader(text + result.PromptText);
						GoTo(0);
						stateData = MatchCore();
						if ((stateData != null) && (stateData.IsCaptured)) {
							result.IsMatch = true;
							result.IsPartialMatch = false;
						}
					}
				}
			}

			result.LiteralOffsets = literalOffsets.ToArray();

			// Reset the state of the machine
			ResetVariables();

			return result;
		}

		/// <summary>
		/// Stores data indicating the state of the match operation.
		/// </summary>
		private class StateData {
			/// <summary>
			/// Initializes a new instance of the StateData class.
			/// </summary>
			/// <param name="code">The code to persist state data from.</param>
			/// <param name="stringCharIndex">The last character index that was matched from a string.</param>
			public StateData(MaskRegexCode code, int stringCharIndex) {
				this.AlternationCount = code.alternationCount;
				this.CodePosition = code.codePosition;
				this.CoercedInputText = code.coercedInputTextBuilder.ToString();
				// Whole arrays are copied, not just the used part, so each saved state is
				// independent of later pushes.
				this.IntStack = code.intStack.ToArray();
				this.IntStackSize = code.intStackSize;
				this.LiteralOffsets = code.literalOffsets.ToArray();
				this.Offset = code.reader.Offset;
				this.RightToLeft = code.rightToLeft;
				this.StringCharIndex = stringCharIndex;
				this.TrackStack = code.trackStack.ToArray();
				this.TrackStackSize = code.trackStackSize;
			}

			/// <summary>
			/// Gets the alternation count.
			/// </summary>
			/// <value>The alternation count.</value>
			public int AlternationCount { get; private set; }
			
			/// <summary>
			/// Gets and sets the length of the prompt for the alternation.
			/// </summary>
			/// <value>The length of the prompt for the alternation.</value>
			public int AlternationPromptLength { get; set; }
			
			/// <summary>
			/// Gets the code position.
			/// </summary>
			/// <value>The code position.</value>
			public int CodePosition { get; private set; }

			/// <summary>
			/// Gets the coerced input text.
			/// </summary>
			/// <value>The coerced input text.</value>
			public string CoercedInputText { get; private set; }

			/// <summary>
			/// Gets the int stack.
			/// </summary>
			/// <value>The int stack.</value>
			public int[] IntStack { get; private set; }
			
			/// <summary>
			/// Gets the int stack size.
			/// </summary>
			/// <value>The int stack size.</value>
			public int IntStackSize { get; private set; }
			
			/// <summary>
			/// Gets and sets a value indicating if the match is complete.
			/// </summary>
			/// <value>true if the match is complete, otherwise; false.</value>
			public bool IsCaptured { get; set; }

			/// <summary>
			/// Gets the literal offsets.
			/// </summary>
			/// <value>The literal offsets.</value>
			public int[] LiteralOffsets { get; private set; }

			/// <summary>
			/// Gets the offset.
			/// </summary>
			/// <value>The offset.</value>
			public int Offset { get; private set; }
			
			/// <summary>
			/// Gets and sets the prompt text.
			/// </summary>
			/// <value>The prompt text.</value>
			public string PromptText { get; set; }

			/// <summary>
			/// Restores the specified code with the state data.
			/// </summary>
			/// <param name="code">The code where the state data will be restored.</param>
			public void Restore(MaskRegexCode code) {
				code.alternationCount = this.AlternationCount;
				// Restore copies the arrays again so the saved state can be restored more than
				// once, as Match does.
				code.intStack = this.IntStack.ToArray();
				code.intStackSize = this.IntStackSize;
				code.literalOffsets = new List<int>(this.LiteralOffsets);
				code.pendingStringCharIndex = this.StringCharIndex;
				// Needs a reader to be set on the target; Restore assumes the reader holds the
				// same text as when the state was saved.
				code.reader.Offset = this.Offset;
				code.rightToLeft = this.RightToLeft;
				code.trackStack = this.TrackStack.ToArray();
				code.trackStackSize = this.TrackStackSize;
				code.GoTo(this.CodePosition);
			}

			/// <summary>
			/// Gets the right-to-left flag.
			/// </summary>
			/// <value>The right-to-left flag.</value>
			public bool RightToLeft { get; private set; }
			
			/// <summary>
			/// Gets the string character index.
			/// </summary>
			/// <value>The string character index.</value>
			public int StringCharIndex { get; private set; }
			
			/// <summary>
			/// Gets the track stack.
			/// </summary>
			/// <value>The track stack.</value>
			public int[] TrackStack { get; private set; }
			
			/// <summary>
			/// Gets the track stack size.
			/// </summary>
			/// <value>The track stack size.</value>
			public int TrackStackSize { get; private set; }
		}
	}
}
