using System;
using System.Diagnostics.CodeAnalysis;
using Ralsatra.ApplicationFramework.Internationalization;

namespace Ralsatra.Theme.Utility
{
    #region class declaration

    /// <summary>
    /// Class that represents a single Information (<see cref="MessagePriority.Information"/>) message item.
    /// </summary>
    [Serializable]
    public class InfoMessageItem : MessageItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InfoMessageItem"/> class by <see cref="RalsatraMessageBase"/> message instance.
        /// and <see cref="MessagePriority"/> set as <see cref="MessagePriority.Information"/>.
        /// </summary>
        /// <param name="ralsatraMessage">Message instance.</param>
        public InfoMessageItem(RalsatraMessageBase ralsatraMessage) : base(ralsatraMessage, MessagePriority.Information) { }

        #endregion

        /// <summary>
        /// Gets the URI of the message icon which shows in UI.
        /// </summary>
        /// <value>The URI of the message icon.</value>
        public override Uri IconUri
        {
            // Each read builds a new Uri, so two reads never return the same instance. The
            // single-string Uri constructor throws UriFormatException for a relative string, so
            // the constant must hold an absolute URI.
            get { return new Uri(UIResourceUris.INFO_MESSAGE_ICON_URI); }
        }
    }
}
