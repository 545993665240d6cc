/*
 * Wraps a native wave-drawing object from fsWave.dll and holds its handle in m_pThis from
 * construction until Dispose or the finalizer releases it. Each public method forwards to the
 * native export of the same purpose and passes the handle first. The caller creates the object
 * with a path and a notification window handle, loads XML from a string, may set a visible range
 * or reset the wave info, and then draws into a device context within the given rectangle.
 */
using System;
using System.Runtime.InteropServices;

namespace Editor
{
    public class CFsWaveDraw
    {
	    /// <summary>
	    /// CharSet.Unicode marshals the managed strings as UTF-16 wide strings for the native side.
	    /// </summary>
	    [DllImport("fsWave.dll", CharSet=CharSet.Unicode)]
	    static extern IntPtr CreateWaveDraw(string strFsPath, IntPtr hWndNotify);

	    [DllImport("fsWave.dll")]
	    static extern void ReleaseWaveDraw(IntPtr pThis);

	    [DllImport("fsWave.dll", CharSet = CharSet.Unicode)]
	    static extern void WaveDrawLoadXmlFromBuff(IntPtr pThis, string strBuff);

	    [DllImport("fsWave.dll")]
	    static extern void WaveDrawDrawWave(IntPtr pThis, IntPtr hdc, int nBeginLeft, int nBeginTop, int nBeginRight, int nBeginBottom);

	    [DllImport("fsWave.dll")]
	    static extern void WaveDrawSetVisibleRange(IntPtr pThis, int nVisibleBegin, int nVisibleEnd);

        [DllImport("fsWave.dll")]
        static extern void WaveDrawDrawVisibleWave(IntPtr pThis, IntPtr hdc, int nBeginLeft, int nBeginTop, int nBeginRight, int nBeginBottom);

        [DllImport("fsWave.dll")]
        static extern void WaveDrawResetWaveInfo(IntPtr pThis);

	    //--------------------------------------------------------
	    IntPtr	m_pThis = (IntPtr)0;

        public CFsWaveDraw(string strFsPath, IntPtr hWndNotify)
	    {
		    m_pThis = CreateWaveDraw(strFsPath, hWndNotify);
	    }

	    /// <summary>
	    /// The finalizer calls Dispose, so the native object is released even if the caller never
	    /// disposes explicitly.
	    /// </summary>
	    ~CFsWaveDraw()
	    {
            Dispose();
	    }

        public void Dispose()
        {
            // Zeroing the handle after release makes a second Dispose, such as the finalizer
            // running after an explicit call, do nothing.
            if (m_pThis != (IntPtr)0)
            {
                ReleaseWaveDraw(m_pThis);
                m_pThis = (IntPtr)0;
            }
        }

	    public void LoadXmlFromBuff(string strBuff)
	    {
		    WaveDrawLoadXmlFromBuff(m_pThis, strBuff);
	    }

	    public void DrawWave(IntPtr hdc, int nBeginLeft, int nBeginTop, int nBeginRight, int nBeginBottom)
	    {
		    WaveDrawDrawWave(m_pThis, hdc, nBeginLeft, nBeginTop, nBeginRight, nBeginBottom);
	    }

	    public void SetVisibleRange(int nVisibleBegin, int nVisibleEnd)
	    {
		    WaveDrawSetVisibleRange(m_pThis, nVisibleBegin, nVisibleEnd);
	    }

	    public void DrawVisibleWave(IntPtr hdc, int nBeginLeft, int nBeginTop, int nBeginRight, int nBeginBottom)
	    {
            WaveDrawDrawVisibleWave(m_pThis, hdc, nBeginLeft, nBeginTop, nBeginRight, nBeginBottom);
	    }

        public void ResetWaveInfo()
        {
            WaveDrawResetWaveInfo(m_pThis);
        }
    }
}
