/*
 * Adapts StringToFlowDocumentConverter to the rich text box formatter interface, turning a
 * FlowDocument into text and back.
 */
using System.Globalization;
using System.Text;
using Ralsatra.Theme.Converters;
using System.Windows.Documents;

namespace Ralsatra.Theme.Controls
{
	public class XamlFormatter : IRichTextBoxTextFormatter
	{
		#region Private Fields

		/// <summary>
		/// One converter instance is shared by every formatter.
		/// </summary>
		private static readonly StringToFlowDocumentConverter _converter = new StringToFlowDocumentConverter();

		#endregion

		#region Public Methods

		public string GetText(FlowDocument flowDocument)
		{
			return (string) _converter.ConvertBack(flowDocument, typeof (string), null, CultureInfo.CurrentUICulture);
		}

		public void SetText(FlowDocument flowDocument, string text)
		{
			// The converter's return value is discarded; flowDocument is handed over as the
			// converter parameter.
			_converter.Convert(text, typeof (FlowDocument), flowDocument, CultureInfo.CurrentUICulture);
		}

		#endregion
	}
}
