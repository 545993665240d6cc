using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PowerCam
{
    /// <summary>
    /// The few window calls the editors make, done through WinForms so that they work under Mono
    /// as on Windows: a window handle names the Control that owns it (Control.FromHandle).
    /// </summary>
    public class WinApi
    {
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;

        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const int WS_SYSMENU = 0x80000;
        private const int WS_DISABLED = 0x8000000;
        private const int WS_VISIBLE = 0x10000000;

        private static readonly PropertyInfo m_piCreateParams = typeof(Control).GetProperty("CreateParams",
            BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo m_miWndProc = typeof(Control).GetMethod("WndProc",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Message).MakeByRefType() }, null);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool Win32DeleteObject(IntPtr hObject);

        [DllImport("gdiplus.dll")]
        private static extern int GdipDisposeImage(IntPtr image);

        /// <summary>
        /// Frees a bitmap handle made by Bitmap.GetHbitmap: a GDI object on Windows, the bitmap
        /// copy libgdiplus hands out under Mono.
        /// </summary>
        public static void DeleteObject(IntPtr hObject)
        {
            if (hObject == IntPtr.Zero)
            {
                return;
            }
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Win32DeleteObject(hObject);
            }
            else
            {
                GdipDisposeImage(hObject);
            }
        }

        /// <summary>
        /// Window chrome only (DWM transitions of the window frame); WinForms has no such setting,
        /// so nothing is done. Callers reach it only on Windows versions with DWM
        /// (Global.GetWinVersion() &gt;= 60).
        /// </summary>
        public static void DwmSetWindowAttribute(IntPtr hWnd, int nAttribute, ref int nValue, int nSize)
        {
        }

        /// <summary>
        /// The system menu of a window is named by the window's own handle.
        /// </summary>
        public static IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert)
        {
            return hWnd;
        }

        /// <summary>
        /// Window chrome only (graying an item such as SC_CLOSE of the title-bar menu); WinForms
        /// has no access to that menu, so nothing is done. The callers disable their own controls
        /// for the same modes.
        /// </summary>
        public static void EnableMenuItem(IntPtr hMenu, uint nIDEnableItem, uint nEnable)
        {
        }

        /// <summary>
        /// GWL_STYLE / GWL_EXSTYLE of the control's window as WinForms builds them (its
        /// CreateParams); 0 for another index or an unknown handle.
        /// </summary>
        public static int GetWindowLong(IntPtr hWnd, int nIndex)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return 0;
            }
            CreateParams cp = (CreateParams)m_piCreateParams.GetValue(control, null);
            if (nIndex == GWL_STYLE)
            {
                return cp.Style;
            }
            if (nIndex == GWL_EXSTYLE)
            {
                return cp.ExStyle;
            }
            return 0;
        }

        /// <summary>
        /// Applies the GWL_STYLE bits that WinForms exposes and that differ from the current style:
        /// the maximize/minimize boxes and system menu of a form, visibility and enabling of any
        /// control. Returns the previous style, as the Win32 call does.
        /// </summary>
        public static int SetWindowLong(IntPtr hWnd, int nIndex, int nNewLong)
        {
            int nOld = GetWindowLong(hWnd, nIndex);
            Control control = Control.FromHandle(hWnd);
            if (control == null || nIndex != GWL_STYLE)
            {
                return nOld;
            }
            int nChanged = nOld ^ nNewLong;
            Form form = control as Form;
            if (form != null)
            {
                if ((nChanged & WS_MAXIMIZEBOX) != 0)
                {
                    form.MaximizeBox = (nNewLong & WS_MAXIMIZEBOX) != 0;
                }
                if ((nChanged & WS_MINIMIZEBOX) != 0)
                {
                    form.MinimizeBox = (nNewLong & WS_MINIMIZEBOX) != 0;
                }
                if ((nChanged & WS_SYSMENU) != 0)
                {
                    form.ControlBox = (nNewLong & WS_SYSMENU) != 0;
                }
            }
            if ((nChanged & WS_DISABLED) != 0)
            {
                control.Enabled = (nNewLong & WS_DISABLED) == 0;
            }
            if ((nChanged & WS_VISIBLE) != 0)
            {
                control.Visible = (nNewLong & WS_VISIBLE) != 0;
            }
            return nOld;
        }

        /// <summary>
        /// Delivers the message to the window procedure of the control that owns hWnd, on that
        /// control's UI thread, and waits until it has been handled. A window that is gone (or
        /// going) gets nothing, as with the Win32 call.
        /// </summary>
        public static void SendMessage(IntPtr hWnd, uint nMsg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
            {
                return;
            }
            Message msg = Message.Create(hWnd, (int)nMsg, wParam, lParam);
            MethodInvoker deliver = delegate
            {
                if (!control.IsDisposed)
                {
                    m_miWndProc.Invoke(control, new object[] { msg });
                }
            };
            try
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(deliver);
                }
                else
                {
                    deliver();
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // The handle was destroyed between the check and the call.
            }
        }
    }
}
