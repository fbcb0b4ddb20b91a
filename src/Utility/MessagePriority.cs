/*
 * Lists message levels from None to Error; an unset MessagePriority defaults to None.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace Ralsatra.Theme.Utility
{
	public enum MessagePriority
	{
		None,
		Information,
		Warning,
		ValidationError,
		Error
	}
}
