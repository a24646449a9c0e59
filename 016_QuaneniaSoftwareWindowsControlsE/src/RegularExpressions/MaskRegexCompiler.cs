/*
 * Turns a parsed RegexNode tree into a flat list of integer opcodes plus a table of distinct
 * strings, and packages both as a MaskRegexCode. Compile wraps the tree in a Lazybranch whose
 * operand is later set to the end address. EmitNode then walks the tree depth first. It calls
 * EmitNodeForType once for a leaf, and for a node with children it calls it once before and once
 * after each child, with BeforeChild or AfterChild OR'd into the node type. Forward jumps are
 * emitted with a placeholder 0 operand, and their addresses are pushed on intStack until the
 * target is known. All working state lives in instance fields that Compile clears at its end, so
 * one instance must not run two compiles at once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using QuaneniaSoftware.Products.Editors;

namespace QuaneniaSoftware.Windows.Controls.Editors.RegularExpressions
{
	internal class MaskRegexCompiler
	{

		/// <summary>
		/// OR'd into a node type so EmitNodeForType can tell the call made before a child from the
		/// call made after it.
		/// </summary>
		private const int BeforeChild = 0x40;
		private const int AfterChild = 0x80;
		/// <summary>
		/// OR'd into a string, char or set opcode to carry the node's CaseSensitivity into the
		/// emitted code.
		/// </summary>
		private const int CaseInsensitiveFlag = 0x100;
		private const int AutoCorrectFlag = 0x200;
		/// <summary>
		/// Opcode values written into the stream; each is followed by the number of operands passed
		/// to EmitOp at its emit sites.
		/// </summary>
		private const int Lazybranch = 0x10;
		private const int Branchmark = 0x11;
		private const int Nullcount = 0x12;
		private const int Setcount = 0x13;
		private const int Branchcount = 0x14;
		private const int Nullmark = 0x15;
		private const int Setmark = 0x16;
		private const int Capturemark = 0x17;
		private const int Goto = 0x1c;
		private const int Stop = 0x1d;
		private const int Setjump = 0x30;
		private const int Forejump = 0x31;
		/// <summary>
		/// The opcode stream being built; after every EmitOp, codePosition equals its Count, so it
		/// is the address the next opcode will get.
		/// </summary>
		private List<int> codes = new List<int>();
		/// <summary>
		/// Next capture index, handed to Capture nodes in emit order and reset after each compile.
		/// </summary>
		private int captureCount;
		private int codePosition;
		/// <summary>
		/// Holds opcode addresses whose operand at address + 1 still needs patching, and loop body
		/// start addresses.
		/// </summary>
		private Stack<int> intStack = new Stack<int>();
		/// <summary>
		/// Maps each distinct string to its index in stringTable so repeated literals share one
		/// slot.
		/// </summary>
		private Dictionary<string, int> stringHash = new Dictionary<string, int>();
		private List<string> stringTable  = new List<string>();
		private bool rightToLeft;


		/// <summary>
		/// Compiles a given regular expression from the root node.
		/// </summary>
		internal MaskRegexCode Compile(RegexNode rootNode, char promptChar, bool isRightToLeft)
		{
			this.rightToLeft = isRightToLeft;
			// Address 0 is where the Lazybranch below lands; pushing it lets the placeholder
			// operand be patched once the whole tree is emitted.
			PushInt(0);
			EmitOp(Lazybranch, 0);
			EmitNode(rootNode);
			// Sets the Lazybranch operand at address 1 to the address of the Stop opcode emitted
			// next.
			this.codes[PopInt() + 1] = this.codePosition;
			EmitOp(Stop);

			int[] codesArray = new int[codes.Count];
			string[] stringsArray = new string[stringTable.Count];
			codes.CopyTo(codesArray);
			stringTable.CopyTo(stringsArray);
			MaskRegexCode regexCode = new MaskRegexCode(codesArray, stringsArray, this.rightToLeft, promptChar);
			
			// Clears shared state so the next Compile on this instance starts with empty tables;
			// codePosition is rewritten by the first EmitOp.
			if (codes.Count > 0)
				codes.Clear();
			if (intStack.Count > 0)
				intStack.Clear();
			if (stringHash.Count > 0)
				stringHash.Clear();
			if (stringTable.Count > 0)
				stringTable.Clear();

			this.captureCount = 0;
			return regexCode;
		}


		private void EmitNode(RegexNode node)
		{
			// Emit the node
			if (!node.HasChildren)
			{
				EmitNodeForType(node.NodeType, node, 0);
				return;
			}

			// Alternates keep left-to-right order even in right-to-left mode, because their branch
			// patching checks for the last child by index and expects it to be visited last.
			if ((this.rightToLeft) && (node.NodeType != (int)RegexNodeType.Alternate))
			{
				// If in a right-to-left compile, then iterate through children in reverse since we emit right-to-left
				for (int i = node.Children.Count - 1; i >= 0; i--)
				{
					this.EmitNodeForType(node.NodeType | BeforeChild, node, i);
					this.EmitNode(node.Children[i]);
					this.EmitNodeForType(node.NodeType | AfterChild, node, i);
				}
			}
			else
			{
				// Otherwise, children are emitted left-to-right
				for (var i = 0; i < node.Children.Count; i++)
				{
					this.EmitNodeForType(node.NodeType | BeforeChild, node, i);
					this.EmitNode(node.Children[i]);
					this.EmitNodeForType(node.NodeType | AfterChild, node, i);
				}
			}
		}


		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void EmitNodeForType(int nodeType, RegexNode node, int childIndex)
		{
			// Leaf types arrive without a Before/After flag; nodes with children arrive with one
			// of them OR'd in.
			switch (nodeType)
			{
				case (int)RegexNodeType.SingleString:
					{
						switch (node.CaseSensitivity)
						{
							case CaseSensitivity.AutoCorrect:
								// The operand is the stringTable index returned by EmitString, not
								// the string itself.
								EmitOp(nodeType | AutoCorrectFlag, EmitString(node.StringData));
								break;
							case CaseSensitivity.Insensitive:
								EmitOp(nodeType | CaseInsensitiveFlag, EmitString(node.StringData));
								break;
							default:
								EmitOp(nodeType, EmitString(node.StringData));
								break;
						}
						break;
					}
				case (int)RegexNodeType.SingleChar:
				case (int)RegexNodeType.AnyCharNotNewLine:
					{
						switch (node.CaseSensitivity)
						{
							case CaseSensitivity.AutoCorrect:
								// The character itself is the integer operand; for
								// AnyCharNotNewLine the parser stores '\n' here.
								EmitOp(nodeType | AutoCorrectFlag, node.StringData[0]);
								break;
							case CaseSensitivity.Insensitive:
								EmitOp(nodeType | CaseInsensitiveFlag, node.StringData[0]);
								break;
							default:
								EmitOp(nodeType, node.StringData[0]);
								break;
						}
						break;
					}
				case (int)RegexNodeType.Set:
					{
						switch (node.CaseSensitivity)
						{
							case CaseSensitivity.AutoCorrect:
								// A set gets two string indexes, StringData first and then
								// OriginalStringData; identical strings share one index.
								EmitOp(nodeType | AutoCorrectFlag, EmitString(node.StringData), EmitString(node.OriginalStringData));
								break;
							case CaseSensitivity.Insensitive:
								EmitOp(nodeType | CaseInsensitiveFlag, EmitString(node.StringData), EmitString(node.OriginalStringData));
								break;
							default:
								EmitOp(nodeType, EmitString(node.StringData), EmitString(node.OriginalStringData));
								break;
						}
						break;
					}

				case (int)RegexNodeType.Loop | BeforeChild:
					// The counted form is used when the maximum is bounded or the minimum exceeds
					// 1, and the mark form otherwise (for example * or +). For {3,5}, Setcount
					// gets 1 - 3 = -2.
					if ((node.Maximum < int.MaxValue) || (node.Minimum > 1))
					{
						if (node.Minimum == 0)
						{
							EmitOp(Nullcount, 0);
						}
						else
						{
							EmitOp(Setcount, 1 - node.Minimum);
						}
					}
					else if (node.Minimum == 0)
					{
						EmitOp(Nullmark);
					}
					else
					{
						EmitOp(Setmark);
					}
					// With a zero minimum the body can be skipped, so a Goto with a placeholder is
					// emitted and its address pushed; the AfterChild case points it at the closing
					// branch opcode.
					if (node.Minimum == 0)
					{
						this.PushInt(this.codePosition);
						this.EmitOp(Goto, 0);
					}
					// Start of the loop body, popped as the branch target after the child.
					this.PushInt(this.codePosition);
					break;

				case (int)RegexNodeType.Loop | AfterChild:
				{
					int targetAddress = this.codePosition;
					if ((node.Maximum < int.MaxValue) || (node.Minimum > 1))
					{
						// Operands are the body start and the number of optional repetitions, for
						// example 5 - 3 = 2 for {3,5}, or int.MaxValue when unbounded.
						EmitOp(Branchcount, PopInt(), (node.Maximum == int.MaxValue) ? int.MaxValue : node.Maximum - node.Minimum);
					}
					else
					{
						EmitOp(Branchmark, PopInt());
					}
					if (node.Minimum == 0)
					{
						// The body start was popped first, so this pops the Goto pushed before the
						// body and points it at the branch opcode.
						this.codes[PopInt() + 1] = targetAddress;
					}
					break;
				}
				case (int)RegexNodeType.Alternate | BeforeChild:
				{
					// Every child except the last is preceded by a Lazybranch whose placeholder is
					// later pointed at the next alternative.
					if (childIndex < (node.Children.Count - 1))
					{
						this.PushInt(this.codePosition);
						this.EmitOp(Lazybranch, 0);
					}
					this.EmitOp(Setjump);
					break;
				}
				case (int)RegexNodeType.Alternate | AfterChild:
				{
					this.EmitOp(Forejump);
					if (childIndex < (node.Children.Count - 1))
					{
						// Replaces the pending Lazybranch with a Goto whose address is pushed for
						// the end, then points the Lazybranch just past that Goto, at the next
						// child's code.
						int cur = this.PopInt();
						this.PushInt(this.codePosition);
						this.EmitOp(Goto, 0);
						this.codes[cur + 1] = this.codePosition;
					}
					else
					{
						// After the last child, pops one Goto per earlier child (childIndex of
						// them) and points each at the end of the alternation; three children
						// leave two Gotos to patch.
						for (int i = 0; i < childIndex; i++)
						{
							this.codes[PopInt() + 1] = this.codePosition;
						}
					}
					break;
				}
				case (int)RegexNodeType.Capture | BeforeChild:
				{
					this.EmitOp(Setmark);
					// Minimum is reused to hold the assigned capture index, which the AfterChild
					// case reads back; this changes the tree.
					node.Minimum = this.captureCount++;
					break;
				}
				case (int)RegexNodeType.Capture | AfterChild:
				{
					this.EmitOp(Capturemark, node.Minimum);
					break;
				}
				// These emit nothing themselves; only their children produce code.
				case (int)RegexNodeType.CommentGroup:
				case (int)RegexNodeType.Concatenate | BeforeChild:
				case (int)RegexNodeType.Concatenate | AfterChild:
				case (int)RegexNodeType.Group | BeforeChild:
				case (int)RegexNodeType.Group | AfterChild:
					break;
				// Character-class shortcuts emit just the node type, with no operand.
				case >= (int)RegexNodeType.Word and <= (int)RegexNodeType.NonWhitespace:
					this.EmitOp(node.NodeType);
					break;
				default:
					throw new InvalidRegexPatternException(string.Format(System.Globalization.CultureInfo.CurrentCulture, SR.GetString(SRName.ExInvalidRegexNodeType), nodeType));

			}
		}

		/// <summary>
		/// Emits an opcode to the opcode stream.
		/// </summary>
		/// <param name="opCode">The opcode to emit.</param>
		private void EmitOp(int opCode)
		{
			codes.Add(opCode);
			this.codePosition = codes.Count;
		}

		/// <summary>
		/// Emits an opcode and its argument to the opcode stream.
		/// </summary>
		/// <param name="opCode">The opcode to emit.</param>
		private void EmitOp(int opCode, int arg)
		{
			codes.Add(opCode);
			codes.Add(arg);
			this.codePosition = codes.Count;
		}

		/// <remarks>
		/// Emits an opcode and its two arguments to the opcode stream.
		/// </remarks>
		private void EmitOp(int opCode, int arg1, int arg2)
		{
			codes.Add(opCode);
			codes.Add(arg1);
			codes.Add(arg2);
			this.codePosition = codes.Count;
		}

		/// <remarks>
		/// If the data string is not already in the string table, it will be added.  
		/// Returns the final data position index.
		/// </remarks>
		private int EmitString(string data)
		{
			int pos;

			// A null string is stored as the empty string, so null and empty share one index.
			if (data == null)
			{
				data = string.Empty;
			}

			if (stringHash.ContainsKey(data))
				return stringHash[data];
			else
			{
				// New strings get the next table index, so the third distinct string gets 2.
				pos = stringTable.Count;
				stringTable.Add(data);
				stringHash[data] = pos;
				return pos;
			}
		}


		private int PopInt()
		{
			return (int)this.intStack.Pop();
		}

		private void PushInt(int value)
		{
			this.intStack.Push(value);
		}

	}
}
