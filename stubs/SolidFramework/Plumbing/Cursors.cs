// Stand-in for the SolidFramework PDF SDK: UI helpers (wait cursor, dialog centring).
using System;
using System.Windows.Forms;

namespace SolidFramework.Plumbing
{
    // Shows the wait cursor while alive.
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor previous = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = previous;
        }
    }

    // Centres the message boxes shown while alive on the owner; Windows Forms on Mono centres them already.
    public sealed class CenterDialog : IDisposable
    {
        public CenterDialog(IWin32Window owner)
        {
        }

        public void Dispose()
        {
        }
    }
}
