/*
 * Holds native pointers paired with element counts for points, pressures and verbs, plus a boolean
 * m_bOwn; it has no methods.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ElroTo.Class
{
    public struct PointPre
    {
        public IntPtr m_pPointsStart;
        public int m_nPtDataCount;
        public IntPtr m_pPressureStart;
        public int m_nPressureCount;
        public IntPtr m_pVerbsStart;
        public int m_nVerbCount;
        public bool m_bOwn;
    }
}
