/*
 * Names byte size units, from bytes up to exabytes.
 */
using System.Windows.Forms;

namespace AppGlobals {
    /// <summary>
    /// Values run from Bytes = 1 to Exabytes = 7, so zero matches no named unit.
    /// </summary>
    public enum ByteUnits { Bytes = 1, Kilobytes, Megabytes, Gigabytes, Terabytes, Petabytes, Exabytes }
}
