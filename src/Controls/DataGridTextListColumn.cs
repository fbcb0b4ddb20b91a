using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Ralsatra.Theme.Controls
{
    /// <summary>
    /// Extension to the DataGridTextColumn that allows to set a Text to each Row.
    /// </summary>
    public class DataGridTextListColumn : DataGridTextColumn
    {
        /// <summary>
        /// Indicates a change of the header caption list.
        /// </summary>
        private EventHandler<EventArgs> headerCaptionListChanged;

        /// <summary>
        /// Identifies the HeaderCaptionList dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderCaptionListProperty = DependencyProperty.Register(
            nameof(HeaderCaptionList),
            typeof(IList<object>),
            typeof(DataGridTextListColumn),
            new PropertyMetadata(OnHeaderCaptionListChanged));

        /// <summary>
        /// Identifies the ListBindingName dependency property.
        /// </summary>
        public static readonly DependencyProperty ListBindingNameProperty = DependencyProperty.Register(
            nameof(ListBindingName),
            typeof(string),
            typeof(DataGridTextListColumn),
            null);

        /// <summary>
        /// Initializes a new instance of the DataGridTextListColumn class.
        /// </summary>
        public DataGridTextListColumn()
            : base()
        {
            // Set column to hide per default.
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Indicates a change of the header caption list.
        /// </summary>
        internal event EventHandler<EventArgs> HeaderCaptionChanged
        {
            // This is a lock-free add. The delegate is combined from a snapshot, and the swap only
            // succeeds when the field still holds that snapshot; otherwise it retries with the
            // value another thread stored in between.
            add
            {
                var handler = this.headerCaptionListChanged;
                EventHandler<EventArgs> prevHandler;

                do
                {
                    prevHandler = handler;
                    var d = (EventHandler<EventArgs>)Delegate.Combine(prevHandler, value);

                    handler = Interlocked.CompareExchange(ref this.headerCaptionListChanged, d, prevHandler);
                }
                while (handler != prevHandler);
            }

            // Removal uses the same compare-and-swap loop. Removing a handler that was never added
            // leaves the list unchanged.
            remove
            {
                var handler = this.headerCaptionListChanged;
                EventHandler<EventArgs> prevHandler;

                do
                {
                    prevHandler = handler;
                    var d = (EventHandler<EventArgs>)Delegate.Remove(prevHandler, value);

                    handler = Interlocked.CompareExchange(ref this.headerCaptionListChanged, d, prevHandler);
                }
                while (handler != prevHandler);
            }
        }

        /// <summary>
        /// Gets or sets the text that is displayed upon column expand.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "HE: This property must be set from the ResultTableDataGrid.")]
        public IList<object> HeaderCaptionList
        {
            get { return (IList<object>)GetValue(HeaderCaptionListProperty); }
            set { SetValue(HeaderCaptionListProperty, value); }
        }

        /// <summary>
        /// Handles changes to the HeaderCaptionList dependency property.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
        private static void OnHeaderCaptionListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Notify listeners that the header caption list has changed.
            var handler = ((DataGridTextListColumn)d).headerCaptionListChanged;

            // The field is copied into a local first, so a handler removed on another thread
            // between the check and the call cannot cause a null call.
            if (handler != null)
            {
                handler(d, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the binding property that is used when the HeaderCaptionList is empty.
        /// </summary>
        public string ListBindingName
        {
            // This plain string has no change callback, so setting it raises no
            // HeaderCaptionChanged.
            get { return (string)GetValue(ListBindingNameProperty); }
            set { SetValue(ListBindingNameProperty, value); }
        }
    }
}
