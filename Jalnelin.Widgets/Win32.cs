/*
 * Collects user32 message and flag constants with P/Invoke declarations for sending messages,
 * walking and measuring windows, and reading combo box parts. PZControlPainter uses SendMessage
 * with WM_PRINT and the PRF flags to have a parent paint into a bitmap.
 */
using System.Runtime.InteropServices;

namespace Jalnelin.Widgets
{
    /// <summary>
    /// Win32 API calls
    /// </summary>
    public class Win32
    {
        // Message Definitions
        public const int GW_CHILD = 5;
        public const int WM_PAINT = 0x000F;
        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_NCPAINT = 0x0085;
        public const int WM_PRINTCLIENT = 0x0318;
        public const int WM_PRINT = 0x0317;
        public const int WM_SETFONT = 0x0030;
        public const int WM_CLEAR = 0x0303; 

        public const int WM_COMMAND = 0x0111;
        /// <summary>
        /// EN_UPDATE arrives inside WM_COMMAND, as the notification code in the high word of
        /// wParam.
        /// </summary>
        public const int EN_UPDATE = 0x0400;

        /// <summary>
        /// PRF flags are bits that combine in WM_PRINT's lParam.
        /// </summary>
        public const long PRF_CHECKVISIBLE = 0x00000001L;
        public const long PRF_NONCLIENT = 0x00000002L;
        /// <summary>
        /// Declared as long, so PRF_CLIENT | PRF_ERASEBKGND gives 12 and goes through the
        /// IntPtr(long) constructor.
        /// </summary>
        public const long PRF_CLIENT = 0x00000004L;
        public const long PRF_ERASEBKGND = 0x00000008L;
        public const long PRF_CHILDREN = 0x00000010L;
        public const long PRF_OWNED = 0x00000020L;

        /// <summary>
        /// A DC from GetWindowDC covers the whole window, including the non-client area, and has to
        /// be returned with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ReleaseDC(System.IntPtr hWnd, System.IntPtr hDC);
        [DllImport("user32.dll")]
        public static extern System.IntPtr GetWindowDC(System.IntPtr hWnd);

        [DllImport("USER32.DLL")]
        public static extern int SendMessage(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam);

        [DllImport("user32")]
        public static extern System.IntPtr GetWindow(System.IntPtr hWnd, int wCmd);

        /// <summary>
        /// cbSize must hold the struct's size, for example from Marshal.SizeOf, before
        /// GetComboBoxInfo is called, or the call fails.
        /// </summary>
        public struct ComboBoxInfo
        {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public System.IntPtr stateButton;
            public System.IntPtr hwndCombo;
            public System.IntPtr hwndEdit;
            public System.IntPtr hwndList;
        }
        /// <summary>
        /// Field order matches the Win32 RECT, in which right and bottom are exclusive edges.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32")]
        public static extern bool GetComboBoxInfo(System.IntPtr hwndCombo, ref ComboBoxInfo info);

        [DllImport("user32")]
        public static extern int GetWindowRect(System.IntPtr hWnd, ref RECT lpRect);
        [DllImport("user32")]
        public static extern int GetClientRect(System.IntPtr hWnd, ref RECT lpRect);

        [DllImport("User32.dll", ExactSpelling=true, CharSet=CharSet.Auto)]
        public static extern bool MoveWindow(System.IntPtr hWnd, 
            int x, int y, int cx, int cy, bool repaint);
    }
}
