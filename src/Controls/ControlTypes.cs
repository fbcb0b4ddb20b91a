/*
 * Declares enums for ellipsis placement and traffic-light states, plus a contract for reading and
 * writing text in a FlowDocument.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ralsatra.Theme.Controls
{
	public enum EllipsisPlacement
	{
		Left,
		Center,
		Right
	}

	public enum TrafficLightState
	{
		Inactive,
		Green,
		Yellow,
		Red
	}

	public interface IRichTextBoxTextFormatter
	{
		/// <summary>
		/// Returns the document's content as a string.
		/// </summary>
		string GetText(FlowDocument flowDocument);

		void SetText(FlowDocument flowDocument, string text);
	}
}
