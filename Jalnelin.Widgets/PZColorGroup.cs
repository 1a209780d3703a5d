/*
 * Bundles the colors for one painted state of a widget together with drawing objects built from
 * them. The constructor stores the colors and creates three solid brushes and a border pen once,
 * and callers read those repeatedly. Gradient brushes are instead made fresh by the Create methods
 * for each rectangle and angle. PZControlPainter.DrawButtonBackground reads the two gradients and
 * the border width from an instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Jalnelin.Widgets
{
    public class PZColorGroup
    {
        #region Private members
        Color _backColor;
        Color _borderColor;
        Color _foreColor;
        Color _foreColorShadow;
        Color _backGradientStart;
        Color _backGradientEnd;
        Color _borderGradientStart;
        Color _borderGradientEnd;
        /// <summary>
        /// The default of 1 is always replaced by the constructor's argument.
        /// </summary>
        float _borderWidth = 1.0F;

        /// <summary>
        /// Built once in the constructor and handed to every caller, so a caller that disposes one
        /// of them breaks later painting with this group.
        /// </summary>
        Brush _backBrush = null;
        Brush _foreBrush = null;
        Brush _foreShadowBrush = null;
        Pen _borderPen = null;
        #endregion

        #region public PZColorGroup(...)
        public PZColorGroup(Color backColor, 
                            Color borderColor, 
                            Color foreColor, 
                            Color foreColorShadow, 
                            Color backGradientStart,
                            Color backGradientEnd,
                            Color borderGradientStart,
                            Color borderGradientEnd,
                            float borderWidth)
        {
            _backColor              = backColor;
            _borderColor            = borderColor;
            _foreColor              = foreColor;
            _foreColorShadow        = foreColorShadow;
            _backGradientStart      = backGradientStart;
            _backGradientEnd        = backGradientEnd;
            _borderGradientStart    = borderGradientStart;
            _borderGradientEnd      = borderGradientEnd;
            _borderWidth            = borderWidth;

            _backBrush = new SolidBrush (_backColor);
            _foreBrush = new SolidBrush (_foreColor);
            _foreShadowBrush = new SolidBrush (_foreColorShadow);
            // The pen takes the border width given here; the fields have no setters, so a
            // different width or color needs a new group.
            _borderPen = new Pen (_borderColor, _borderWidth);
        }
        #endregion

        #region Simple properties
        public Color BackColor
        {
            get {return _backColor;}
        }
        public Color BorderColor
        {
            get { return _borderColor; }
        }
        public Color ForeColor
        {
            get { return _foreColor; }
        }
        public Color ForeColorShadow
        {
            get { return _foreColorShadow; }
        }
        public Color BackGradientStart
        {
            get { return _backGradientStart; }
        }
        public Color BackGradientEnd
        {
            get { return _backGradientEnd; }
        }
        public Color BorderGradientStart
        {
            get { return _borderGradientStart; }
        }
        public Color BorderGradientEnd
        {
            get { return _borderGradientEnd; }
        }

        //This properties are most likely used for repeated painting
        public float BorderWidth
        {
            get  { return _borderWidth; }
        }

        public Brush BackBrush
        {
            get  { return _backBrush; }
        }
        public Brush ForeBrush
        {
            get  { return _foreBrush; }
        }
        public Brush ForeShadowBrush
        {
            get { return _foreShadowBrush; }
        }
        public Pen BorderPen
        {
            get { return _borderPen; }
        }
        #endregion

        #region public Brush CreateBackGradientBrush(Rectangle r, float angle)
        /// <summary>
        /// Returns a new brush on each call, which the caller must dispose, as DrawButtonBackground
        /// does. Angle 90 runs from the start color at the top edge to the end color at the bottom
        /// edge; an empty rectangle makes LinearGradientBrush throw.
        /// </summary>
        public Brush CreateBackGradientBrush(Rectangle r, float angle)
        {
            return new LinearGradientBrush(r, _backGradientStart, _backGradientEnd, angle);
        }
        #endregion
        #region public Brush CreateBackGradientBrush(RectangleF r, float angle)
        /// <summary>
        /// Same as the Rectangle overload, for float bounds such as those GraphicsPath.GetBounds
        /// returns.
        /// </summary>
        public Brush CreateBackGradientBrush(RectangleF r, float angle)
        {
            return new LinearGradientBrush(r, _backGradientStart, _backGradientEnd, angle);
        }
        #endregion
        #region public Brush CreateBorderGradientBrush(Rectangle r, float angle)
        /// <summary>
        /// Same contract as the background gradient but with the border start and end colors;
        /// DrawButtonBackground wraps this brush in a pen to stroke the outline.
        /// </summary>
        public Brush CreateBorderGradientBrush(Rectangle r, float angle)
        {
            return new LinearGradientBrush(r, _borderGradientStart, _borderGradientEnd, angle);
        }
        #endregion
        #region public Brush CreateBorderGradientBrush(RectangleF r, float angle)
        public Brush CreateBorderGradientBrush(RectangleF r, float angle)
        {
            return new LinearGradientBrush(r, _borderGradientStart, _borderGradientEnd, angle);
        }
        #endregion
    }
}
