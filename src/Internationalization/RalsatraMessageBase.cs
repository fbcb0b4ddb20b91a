using System;
using System.Globalization;

namespace Ralsatra.ApplicationFramework.Internationalization
{
    /// <summary>
    /// A message built from a <see cref="MessageKey"/>: its text, with or without its ID.
    /// </summary>
    [Serializable]
    public class RalsatraMessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RalsatraMessageBase"/> class.
        /// </summary>
        /// <param name="messageId">The key of the message.</param>
        public RalsatraMessageBase(MessageKey messageId)
        {
            MessageId = messageId;
        }

        /// <summary>
        /// Gets the key of the message.
        /// </summary>
        public MessageKey MessageId { get; }

        /// <summary>
        /// Returns the message text.
        /// </summary>
        public override string ToString()
        {
            return MessageId.Text;
        }

        /// <summary>
        /// Returns the message text after its ID, as in "42: text".
        /// </summary>
        public string ToStringWithId()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", MessageId.Id, ToString());
        }

        /// <summary>
        /// Returns the message text for the UI, its ID behind it, as in "text (42)".
        /// </summary>
        public string ToStringUIWithId()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", ToString(), MessageId.Id);
        }
    }
}
