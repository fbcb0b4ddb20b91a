using System;
using Ralsatra.ApplicationFramework.Internationalization;

namespace Ralsatra.Theme.Utility
{
    #region class declaration

    /// <summary>
    /// Class that represents a single Warning (<see cref="MessagePriority.Warning"/>) message item. 
    /// </summary>
    [Serializable]
    public class WarningMessageItem : MessageItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WarningMessageItem"/> class by <see cref="RalsatraMessageBase"/> message instance.
        /// and <see cref="MessagePriority"/> set as <see cref="MessagePriority.Warning"/>.
        /// </summary>
        /// <param name="ralsatraMessage">Message instance.</param>
        public WarningMessageItem(RalsatraMessageBase ralsatraMessage) : base(ralsatraMessage, MessagePriority.Warning) { }

        #endregion

        /// <summary>
        /// Gets the URI of the message icon which shows in UI.
        /// </summary>
        /// <value>The URI of the message icon.</value>
        public override Uri IconUri
        {
            // Every read constructs a new Uri. The constant has to be an absolute URI, because the
            // single-string Uri constructor rejects relative strings with UriFormatException.
            get { return new Uri(UIResourceUris.WARNING_MESSAGE_ICON_URI); }
        }
    }
}
