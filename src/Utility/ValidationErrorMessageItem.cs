using System;
using System.Diagnostics.CodeAnalysis;
using Ralsatra.ApplicationFramework.Internationalization;

namespace Ralsatra.Theme.Utility
{
    #region class declaration

    /// <summary>
    /// Class that represents a single Validation Error (<see cref="MessagePriority.ValidationError"/>) message item.
    /// </summary>
    [Serializable]
    public class ValidationErrorMessageItem : MessageItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationErrorMessageItem"/> class by <see cref="RalsatraMessageBase"/> message instance.
        /// and <see cref="MessagePriority"/> set as <see cref="MessagePriority.ValidationError"/>.
        /// </summary>
        /// <param name="ralsatraMessage">Message instance.</param>
        public ValidationErrorMessageItem(RalsatraMessageBase ralsatraMessage) : base(ralsatraMessage, MessagePriority.ValidationError) { }

        #endregion

        /// <summary>
        /// Gets the URI of the message icon which shows in UI.
        /// </summary>
        /// <value>The URI of the message icon.</value>
        public override Uri IconUri
        {
            // A fresh Uri is created on every read rather than cached. The constant must be an
            // absolute URI, because the single-string Uri constructor throws UriFormatException
            // for relative or malformed input.
            get { return new Uri(UIResourceUris.VALIDATION_ERROR_MESSAGE_ICON_URI); }
        }
    }
}
