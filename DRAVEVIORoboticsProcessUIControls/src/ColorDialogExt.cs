using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// A ColorDialog that opens with its top-left corner at a given screen point (kept on the
    /// screen), optionally with its own title.
    /// </summary>
    public class ColorDialogExt : ColorDialog
    {
        private const int WM_INITDIALOG = 0x0110;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;

        private readonly int _x;
        private readonly int _y;
        private readonly string _title;

        /// <param name="x">Screen x of the dialog's top-left corner.</param>
        /// <param name="y">Screen y of the dialog's top-left corner.</param>
        /// <param name="title">The dialog title, or null for the default one.</param>
        public ColorDialogExt(int x, int y, string title)
        {
            _x = x;
            _y = y;
            _title = title;
        }

        protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            // The base hook centres the dialog on WM_INITDIALOG, so it is moved afterwards.
            IntPtr result = base.HookProc(hWnd, msg, wparam, lparam);
            if (msg == WM_INITDIALOG)
            {
                try
                {
                    MoveDialog(hWnd);
                }
                catch (DllNotFoundException)
                {
                    // No native window manager (e.g. Mono without user32): the default place stays.
                }
                catch (EntryPointNotFoundException)
                {
                }
            }
            return result;
        }

        private void MoveDialog(IntPtr hWnd)
        {
            RECT rect;
            int x = _x;
            int y = _y;
            if (GetWindowRect(hWnd, out rect))
            {
                // Keeps the whole dialog inside the working area of the screen holding the point.
                Rectangle area = Screen.FromPoint(new Point(_x, _y)).WorkingArea;
                int width = rect.Right - rect.Left;
                int height = rect.Bottom - rect.Top;
                x = System.Math.Max(area.Left, System.Math.Min(x, area.Right - width));
                y = System.Math.Max(area.Top, System.Math.Min(y, area.Bottom - height));
            }
            SetWindowPos(hWnd, IntPtr.Zero, x, y, 0, 0, SWP_NOSIZE | SWP_NOZORDER);
            if (_title != null)
            {
                SetWindowText(hWnd, _title);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetWindowText(IntPtr hWnd, string text);
    }
}
