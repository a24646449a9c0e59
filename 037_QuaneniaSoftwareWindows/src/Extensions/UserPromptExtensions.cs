namespace QuaneniaSoftware.Windows.Extensions
{
	/// <summary>
	/// Represents extension methods related to the <see cref="QuaneniaSoftware.Windows.Controls.UserPromptControl"/> class.
	/// </summary>
	public static class UserPromptExtensions
	{
		/// <summary>
		/// Gets the <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> values that correspond to the individual flags set in a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value.
		/// </summary>
		/// <param name="buttons">The <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value.</param>
		/// <returns>
		/// The corresponding <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> values for the individual buttons set in the specified <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value.
		/// </returns>
		internal static System.Collections.Generic.IEnumerable<QuaneniaSoftware.Windows.Controls.UserPromptStandardResult> ToResults(this QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons buttons)
		{
			// The order of this array sets the order of the results. For a value that combines OK
			// and Cancel, OK is yielded before Cancel, whatever order the flags were combined in.
			// Bits outside these nine values are ignored.
			var buttonValues = new[]
			{
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.OK,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Yes,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.No,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Abort,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Retry,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Ignore,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Close,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Cancel,
				global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Help,
			};
			// This is an iterator, so the flags are tested only when the caller enumerates, and
			// again on each enumeration.
			foreach (var buttonValue in buttonValues)
			{
				if (buttons.HasFlag(buttonValue))
				{
					// Each set flag yields one result, so the sequence never holds duplicates.
					yield return ToResult(buttonValue);
				}
			}
		}

		/// <summary>
		/// Converts a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value to a <see cref="System.Windows.MessageBoxResult"/> value.
		/// </summary>
		/// <param name="standardResult">The <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value to convert.</param>
		/// <returns>
		/// A <see cref="System.Windows.MessageBoxResult"/> for the specified <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value.
		/// </returns>
		internal static System.Windows.MessageBoxResult ToMessageBoxResult(this QuaneniaSoftware.Windows.Controls.UserPromptStandardResult standardResult)
		{
			// Convert standard result value
			if (standardResult.TryAsMessageBoxResult(out System.Windows.MessageBoxResult messageBoxResult))
			{
				return messageBoxResult;
			}

			// Reached for results that TryAsMessageBoxResult leaves unmapped, such as Abort or
			// Help. Callers that may see those should use the Try form.
			throw new System.ArgumentException($"Value cannot be converted from {nameof(QuaneniaSoftware.Windows.Controls.UserPromptStandardResult)} to {nameof(System.Windows.MessageBoxResult)}.", nameof(standardResult));
		}

		/// <summary>
		/// Converts a <see cref="System.Windows.MessageBoxButton"/> value to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value.
		/// </summary>
		/// <param name="messageBoxButton">The <see cref="System.Windows.MessageBoxButton"/> value.</param>
		/// <returns>
		/// A <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value that represents the specified <see cref="System.Windows.MessageBoxButton"/> value.
		/// </returns>
		internal static QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons ToUserPromptStandardButtons(this System.Windows.MessageBoxButton messageBoxButton)
		{
			// Convert standard button value
			if (messageBoxButton.TryAsUserPromptStandardButtons(out QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons standardButtons))
			{
				return standardButtons;
			}

			// Reached only for values that name no MessageBoxButton member, because all four
			// members map.
			throw new System.ArgumentException($"Value cannot be converted from {nameof(System.Windows.MessageBoxButton)} to {nameof(QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons)}.", nameof(messageBoxButton));
		}

		/// <summary>
		/// Converts a <see cref="System.Windows.MessageBoxImage"/> value to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardImage"/> value.
		/// </summary>
		/// <param name="messageBoxImage">The <see cref="System.Windows.MessageBoxImage"/> value.</param>
		/// <returns>
		/// A <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardImage"/> value that represents the specified <see cref="System.Windows.MessageBoxImage"/> value.
		/// </returns>
		internal static QuaneniaSoftware.Windows.Controls.UserPromptStandardImage ToUserPromptStandardImage(this System.Windows.MessageBoxImage messageBoxImage)
		{
			// Convert standard image value
			if (messageBoxImage.TryAsUserPromptStandardImage(out QuaneniaSoftware.Windows.Controls.UserPromptStandardImage standardImage))
			{
				return standardImage;
			}

			// Reached only for images outside the five mapped values and their aliases.
			throw new System.ArgumentException($"Value cannot be converted from {nameof(System.Windows.MessageBoxImage)} to {nameof(QuaneniaSoftware.Windows.Controls.UserPromptStandardImage)}.", nameof(messageBoxImage));
		}

		/// <summary>
		/// Converts a <see cref="System.Windows.MessageBoxResult"/> value to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value.
		/// </summary>
		/// <param name="messageBoxResult">The <see cref="System.Windows.MessageBoxResult"/> value to convert.</param>
		/// <returns>
		/// A <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value that represents the specified <see cref="System.Windows.MessageBoxResult"/> value.
		/// </returns>
		internal static QuaneniaSoftware.Windows.Controls.UserPromptStandardResult ToUserPromptStandardResult(this System.Windows.MessageBoxResult messageBoxResult)
		{
			// Convert standard result value
			if (messageBoxResult.TryAsUserPromptStandardResult(out QuaneniaSoftware.Windows.Controls.UserPromptStandardResult standardResult))
			{
				return standardResult;
			}

			// Reached for any result not listed in TryAsUserPromptStandardResult.
			throw new System.ArgumentException($"Value cannot be converted from {nameof(System.Windows.MessageBoxResult)} to {nameof(QuaneniaSoftware.Windows.Controls.UserPromptStandardResult)}.", nameof(messageBoxResult));
		}

		/// <summary>
		/// Converts a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value to a <see cref="System.Windows.MessageBoxResult"/> value if such a conversion exists.
		/// </summary>
		/// <param name="standardResult">The <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value to convert.</param>
		/// <param name="messageBoxResult">When this method returns, contains the converted <see cref="System.Windows.MessageBoxResult"/> value; otherwise, the default value of the type of this parameter.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value was successfully converted to a <see cref="System.Windows.MessageBoxResult"/> value; otherwise <c>false</c>.
		/// </returns>
		internal static bool TryAsMessageBoxResult(this QuaneniaSoftware.Windows.Controls.UserPromptStandardResult standardResult, out System.Windows.MessageBoxResult messageBoxResult)
		{
			// The arms yield a nullable so that null can mean "no equivalent" while None still
			// maps as a real value. Abort, Retry, Ignore, Close, Help and any other result fall to
			// the last arm.
			var equivalentMessageBoxResult = standardResult switch
			{
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.None => global::System.Windows.MessageBoxResult.None,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.OK => global::System.Windows.MessageBoxResult.OK,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Cancel => global::System.Windows.MessageBoxResult.Cancel,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Yes => global::System.Windows.MessageBoxResult.Yes,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.No => global::System.Windows.MessageBoxResult.No,
				_ => default(global::System.Windows.MessageBoxResult?),
			};
			if (equivalentMessageBoxResult != null)
			{
				messageBoxResult = equivalentMessageBoxResult.Value;
				return true;
			}

			// An out parameter must be assigned before returning, so callers get the default value
			// on failure.
			messageBoxResult = default;
			return false;
		}

		/// <summary>
		/// Converts a <see cref="System.Windows.MessageBoxButton"/> value to <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value if such a conversion exists.
		/// </summary>
		/// <param name="messageBoxButton">The <see cref="System.Windows.MessageBoxButton"/> value to convert.</param>
		/// <param name="standardButtons">When this method returns, contains the converted <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value; otherwise, the default value of the type of this parameter.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Windows.MessageBoxButton"/> value was successfully converted to an <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value; otherwise <c>false</c>.
		/// </returns>
		internal static bool TryAsUserPromptStandardButtons(this System.Windows.MessageBoxButton messageBoxButton, out QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons standardButtons)
		{
			// All four WPF MessageBoxButton members are covered. The last arm catches only
			// integers cast to the enum that name no member.
			var equivalentStandardButtons = messageBoxButton switch
			{
				global::System.Windows.MessageBoxButton.OK => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.OK,
				global::System.Windows.MessageBoxButton.OKCancel => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.OKCancel,
				global::System.Windows.MessageBoxButton.YesNo => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.YesNo,
				global::System.Windows.MessageBoxButton.YesNoCancel => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.YesNoCancel,
				_ => default(global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons?),
			};
			if (equivalentStandardButtons != null)
			{
				standardButtons = equivalentStandardButtons.Value;
				return true;
			}

			standardButtons = default;
			return false;
		}

		/// <summary>
		/// Converts a <see cref="System.Windows.MessageBoxImage"/> value to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardImage"/> value if such a conversion exists.
		/// </summary>
		/// <param name="messageBoxImage">The <see cref="System.Windows.MessageBoxImage"/> value to convert.</param>
		/// <param name="standardImage">When this method returns, contains the converted <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardImage"/> value; otherwise, the default value of the type of this parameter.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Windows.MessageBoxImage"/> value was successfully converted to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardImage"/> value; otherwise <c>false</c>.
		/// </returns>
		internal static bool TryAsUserPromptStandardImage(this System.Windows.MessageBoxImage messageBoxImage, out QuaneniaSoftware.Windows.Controls.UserPromptStandardImage standardImage)
		{
			// WPF's MessageBoxImage aliases share values with these members (Hand and Stop equal
			// Error, Exclamation equals Warning, Asterisk equals Information), so the aliases also
			// map here.
			var equivalentStandardImage = messageBoxImage switch
			{
				global::System.Windows.MessageBoxImage.None => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.None,
				global::System.Windows.MessageBoxImage.Error => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.Error,
				global::System.Windows.MessageBoxImage.Information => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.Information,
				global::System.Windows.MessageBoxImage.Question => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.Question,
				global::System.Windows.MessageBoxImage.Warning => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.Warning,
				_ => default(global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage?),
			};
			if (equivalentStandardImage != null)
			{
				standardImage = equivalentStandardImage.Value;
				return true;
			}

			standardImage = default;
			return false;
		}

		/// <summary>
		/// Converts a <see cref="System.Windows.MessageBoxResult"/> value to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value if such a conversion exists.
		/// </summary>
		/// <param name="messageBoxResult">The <see cref="System.Windows.MessageBoxResult"/> value to convert.</param>
		/// <param name="standardResult">When this method returns, contains the converted <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value; otherwise, the default value of the type of this parameter.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Windows.MessageBoxResult"/> value was successfully converted to a <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value; otherwise <c>false</c>.
		/// </returns>
		internal static bool TryAsUserPromptStandardResult(this System.Windows.MessageBoxResult messageBoxResult, out QuaneniaSoftware.Windows.Controls.UserPromptStandardResult standardResult)
		{
			// None maps to None and returns true, so a true result does not imply that a button
			// was pressed.
			var equivalentStandardResult = messageBoxResult switch
			{
				global::System.Windows.MessageBoxResult.None => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.None,
				global::System.Windows.MessageBoxResult.OK => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.OK,
				global::System.Windows.MessageBoxResult.Cancel => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Cancel,
				global::System.Windows.MessageBoxResult.Yes => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Yes,
				global::System.Windows.MessageBoxResult.No => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.No,
				_ => default(global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult?),
			};
			if (equivalentStandardResult != null)
			{
				standardResult = equivalentStandardResult.Value;
				return true;
			}

			standardResult = default;
			return false;
		}

		/// <summary>
		/// Initializes the builder with predefined options associated with exceptions.
		/// </summary>
		/// <param name="builder">The builder to initialize.</param>
		/// <param name="ex">The exception to show.</param>
		/// <param name="header">The header.</param>
		/// <returns>The builder with the predefined options associated with exceptions.</returns>
		public static QuaneniaSoftware.Windows.Controls.UserPromptBuilder ForException(this global::QuaneniaSoftware.Windows.Controls.UserPromptBuilder builder, global::System.Exception ex, string header = null)
		{
			// Validate arguments
			if (builder == null) throw new global::System.ArgumentNullException(nameof(builder));
			// Both checks run before the builder is touched, so a null argument leaves it
			// unchanged.
			if (ex == null) throw new global::System.ArgumentNullException(nameof(ex));

			// ex.ToString() holds the type, message, stack trace and inner exceptions. It is
			// computed once and shared by the clipboard text, the text box and the copy link, so
			// all three show the same string.
			var stackTrace = ex.ToString();
			// With no header given, the exception's short type name is used, for example
			// "InvalidOperationException" with no namespace.
			return
				builder
					.WithHeaderContent(header ?? ex.GetType().Name)
					.WithContent(ex.Message)
					.WithStandardButtons(global::QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.OK)
					.WithStatusImage(global::QuaneniaSoftware.Windows.Controls.UserPromptStandardImage.Error)
					.WithExpandedInformationHeaderText(global::QuaneniaSoftware.Products.Shared.SR.GetString(global::QuaneniaSoftware.Products.Shared.SRName.UIExceptionPromptToggleDetailsCollapsedText), global::QuaneniaSoftware.Products.Shared.SR.GetString(global::QuaneniaSoftware.Products.Shared.SRName.UIExceptionPromptToggleDetailsExpandedText))
					.WithExpandedInformationContentClipboardText(stackTrace)
					.WithExpandedInformationContent(userPromptControl =>
					{
						// Fresh elements are built on every call of this delegate, because a WPF
						// element can have only one parent.
						var textBox = new global::System.Windows.Controls.TextBox
						{
							// Read-only keeps the text selectable for copying without allowing
							// edits. MaxLines of 7 caps the box height, and the Auto scroll bars
							// set below reach the rest.
							IsReadOnly = true,
							MaxLines = 7,
							Text = stackTrace,
						};
						textBox.SetValue(global::System.Windows.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty, global::System.Windows.Controls.ScrollBarVisibility.Auto);
						textBox.SetValue(global::System.Windows.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty, global::System.Windows.Controls.ScrollBarVisibility.Auto);
						// The one-way binding makes the box follow the prompt's tray background,
						// including later changes to it.
						textBox.BindToProperty(global::System.Windows.Controls.TextBox.BackgroundProperty, userPromptControl, global::QuaneniaSoftware.Windows.Controls.UserPromptControl.TrayBackgroundProperty, global::System.Windows.Data.BindingMode.OneWay);
						global::QuaneniaSoftware.Windows.Themes.ThemeProperties.SetUseBackgroundStates((global::System.Windows.DependencyObject)textBox, false);

						// Target makes the label's access key move focus to the text box. Zero
						// padding lines the label text up with the box edge.
						var label = new global::System.Windows.Controls.Label
						{
							Content = global::QuaneniaSoftware.Products.Shared.SR.GetString(global::QuaneniaSoftware.Products.Shared.SRName.UIExceptionPromptDetailsLabelText),
							FontWeight = global::System.Windows.FontWeights.Bold,
							HorizontalAlignment = global::System.Windows.HorizontalAlignment.Left,
							Padding = new global::System.Windows.Thickness(0, 0, 0, 0),
							Target = textBox,
						};

						var copyTextBlock = new global::System.Windows.Controls.TextBlock(new global::System.Windows.Documents.Hyperlink(new global::System.Windows.Documents.Run(global::QuaneniaSoftware.Products.Shared.SR.GetString(global::QuaneniaSoftware.Products.Shared.SRName.UIExceptionPromptCopyElementText)))
						{
							Command = new global::QuaneniaSoftware.Windows.Input.DelegateCommand<object>(p => global::System.Windows.Clipboard.SetText(stackTrace)),
						});
						// Set before the link is added to the DockPanel, which reads this value to
						// place it on the right.
						copyTextBlock.SetValue(global::System.Windows.Controls.DockPanel.DockProperty, global::System.Windows.Controls.Dock.Right);

						return new global::System.Windows.Controls.StackPanel
						{
							Children =
							{
								new global::System.Windows.Controls.DockPanel
								{
									// The copy link must be added before the label: a DockPanel
									// fills the leftover space with its last child, so the label
									// takes whatever width the right-docked link leaves.
									Children =
									{
										copyTextBlock,
										label,
									},
									Margin = new global::System.Windows.Thickness(3),
								},
								textBox,
							},
						};
					});
		}

		/// <summary>
		/// Returns the UI text on a UI button for this standard result.
		/// </summary>
		/// <param name="standardResult">The standard result to evaluate.</param>
		/// <returns>A string value representing the UI button text.  Returns <see langword="null" /> for none, custom button, or unrecognized standard button values.</returns>
		public static string ToUIButtonText(this QuaneniaSoftware.Windows.Controls.UserPromptStandardResult standardResult)
		{
			// Values at or above 10000 return null before the switch, so no localized lookup is
			// made for them.
			if ((int)standardResult >= 10000) return null;

			// None, CustomButton and any unlisted value give null, so callers must cope with a
			// missing caption.
			return standardResult switch
			{
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Abort => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonAbortText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Cancel => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonCancelText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Close => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonCloseText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.CustomButton => null,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Help => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonHelpText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Ignore => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonIgnoreText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.No => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonNoText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.None => null,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.OK => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonOKText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Retry => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonRetryText),
				QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Yes => QuaneniaSoftware.Products.Shared.SR.GetString(QuaneniaSoftware.Products.Shared.SRName.UIDialogButtonYesText),
				_ => null,
			};
		}

		/// <summary>
		/// Converts an individual <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> enumeration to the corresponding <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> enumeration.
		/// </summary>
		/// <param name="individualButton">The individual <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value.</param>
		/// <returns>
		/// The corresponding <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardResult"/> value for the specified individual <see cref="QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons"/> value.
		/// </returns>
		internal static QuaneniaSoftware.Windows.Controls.UserPromptStandardResult ToResult(QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons individualButton)
		{
			// Expects exactly one flag. A combined value, such as Yes together with No, matches no
			// arm and comes back as None.
			return individualButton switch
			{
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Abort => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Abort,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Cancel => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Cancel,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Close => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Close,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Help => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Help,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Ignore => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Ignore,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.No => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.No,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.OK => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.OK,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Retry => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Retry,
				QuaneniaSoftware.Windows.Controls.UserPromptStandardButtons.Yes => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.Yes,
				_ => global::QuaneniaSoftware.Windows.Controls.UserPromptStandardResult.None,
			};
		}
	}
}
