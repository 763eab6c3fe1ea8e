/*
 * Each value equals its ProcessWindowStyle counterpart, so PFProcess.Run can cast the chosen style
 * straight to it.
 */
using System.Diagnostics;

namespace PFProcessObjects
{
    public enum PFProcessWindowStyle
    {
        Hidden = ProcessWindowStyle.Hidden,
        Maximized = ProcessWindowStyle.Maximized,
        Minimized = ProcessWindowStyle.Minimized,
        Normal = ProcessWindowStyle.Normal
    }
}
