using System;
using System.Diagnostics.CodeAnalysis;
using Ralsatra.ApplicationFramework.Internationalization;

namespace Ralsatra.Theme.Utility
{
    #region class declaration

    /// <summary>
    /// Class that represents a single Application Error (<see cref="MessagePriority.Error"/>) message item.
    /// </summary>
    [Serializable]
    public class ErrorMessageItem : MessageItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorMessageItem"/> class by <see cref="RalsatraMessageBase"/> message instance.
        /// and <see cref="MessagePriority"/> set as <see cref="MessagePriority.Error"/>.
        /// </summary>
        /// <param name="ralsatraMessage">Message instance.</param>
        public ErrorMessageItem(RalsatraMessageBase ralsatraMessage) : base(ralsatraMessage, MessagePriority.Error) { }

        #endregion

        /// <summary>
        /// Gets the URI of the message icon which shows in UI.
        /// </summary>
        /// <value>The URI of the message icon.</value>
        public override Uri IconUri
        {
            // Every read returns a new Uri instance. The constant has to be absolute, since the
            // single-string Uri constructor throws UriFormatException when given a relative
            // string.
            get { return new Uri(UIResourceUris.ERROR_MESSAGE_ICON_URI); }
        }
    }
}
