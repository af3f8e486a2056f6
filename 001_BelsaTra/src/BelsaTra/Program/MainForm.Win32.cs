/*
 * Declares the Win32 functions this part of MainForm calls directly: clipboard, global memory, GDI
 * device contexts and bitmaps, and SendMessage. They are raw P/Invoke signatures, so handles come
 * back as IntPtr and failure shows as false or zero. A DC or bitmap created through them is
 * released with DeleteDC or DeleteObject.
 */
using System;
using System.Runtime.InteropServices;
using Syncfusion.Windows.Forms.Tools;

namespace BelsaTra.Program
{
    public partial class MainForm : RibbonForm
    {
        #region Windows API
        private static class NativeMethods
        {
            /// <summary>
            /// Standard clipboard format numbers for a GDI bitmap and for UTF-16 text, as passed to
            /// SetClipboardData.
            /// </summary>
            public const uint CF_BITMAP = 2;
            public const uint CF_UNICODETEXT = 13;
        }

        /// <summary>
        /// Message a window receives when the mouse leaves it after the window asked to track it.
        /// </summary>
        private const int WM_MOUSELEAVE = 0x02A3;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll")]
        private static extern bool EmptyClipboard();

        [DllImport("user32.dll")]
        private static extern bool CloseClipboard();

        /// <summary>
        /// Needs an open clipboard, emptied by this window to own it. After success the system owns
        /// hMem, and CloseClipboard must follow.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        /// <summary>
        /// ANSI form: returns the same format number for the same name across processes, or zero on
        /// failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern uint RegisterClipboardFormatA(string lpszFormat);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalAlloc(GlobalMemoryFlags uFlags, uint dwBytes);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Copies a rectangle of pixels from one device context to another using the given raster
        /// operation.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);
        #endregion
    }
}
