namespace Ralsatra.Theme.AttachedBehaviors
{
    using System;

    /// <summary>
    /// Defines the event args raised when a drag selection has finished.
    /// </summary>
    public class DragSelectionFinishedEventArgs : EventArgs
    {
    }
}
