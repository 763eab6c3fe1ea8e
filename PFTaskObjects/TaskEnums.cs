using System.Diagnostics;

namespace PFTaskObjects
{
    /// <summary>
    /// The kind of work a task does. A new task has NotSpecified.
    /// </summary>
    public enum enTaskType
    {
        NotSpecified = 0
    }

    /// <summary>
    /// The window a task's program starts in; each member takes the value of the matching
    /// ProcessWindowStyle member, as PFProcessWindowStyle does.
    /// </summary>
    public enum enWindowStyle
    {
        Hidden = ProcessWindowStyle.Hidden,
        Maximized = ProcessWindowStyle.Maximized,
        Minimized = ProcessWindowStyle.Minimized,
        Normal = ProcessWindowStyle.Normal
    }
}
