using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Ralsatra.Theme.Converters;
using Ralsatra.Theme.Utility;

namespace Ralsatra.Theme.Controls
{
    /// <summary>
    /// Provides rendering capabilities for the properties of a FormattedText object.
    /// The string has to be an RTF type string.
    /// </summary>
    public class FormattedTextElement : FrameworkElement
    {
        /// <summary>
        /// Gets or sets the FormattedText of this FormattedTextElement.
        /// </summary>
        private FormattedText formattedText;

        /// <summary>
        /// Gets or sets a value indicating the flow document to formatted text converter.
        /// </summary>
        private static readonly FlowDocumentToFormattedTextConverter FlowDocumentToFormattedTextConverter;

        /// <summary>
        /// Used first in OnTextChanged to turn the RTF string into a FlowDocument, which
        /// FlowDocumentToFormattedTextConverter then turns into the FormattedText that is drawn.
        /// </summary>
        private static readonly StringToFlowDocumentConverter RtfStringToFlowDocumentConverter;

        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(FormattedTextElement),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender,
                OnTextChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="FormattedTextElement"/> class.
        /// </summary>
        public FormattedTextElement()
        {
        }

        /// <summary>
        /// Initializes static members of the <see cref="FormattedTextElement"/> class.
        /// </summary>
        static FormattedTextElement()
        {
            // Both converters are built once and shared by every instance, so they must keep no
            // per-call state.
            FlowDocumentToFormattedTextConverter = new FlowDocumentToFormattedTextConverter();
            RtfStringToFlowDocumentConverter = new StringToFlowDocumentConverter();
        }

        /// <summary>
        /// Handles any change of the Text dependency property.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods.",
            Justification = "No need to check the value of 'd'.")]
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = d as FormattedTextElement;

            // A null Text drops the previous formattedText, so the default rendering is used.
            if (owner != null && e.NewValue == null)
            {
                owner.formattedText = null;
            }
            else if (owner != null)
            {
                // The RTF is parsed with the current UI culture; the result is cast to
                // FlowDocument without a check, so the converter must return one.
                var doc = (FlowDocument)RtfStringToFlowDocumentConverter.Convert(e.NewValue, typeof(FlowDocument), null, CultureInfo.CurrentUICulture);

                // Only the cached field changes here; redraw comes from the AffectsRender flag on
                // TextProperty.
                owner.formattedText = (FormattedText)FlowDocumentToFormattedTextConverter.Convert(doc, typeof(FormattedText), null, CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Gets or sets the string to create a FormattedText from. This has to be RTF type string.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Overrides the default measurement logic of Control to return the TextWidth and the TextHeight
        /// of the associated FormattedText property.  If no FormattedText property is set this does the default
        /// measurement as implemented by control.
        /// </summary>
        /// <param name="availableSize">The available size that parent can give to the child.</param>
        /// <returns>The maximum size that the child element can occupy.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // The size is the text's own width and height, whatever space the parent offers.
            if (this.formattedText != null)
            {
                return new Size(this.formattedText.Width, this.formattedText.Height);
            }

            // Until some non-null Text has been converted, the element measures like a plain
            // FrameworkElement.
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Called when the target should be rendered.  Overrides the default
        /// renderer to render the FormattedText.  If no valid FormattedText is specified
        /// then the default rendering is used.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            ParameterValidation.CheckNotNull(drawingContext);

            if (this.formattedText == null)
            {
                base.OnRender(drawingContext);
                return;
            }

            // The text is drawn from the top-left corner, with no padding or alignment applied.
            drawingContext.DrawText(this.formattedText, new Point(0, 0));
        }
    }
}
