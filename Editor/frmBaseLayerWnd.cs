/*
 * Shows a borderless form whose whole image comes from a bitmap passed to the native
 * fsUpdateLayeredWindow. An optional tooltip can be set. While a tooltip is set, the form takes
 * focus when the mouse enters and hands focus to a given control when it leaves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PowerCam;

namespace Editor
{
    public partial class frmBaseLayerWnd : Form
    {
        /// <summary>
        /// True only while a non-empty tip is set; it gates both mouse handlers.
        /// </summary>
        bool m_bSetToolTips = false;
        Control m_FocusBack = null;
        public frmBaseLayerWnd()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The layered extended style has to be present when the handle is created, or the
                // SetBitmap update cannot apply.
                cp.ExStyle = cp.ExStyle | 0x00080000/*WS_EX_LAYERED*/;

                return cp;
            }
        }

        [DllImport("fsLib_v10.dll")]
        public static extern void fsUpdateLayeredWindow(IntPtr hWnd, IntPtr hBitmap, Int32 nAlpha);

        public void SetBitmap(Bitmap bmp)
        {
            // The form is resized first so the window matches the bitmap being pushed.
            this.Size = new Size(bmp.Width, bmp.Height);
            // GetHbitmap creates a GDI bitmap that the caller owns, hence the DeleteObject once
            // the window has been updated.
            IntPtr bmpHandle = bmp.GetHbitmap(Color.FromArgb(0));
            fsUpdateLayeredWindow(this.Handle, bmpHandle, 255);
            WinApi.DeleteObject(bmpHandle);
        }

        public void SetToolTip(string strTips, Control focusBack)
        {
            if (string.IsNullOrEmpty(strTips))
            {
                ToolTip.RemoveAll();
            }
            else
            {
                ToolTip.SetToolTip(this, strTips);
            }

            // A null or empty tip removes every tip and turns off the focus switching.
            m_bSetToolTips = !string.IsNullOrEmpty(strTips);
            // The control gets focus back on MouseLeave; it may be null, in which case focus stays
            // here.
            m_FocusBack = focusBack;
        }

        private void frmBaseLayerWnd_MouseEnter(object sender, EventArgs e)
        {
            if (m_bSetToolTips)
            {
                Focus();
            }
        }

        private void frmBaseLayerWnd_MouseLeave(object sender, EventArgs e)
        {
            if (m_bSetToolTips)
            {
                if (m_FocusBack != null)
                {
                    m_FocusBack.Focus();
                }
            }
        }
    }
}
