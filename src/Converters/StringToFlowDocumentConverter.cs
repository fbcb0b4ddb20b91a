using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using Ralsatra.Theme.Resources;

namespace Ralsatra.Theme.Converters
{
    [ValueConversion(typeof(string), typeof(FlowDocument))]
    public class StringToFlowDocumentConverter : IValueConverter
    {
        private const string RootBeginTag = "<Root>";
        private const string RootEndTag = "</Root>";
        private const string XamlNameSpace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly FontFamily DefaultFont;
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isSimpleString = false;

            /* At this point (opening flow document) we can ensure that the markup is valid according to our limited XAML specifications.
            * Simple text values (without any inlines) in <bpRunDataItem> and <bpRunExecutionDataItem> elements are misinterpreted by the XmlReader
            * and never result in XamlParseExceptions. Thus, we have to make sure that each markup converts to a valid xaml string. 
            */

            var sourceString = (string)value;
            var markup = sourceString;
            var flowDocument = (FlowDocument)parameter;

            // A document passed as the converter parameter is filled in place and returned.
            // Without one, a new Arial 12 document is made.
            flowDocument = flowDocument ?? new FlowDocument {FontFamily = DefaultFont, FontSize = 12};
            // The range spans the whole content, so loading into it replaces whatever the document
            // held.
            var range = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);

            var nameSpace = (XNamespace)XamlNameSpace;
            markup = RootBeginTag + markup + RootEndTag;

            try
            {
                // Replace Ampersand with corresponding unicode value to escape this character so XML document can be properly loaded
                markup = markup.Replace("&", Labels.Conversion_AmpersAnd);
                var xml = XDocument.Parse(markup, LoadOptions.PreserveWhitespace);
                // Markup with no child elements is plain text and takes the CDATA path below.
                if (xml.Root.HasElements)
                {

                    var workDoc = new XDocument();
                    // Only element children move into the Section. Text lying directly between
                    // them is not copied.
                    var workElement = new XElement(nameSpace + "Section", new XAttribute(XNamespace.Xmlns + "x", XamlNameSpace), xml.Root.Elements());

                    workDoc.Add(workElement);
                    markup = workDoc.ToString(SaveOptions.DisableFormatting).Replace(RootBeginTag, string.Empty);
                }
                else
                {
                    isSimpleString = true;
                }
            }
            catch (XmlException)
            {
                isSimpleString = true;
            }

            if (isSimpleString)
            {
                // The untouched input is used, so neither the Root wrapper nor the ampersand
                // substitution reaches the text. CDATA keeps characters such as "<" as literal
                // text. A null source gives an empty paragraph.
                markup = sourceString ?? string.Empty;
                var workDoc = new XDocument();
                var workElement = new XElement(nameSpace + "Section", new XAttribute(XNamespace.Xmlns + "x", XamlNameSpace),
                                               new XElement(nameSpace + "Paragraph", new XCData(markup)));
                workDoc.Add(workElement);
                markup = workDoc.ToString(SaveOptions.DisableFormatting).Replace(RootBeginTag, string.Empty);
            }

            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(markup)))
            {
                try
                {
                    range.Load(ms, DataFormats.Xaml);
                }
                catch (XamlParseException)
                {
                    // A failed Load may have read part of the stream, so it is rewound and the
                    // same markup is shown as plain text.
                    ms.Position = 0;
                    range.Load(ms, DataFormats.Text);
                }
            }

            return flowDocument;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var doc = (FlowDocument)value;
            var new_range = new TextRange(doc.ContentStart, doc.ContentEnd);
            using (var ms = new MemoryStream())
            {
                // The whole document is saved as XAML and decoded as UTF-8, the encoding Convert
                // loads with.
                new_range.Save(ms, DataFormats.Xaml);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static StringToFlowDocumentConverter()
        {
            DefaultFont = (FontFamily)new FontFamilyConverter().ConvertFrom("Arial");
        }
    }
}
