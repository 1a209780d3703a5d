/*
 * A one-pixel horizontal rule: OnResize pins Height to 1 and OnPaint draws a line across the full
 * width at y = 0 in ForeColor. The pen is cached between paints, dropped when ForeColor changes
 * and released on Dispose. The control is double-buffered and skipped by tab navigation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Jalnelin.Widgets
{
    public class PZLine : System.Windows.Forms.Control
    {
        #region Constructor()
        public PZLine()
        {
            TabStop = false;
            SetStyle (ControlStyles.DoubleBuffer, true);
        }
        #endregion

        #region Private members
        bool _lighterColorIsTop = true;
        Pen _penLight = null;
        Pen _penDark = null;
        #endregion

        #region Dispose()
        protected override void Dispose(bool disposing)
        {
            // Pens are released only on an explicit dispose, not on the finalizer path.
            if (disposing)
            {
                if (_penDark != null)
                {
                    _penDark.Dispose();
                    _penDark = null;
                }

                if (_penLight != null)
                {
                    _penLight.Dispose();
                    _penLight = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region public bool LighterColorIsTop {get;set;} 
        [Category("Appearance"), 
        Description("Should the lighter line be the top line.")]
        public bool LighterColorIsTop 
        {
            get { return _lighterColorIsTop; }
            set 
            { 
                _lighterColorIsTop = value;
                Refresh();
            }
        }
        #endregion
        #region private Pen _getTopPen()
        /// <summary>
        /// Returns _penLight when LighterColorIsTop is true and _penDark otherwise; _getBottomPen
        /// returns the opposite field, so the two never return the same field.
        /// </summary>
        private Pen _getTopPen()
        {
            if (LighterColorIsTop)
            {
                return _penLight;
            } else
            {
                return _penDark;
            }
        }
        #endregion
        #region private Pen _getBottomPen()
        private Pen _getBottomPen()
        {
            if (LighterColorIsTop)
            {
                return _penDark;
            } else
            {
                return _penLight;
            }
        }
        #endregion
        #region protected override void OnPaint(PaintEventArgs e)
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);

            // The pen is created lazily from ForeColor on first paint, and again after ForeColor
            // changes.
            if (_penDark == null)
            {
                _penDark = new Pen (this.ForeColor, 1);
            }

            // A line from x 0 to Width at y 0 covers the single row that OnResize leaves.
            e.Graphics.DrawLine (_penDark, 0, 0, Width, 0);
        }
        #endregion
        #region protected override void OnForeColorChanged(EventArgs e)
        protected override void OnForeColorChanged(EventArgs e)
        {
            // The old pen is released here rather than waiting for Dispose.
            if (_penDark != null)
            {
                _penDark.Dispose();
                _penDark = null;
            }
            base.OnForeColorChanged (e);
        }
        #endregion
        #region protected override void OnResize(EventArgs e)
        protected override void OnResize(EventArgs e)
        {
            // Forcing Height to 1 raises a nested resize that finds Height already 1, so it ends
            // there; any height set by layout or the designer is overridden.
            Height = 1;
            base.OnResize (e);
        }
        #endregion
    }
}
