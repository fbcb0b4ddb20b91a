/*
 * Turns a FlowDocument into a single FormattedText that keeps each run's font, size, brush,
 * stretch and decorations. GetText builds the plain string from the runs and paragraph ends that
 * GetRunsAndParagraphs yields. Convert then walks that same sequence again to apply each run's
 * formatting at the matching character offsets, so both must visit the elements in the same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Ralsatra.Theme.Converters
{
    [ValueConversion(typeof(FlowDocument), typeof(FormattedText))]
    public class FlowDocumentToFormattedTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var doc = value as FlowDocument;
            if (doc == null)
                return null;

            var ftext = new FormattedText(GetText(doc), CultureInfo.CurrentUICulture, doc.FlowDirection,
                new Typeface(doc.FontFamily, doc.FontStyle, doc.FontWeight, doc.FontStretch), doc.FontSize, doc.Foreground);

            // index is the offset into the GetText string; e.g. a paragraph with runs "Hi" and
            // "there" followed by a paragraph with "x" places the runs at 0–2 and 2–7, the
            // two-character Windows newline at 7–9 and "x" at 9–10.
            var index = 0;
            foreach (var element in GetRunsAndParagraphs(doc))
            {
                var run = element as Run;
                if (run == null) // Paragraph
                {
                    index += Environment.NewLine.Length;
                    continue;
                }
 
                var length = run.Text.Length;
                ftext.SetFontFamily(run.FontFamily, index, length);
                ftext.SetFontStyle(run.FontStyle, index, length);
                ftext.SetFontWeight(run.FontWeight, index, length);
                ftext.SetFontSize(run.FontSize, index, length);
                ftext.SetForegroundBrush(run.Foreground, index, length);
                ftext.SetFontStretch(run.FontStretch, index, length);
                ftext.SetTextDecorations(run.TextDecorations, index, length);
                index += length;
            }

            return ftext;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static IEnumerable<TextElement> GetRunsAndParagraphs(FlowDocument doc)
        {
            // GetNextContextPosition returns null past the end, which the null check stops on;
            // only element-end positions are used, so each element is reported once, after its
            // content.
            for (var position = doc.ContentStart; position != null && position.CompareTo(doc.ContentEnd) <= 0; position = position.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (position.GetPointerContext(LogicalDirection.Forward) != TextPointerContext.ElementEnd)
                    continue;

                var run = position.Parent as Run;
                if (run != null)
                {
                    yield return run;
                    continue;
                }

                // Ends of other elements such as Span or Section are skipped, so the runs inside
                // them still count but those elements add no characters.
                var para = position.Parent as Paragraph;
                if (para != null)
                    yield return para;
            }
        }

        private static string GetText(FlowDocument doc)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TextElement element in GetRunsAndParagraphs(doc))
            {
                Run run = element as Run;
                sb.Append((run == null) ?
                          Environment.NewLine :
                          run.Text);
            }
            return sb.ToString();
        }
    }
}
