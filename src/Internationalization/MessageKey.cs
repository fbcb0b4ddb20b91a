using System;
using System.Resources;

namespace Ralsatra.ApplicationFramework.Internationalization
{
    /// <summary>
    /// Identifies a message: its numeric ID and the resource that holds its text.
    /// </summary>
    [Serializable]
    public class MessageKey
    {
        private readonly ResourceManager resourceManager;
        private readonly string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageKey"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager that holds the message text.</param>
        /// <param name="name">The name of the resource.</param>
        /// <param name="id">The message ID.</param>
        public MessageKey(ResourceManager resourceManager, string name, int id)
        {
            this.resourceManager = resourceManager;
            this.name = name;
            Id = id;
        }

        /// <summary>
        /// Gets the message ID.
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Gets the message text for the current UI culture.
        /// </summary>
        public string Text
        {
            get { return this.resourceManager.GetString(this.name); }
        }
    }
}
