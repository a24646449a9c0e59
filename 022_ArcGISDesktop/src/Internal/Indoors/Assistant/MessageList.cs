/*
 * Collects text lines and renders them as a Markdown bullet list under an optional title. Example:
 * title T with messages a and b renders T, a blank line, then "* a" and "* b", each ending in a
 * newline. An empty title renders only the bullets.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    internal class MessageList
    {
        private string TitleMessage;
        private List<string> Messages = [];

        internal MessageList(string title)
        {
            TitleMessage = title;
        }

        /// <summary>
        /// Keeps the passed list itself rather than a copy, so later adds also change the caller's
        /// list. No title is set.
        /// </summary>
        internal MessageList(List<string> messages)
        {
            Messages = messages;
            TitleMessage = "";
        }

        internal void AddMessage(string message)
        {
            Messages.Add(message);
        }

        internal void AppendMessages(MessageList messageList)
        {
            // Copies only the other list's lines; its title is dropped.
            Messages.AddRange(messageList.Messages);
        }

        internal bool HasMessages()
        {
            return Messages.Count > 0;
        }

        internal int MessageCount()
        {
            return Messages.Count;
        }

        internal string GenerateMessage()
        {
            return CreateBulletListMessage();
        }

        private string GetTitleMessage()
        {
            return !string.IsNullOrEmpty(TitleMessage) ? TitleMessage + "\n\n" : string.Empty;
        }
        private string CreateBulletListMessage()
        {
            var message = GetTitleMessage();
            foreach (var item in Messages)
            {
                message += "* " + item + "\n";
            }
            return message;
        }
    }
}
