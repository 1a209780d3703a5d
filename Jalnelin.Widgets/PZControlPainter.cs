/*
 * Static drawing helpers shared by the widgets: a two-tone 3D frame, padded single-line text, a
 * rounded triangle glyph, a gradient button outline, a rectangle path with selectable rounded
 * corners, and a copy of the parent's pixels behind a control. Each helper creates and disposes
 * its own pens, brushes and paths, except CreateRoundedPath, whose path the caller owns. DrawText
 * and DrawButtonBackground leave their TextRenderingHint or SmoothingMode set on the passed
 * Graphics.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Jalnelin.Widgets
{
    /// <summary>
    /// One bit per corner, combined with |: Top is 3 (LeftTop|RightTop), Bottom is 12 and All is
    /// 15.
    /// </summary>
    [Flags]
    internal enum RoundedFlags
    {
        LeftTop = 1,
        RightTop = 2,
        LeftBottom = 4,
        RightBottom = 8,
        All = 15,
        Top = 3,
        Bottom = 12,
        None = 0
    };

    /// <summary>
    /// Plain values, not flags; DrawTriangle matches them in a switch, and any other value leaves
    /// the shape unrotated and unshifted.
    /// </summary>
    internal enum TriangleDirections
    {
        Left = 1,
        Bottom = 2,
        Right = 3,
        Top = 4
    };

    /// <summary>
    /// Control Painter class used to draw simple shapes and text on
    /// custom controls
    /// </summary>
    internal class PZControlPainter
    {
        #region public static void Draw3DBorder(Graphics g, Rectangle r)
        /// <summary>
        /// r.Right and r.Bottom equal X+Width and Y+Height, so the bottom and right lines fall one
        /// pixel past the rectangle's last row and column.
        /// </summary>
        public static void Draw3DBorder (Graphics g, Rectangle r)
        {
            Pen p = new Pen (Colors.BorderDark, 1);

            g.DrawLine (p, r.Left, r.Top, r.Right, r.Top);
            g.DrawLine (p, r.Left, r.Top, r.Left, r.Bottom);

            p.Dispose();

            p = new Pen (Colors.BorderLight, 1);

            g.DrawLine (p, r.Left, r.Bottom, r.Right, r.Bottom);
            g.DrawLine (p, r.Right, r.Top, r.Right, r.Bottom);

            p.Dispose();
        }
        #endregion

        #region public static void DrawText(string text, Graphics g, Color c, Font f, Rectangle r, int paddingLeft, int paddingTop)
        public static void DrawText(string text, Graphics g, Color c, Font f, Rectangle r, int paddingLeft, int paddingTop)
        {
            Brush b = new SolidBrush (c);

            DrawText (text, g, b, f, r, paddingLeft, paddingTop);

            b.Dispose();
        }
        #endregion

        #region public static void DrawText(string text, Graphics g, Brush c, Font f, Rectangle r, int paddingLeft, int paddingTop)
        public static void DrawText(string text, Graphics g, Brush b, Font f, Rectangle r, int paddingLeft, int paddingTop)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

            // Only r's size is used, not its position: r = (10, 10, 100, 20) with paddingLeft 4
            // and paddingTop 0 gives the layout box (4, 0, 96, 20). Text sits left, centered
            // vertically, and is cut at a word with an ellipsis when it does not fit.
            RectangleF rclient = new RectangleF (paddingLeft, paddingTop, r.Width - paddingLeft, r.Height - paddingTop);
        
            StringFormat sFormat = new StringFormat();

            sFormat.Alignment = StringAlignment.Near;
            sFormat.LineAlignment = StringAlignment.Center;
            sFormat.Trimming = StringTrimming.EllipsisWord;

            g.DrawString (text, f, b, rclient, sFormat);

            sFormat.Dispose();
        }
        #endregion

        #region public static void DrawTriangle(Graphics g, Color c, int baseSize, int leftPos, int topPos, TriangleDirection dir)
        public static void DrawTriangle(Graphics g, Color c, int baseSize, int leftPos, int topPos, TriangleDirections dir)
        {
            // The shape is built in a fixed 100×100 design box and then mapped by one matrix, so
            // baseSize alone sets the drawn size.
            GraphicsPath path = new GraphicsPath();
            //rectangle points
            int widthArcRect = 10, diameterArc = 2 * widthArcRect, left = 0, right = 100, bottom = right, top = 0;
            // With widthArcRect 10, diameterArc is 20 and diagEdge is (int)(1.414 × 10) = 14.
            int diagEdge = (int)(Math.Sqrt(2) * widthArcRect);

            //This draws a rectangle with straight edges on the left sides,
            //rounded edge on the bottom right corner.
            //the top right corner has rounded edges.
            path.AddArc (left, bottom-2*diameterArc, 2 * diameterArc, 2 * diameterArc, 90, 90);
            path.AddLine (left, bottom - 2 * diameterArc, left, top + diagEdge + diameterArc);
            path.AddArc (left, top + diagEdge, diameterArc, diameterArc, 180, 135);
            path.AddLine (left + diagEdge, top + diagEdge, right - diagEdge, bottom - diagEdge);
            //do the rounded corner
            path.AddArc (right - diagEdge - diameterArc, bottom - diameterArc, diameterArc, diameterArc, 315, 135);
            path.AddLine (right - diagEdge - diameterArc, bottom, left + 2 * diameterArc, bottom);
            path.CloseFigure();

            //Perform Transformation : rotate, translate, scale to the given position
            Matrix m = new Matrix();
            PointF rotatePoint = new PointF ((right - left) / 2, (bottom - top) / 2);

            //get the distance between opposite edges
            float widthDistance = right - left;
            float halfDistance = widthDistance / 2;
            //calculate the distance of vert/horiz offsetting
            float diagDist = (float)Math.Sqrt(2);
            // For the 100-unit box, distOffset is (√2 − 1) × 50 ≈ 20.71 and bowDist is (1 − 1/√2)
            // × 100 ≈ 29.29, both in design units.
            float distOffset = (diagDist - 1) * halfDistance;
            //distance offset due to the bow tie constraint
            float bowDist = (1 - (1 / diagDist)) * widthDistance;
            //vert and horiz are used for translation
            float horizTrans = 0 , vertTrans = 0, angle = 0;

            switch (dir)
            {
                case TriangleDirections.Left:
                    angle = 45;
                    vertTrans = distOffset;
                    horizTrans = bowDist;
                    break;
                case TriangleDirections.Bottom:
                    angle = -45;
                    horizTrans = distOffset;
                    vertTrans = -halfDistance;
                    break;
                case TriangleDirections.Right:
                    angle = -135;
                    vertTrans = distOffset;
                    horizTrans = -halfDistance;
                    break;
                case TriangleDirections.Top:
                    angle = 135;
                    horizTrans = distOffset;
                    vertTrans = bowDist;
                    break;
            }

            //rotate
            m.RotateAt (angle, rotatePoint, MatrixOrder.Prepend);
            // Appended steps run after the rotation, so a point is rotated about (50, 50), shifted
            // by the direction's offsets in design units, scaled, and then moved to (leftPos,
            // topPos).
            m.Translate (horizTrans, vertTrans, MatrixOrder.Append);
            //scale : non-constrained diagonal is the one with baseSize,
            //scale is 1 / √2 *constrained length : sqr root comes from 
            //pythagorean's thm.  
            float scaleFactor = (float)(baseSize / (Math.Sqrt(2 * widthDistance * widthDistance)));
            // For baseSize 20, the box diagonal √20000 ≈ 141.42 maps to 20, a scale of about
            // 0.1414.
            m.Scale (scaleFactor, scaleFactor, MatrixOrder.Append);
            m.Translate (leftPos, topPos, MatrixOrder.Append);

            path.Transform (m);
            m.Dispose();

            Brush b = new SolidBrush (c);
            g.FillPath (b, path);

            b.Dispose();
            path.Dispose();
        }
        #endregion

        #region public static void DrawButtonBackground(Graphics g, GraphicsPath p, PZColorGroup cg)
        public static void DrawButtonBackground(Graphics g, GraphicsPath p, PZColorGroup cg)
        {
            // Both gradients span the path's bounds at angle 90, top to bottom; an empty path
            // gives empty bounds, for which LinearGradientBrush throws.
            RectangleF r = p.GetBounds();

            Brush backBrush = cg.CreateBackGradientBrush (r, 90);
            Brush borderBrush = cg.CreateBorderGradientBrush (r, 90);

            // The fill comes first, so the border stroke, which is centered on the path, is drawn
            // over the fill's edge.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            g.FillPath (backBrush, p);

            Pen borderPen = new Pen (borderBrush, cg.BorderWidth);

            g.DrawPath (borderPen, p);

            borderPen.Dispose();
            backBrush.Dispose();
            borderBrush.Dispose();
        }
        #endregion

        #region public static GraphicsPath CreateRoundedPath(Rectangle r, int widthArcRect, RoundedFlags flags)
        /// <summary>
        /// Walks the outline clockwise from the top-left corner. A rounded corner is a quarter arc
        /// in a widthArcRect square, so its radius is widthArcRect/2, while a square corner is two
        /// lines reaching widthArcRect along each side. GraphicsPath joins each new segment to the
        /// previous end point, which bridges the gap after an arc. With flags None the result is a
        /// plain rectangle.
        /// </summary>
        public static GraphicsPath CreateRoundedPath(Rectangle r, int widthArcRect, RoundedFlags flags)
        {
            GraphicsPath p = new GraphicsPath();
            if ((flags & RoundedFlags.LeftTop) != 0)
            {
                p.AddArc (r.Left, r.Top, widthArcRect, widthArcRect, 180.0F, 90.0F);
            } else
            {
                p.AddLine (r.Left, r.Top + widthArcRect, r.Left, r.Top);
                p.AddLine (r.Left, r.Top, r.Left + widthArcRect, r.Top);
            }

            p.AddLine (r.Left + widthArcRect, r.Top, r.Right - widthArcRect, r.Top);

            if ((flags & RoundedFlags.RightTop) != 0)
            {
                p.AddArc (r.Right - widthArcRect, r.Top, widthArcRect, widthArcRect, 270, 90);
            } else
            {
                p.AddLine (r.Right - widthArcRect, r.Top, r.Right, r.Top);
                p.AddLine (r.Right, r.Top, r.Right, r.Top + widthArcRect);
            }

            p.AddLine (r.Right, r.Top + widthArcRect, r.Right, r.Bottom - widthArcRect);

            if ((flags & RoundedFlags.RightBottom) != 0)
            {
                p.AddArc (r.Right - widthArcRect, r.Bottom - widthArcRect, widthArcRect, widthArcRect, 0, 90);
            } else
            {
                p.AddLine (r.Right, r.Bottom - widthArcRect, r.Right, r.Bottom);
                p.AddLine (r.Right, r.Bottom, r.Right - widthArcRect, r.Bottom);
            }

            p.AddLine (r.Right - widthArcRect, r.Bottom, r.Left + widthArcRect, r.Bottom); 

            if ((flags & RoundedFlags.LeftBottom) != 0)
            {
                p.AddArc (r.Left, r.Bottom - widthArcRect, widthArcRect, widthArcRect, 90, 90);
            } else
            {
                p.AddLine (r.Left + widthArcRect, r.Bottom, r.Left, r.Bottom); 
                p.AddLine (r.Left, r.Bottom, r.Left, r.Bottom - widthArcRect);
            }
            
            p.AddLine(r.Left, r.Bottom - widthArcRect, r.Left, r.Top + widthArcRect);
            p.CloseFigure();

            return p;
        }
        #endregion

        #region public static void DrawParentBackground(Graphics g, Region r, Control c)
        public static void DrawParentBackground (Graphics g, Region r, Control c)
        {
            // A null control draws nothing, and a control with no parent fills the region with its
            // own BackColor instead.
            if (c == null)
            {
                return;
            }

            if (c.Parent == null)
            {
                Brush b2 = new SolidBrush (c.BackColor);
                g.FillRegion (b2, r);
                b2.Dispose();
                return;
            }

            // The whole parent client area is rendered off-screen on every call. PRF_CLIENT and
            // PRF_ERASEBKGND make the parent erase and paint its client area into the bitmap's
            // device context; without PRF_CHILDREN, sibling controls are not in the copy.
            Bitmap b = new Bitmap (c.Parent.ClientRectangle.Width , c.Parent.ClientRectangle.Height);
            Graphics g1 = Graphics.FromImage (b);

            IntPtr lParam = new IntPtr (Win32.PRF_CLIENT | Win32.PRF_ERASEBKGND);
            IntPtr hdc = g1.GetHdc();

            // SendMessage returns only after the parent has handled WM_PRINT, so the bitmap is
            // complete before its HDC is released.
            Win32.SendMessage (c.Parent.Handle, Win32.WM_PRINT, hdc, lParam);

            g1.ReleaseHdc (hdc);
            g1.Dispose();

            RectangleF rect = r.GetBounds (g);

            // The source starts at the region's position within the parent, so the piece of the
            // parent lying under the region is what gets copied.
            Rectangle srcRect = new Rectangle (c.Left + (int)rect.X, c.Top + (int)rect.Y, (int)rect.Width, (int)rect.Height);

            // A control at (20, 30) with region bounds (0, 0, 44, 44) copies source (20, 30, 44,
            // 44). The clip is narrowed to the region for the copy and then restored; g.Clip hands
            // out a copy, which is disposed here.
            Region clip = g.Clip;
            g.Clip = r;
            g.DrawImage (b, rect, srcRect, GraphicsUnit.Pixel);
            g.Clip = clip;
            clip.Dispose();

            b.Dispose();
        }
        #endregion
    }
}
