using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Ralsatra.ApplicationFramework.Internationalization;

namespace Ralsatra.Theme.Utility
{
    /// <summary>
    /// Class that represents a single message item. 
    /// Decendants of this class represent messages of various type.
    /// </summary>
    [Serializable]
    public abstract class MessageItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageItem"/> class.
        /// <see cref="MessagePriority"/> is set to <see cref="MessagePriority.None"/>;
        /// </summary>
        protected MessageItem()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageItem"/> class.
        /// <see cref="MessagePriority"/> is set to <see cref="MessagePriority.None"/>;
        /// </summary>
        /// <param name="ralsatraMessage">Message instance.</param>
        protected MessageItem(RalsatraMessageBase ralsatraMessage)
            : this(ralsatraMessage, MessagePriority.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageItem"/> class.
        /// </summary>
        /// <param name="ralsatraMessage">Message instance.</param>
        /// <param name="priority">Message priority.</param>
        protected MessageItem(RalsatraMessageBase ralsatraMessage, MessagePriority priority)
        {
            // No null check is made here. A null message is stored as given and fails only when
            // ItemId, equality, hashing or a message text property reads it.
            RalsatraMessage = ralsatraMessage;
            Priority = priority;
        }

        /// <summary>
        /// Gets the identifier of the item.
        /// </summary>
        /// <value>The item identifier.</value>
        public string ItemId
        {
            // Equality and hashing rest only on this string. Two items with the same message ID
            // are therefore equal even if their priority or text differ. The invariant culture
            // keeps the string identical under any current culture. RalsatraMessage must be
            // non-null when this is read. The parameterless constructor leaves it null, and
            // reading this then throws NullReferenceException.
            get { return RalsatraMessage.MessageId.Id.ToString(CultureInfo.InvariantCulture); }
        }

        private RalsatraMessageBase ralsatraMessage;
        /// <summary>
        /// Gets the Ralsatra formatted message instance which message item holds.
        /// </summary>
        /// <value>The message.</value>
        public RalsatraMessageBase RalsatraMessage
        {
            get { return this.ralsatraMessage; }
            protected set { this.ralsatraMessage = value; }
        }

        private MessagePriority priority;
        /// <summary>
        /// Gets the message priority.
        /// </summary>
        /// <value>The message priority.</value>
        public MessagePriority Priority
        {
            get { return this.priority; }
            protected set { this.priority = value; }
        }

        /// <summary>
        /// Gets the URI of the message icon which shows in UI.
        /// </summary>
        /// <value>The URI of the message icon.</value>
        public abstract Uri IconUri { get; }

        /// <summary>
        /// Gets the message text carried by message item.
        /// </summary>
        /// <value>Message text.</value>
        public string MessageOnly
        {
            get { return RalsatraMessage.ToString(); }
        }

        /// <summary>
        /// Gets the message text of message item, with ID of the message.
        /// </summary>
        /// <value>Message text with ID.</value>
        public string MessageWithId
        {
            get { return RalsatraMessage.ToStringWithId(); }
        }

        /// <summary>
        /// Gets the message text for GUI representation of the message item.
        /// </summary>
        /// <value>Message text for GUI.</value>
        public string MessageUIWithId
        {
            get { return RalsatraMessage.ToStringUIWithId(); }
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> instance to compare with this object instance.</param>
        /// <returns>True if message items have the same item identifier. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Any subclass passes this test, so an InfoMessageItem and an ErrorMessageItem holding
            // message ID 42 compare equal.
            MessageItem otherMessageItem = obj as MessageItem;
            if (otherMessageItem == null)
            {
                return false;
            }
            // String == compares contents ordinally, so "42" equals "42" even when the strings are
            // separate instances.
            return this.ItemId == otherMessageItem.ItemId;
        }

        /// <summary>
        /// Determines whether the specified <see cref="MessageItem"/> is equal to the other <see cref="MessageItem"/>.
        /// </summary>
        /// <param name="otherMessageItem">Other <see cref="MessageItem"/>.</param>
        /// <returns>True if message items have the same item identifier. Otherwise false.</returns>
        public bool Equals(MessageItem otherMessageItem)
        {
            if (otherMessageItem == null)
            {
                return false;
            }
            return this.ItemId == otherMessageItem.ItemId;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="leftMessageItem">The left message name.</param>
        /// <param name="rightMessageItem">The right message name.</param>
        /// <returns>True if message items have the same item identifier. Otherwise false.</returns>
        public static bool operator ==(MessageItem leftMessageItem, MessageItem rightMessageItem)
        {
            // Checked first so that two nulls compare equal, and so the same instance returns true
            // without reading ItemId.
            if (ReferenceEquals(leftMessageItem, rightMessageItem))
            {
                return true;
            }
            // A null operand equals only another null, and this also keeps ItemId from being read
            // on a null reference.
            if (ReferenceEquals(leftMessageItem, null) || ReferenceEquals(rightMessageItem, null))
            {
                return false;
            }
            return leftMessageItem.ItemId == rightMessageItem.ItemId;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="leftMessageItem">The left message name.</param>
        /// <param name="rightMessageItem">The right message name.</param>
        /// <returns>True if message items do not have the same item identifier. Otherwise false.</returns>
        public static bool operator !=(MessageItem leftMessageItem, MessageItem rightMessageItem)
        {
            // Defined through == so the null handling stays in one place.
            return !(leftMessageItem == rightMessageItem);
        }

        /// <summary>
        /// Returns hashcode of the object.
        /// </summary>
        /// <returns>Hash code based on the item identifier.</returns> 
        public override int GetHashCode()
        {
            // Hashes the same string that Equals compares, so equal items always share a hash
            // code. Replacing RalsatraMessage changes the hash, so it must not be replaced while
            // the item is used as a key in a hash set or dictionary.
            return this.ItemId.GetHashCode();
        }
    }
}
