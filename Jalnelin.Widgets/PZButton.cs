/*
 * An image button that replaces the standard Button look whenever Image is set, by painting the
 * parent's pixels under itself and then one image stretched inside a padding margin. Mouse
 * overrides record hover and left-button press in a flag field, and OnPaint chooses the image from
 * that field and from Enabled, falling back to Image when a state image is missing. OnResize fixes
 * the size to the Image plus padding, and Dispose releases the state images.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Jalnelin.Widgets
{
    /// <summary>
    /// Bit flags, so MouseOver and Pressed can be held at the same time; Default means no bit is
    /// set.
    /// </summary>
    [Flags]
    internal enum PZButtonStates
    {
        Default  = 0,
        MouseOver = 1,
        Pressed = 2,
        Disabled = 4
    };

    /// <summary>
    /// Extended button
    /// </summary>
    public class PZButton : Button
    {
        #region Private fields
        /// <summary>
        /// Once assigned, the three state images belong to the button: Dispose releases them, while
        /// the setters replace the reference without disposing the previous image.
        /// </summary>
        Image _imageMouseOver = null;               //image used when mouse hovers over
        Image _imagePressed = null;
        Image _imageDisabled = null;
        const int PADDING = 6;
        PZButtonStates _state = PZButtonStates.Default;
        /// <summary>
        /// Margin in pixels used for the size in OnResize, the stretch rectangle in _drawImage and
        /// the offset of the generated disabled image.
        /// </summary>
        int _padding = PADDING;                     // padding from border towards images
        #endregion

        #region Constructor()
        public PZButton() : base()
        {
            base.BackColor = Color.Transparent;
        }
        #endregion

        #region Dispose()
        /// <summary>
        /// Releases the three state images whether or not disposing is true; base.Image is not
        /// released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_imageDisabled != null)
            {
                _imageDisabled.Dispose();
                _imageDisabled = null;
            }
            if (_imageMouseOver != null)
            {
                _imageMouseOver.Dispose();
                _imageMouseOver = null;
            }
            if (_imagePressed != null)
            {
                _imagePressed.Dispose();
                _imagePressed = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Images

        #region public Image ImageMouseOver {get;set;}
        [Description("Gets/Sets the image displayed when the mouse hovers over the button"),
        Category("Appearance")]
        public System.Drawing.Image ImageMouseOver
        {
            get { return _imageMouseOver ; }
            set { _imageMouseOver = value; }
        }
        #endregion

        #region public Image ImagePressed {get;set;}
        [Description("Gets/Sets the image displayed when the button is pressed"),
        Category("Appearance")]
        public System.Drawing.Image ImagePressed
        {
            get { return _imagePressed ; }
            set { _imagePressed = value; }
        }
        #endregion

        #region public Image ImageDisabled {get;set;}
        [Description("Gets/Sets the image displayed when the button is disabled"),
        Category("Appearance")]
        public System.Drawing.Image ImageDisabled
        {
            get { return _imageDisabled ; }
            set { _imageDisabled = value; }
        }
        #endregion

        #region public int Padding {get;set;}
        [Description("Gets/Sets distance between the image and the button's border"),
        Category("Appearance")]
        public int Padding
        {
            get { return _padding; }
            set { _padding = value; }
        }
        #endregion

        #region protected override void OnResize(EventArgs e) : sets client size to
        /// <summary>
        /// A 32×32 Image with padding 6 gives a 44×44 button. Setting Width and Height here raises
        /// a nested resize, which computes the same size and so changes nothing further. Assigning
        /// a new Image does not come through here.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            //set the control size based on the current image
            if (base.Image != null)
            {
                base.Width = base.Image.Width + _padding + _padding;
                base.Height = base.Image.Height + _padding + _padding;
            }

            base.OnResize (e);
        }
        #endregion

        #region private void _drawImage(Image img, Graphics g)
        private void _drawImage(Image img, Graphics g)
        {
            if (img == null)
            {
                return;
            }

            // With a 44×44 button and padding 6, dest becomes (6, 6, 32, 32), and the image is
            // stretched to it whatever its own size.
            Rectangle dest = new Rectangle (0, 0, base.Width, base.Height);
            dest.Inflate(-_padding,-_padding);
            g.DrawImage(img, dest);
        }
        #endregion

        #region protected override void OnPaint (PaintEventArgs e)
        /// <summary>
        /// Paint method
        /// </summary>
        /// <param name="e">Events arguments</param>
        protected override void OnPaint (PaintEventArgs e)
        {
            // The base Button paints first, so without an Image the standard look is left as it
            // is.
            base.OnPaint (e);

            if (base.Image == null)
            {
                return;
            }

            // Only the area being repainted is covered with the parent's pixels, and the region is
            // freed straight after the copy.
            Region r = new Region(e.ClipRectangle);
             
            PZControlPainter.DrawParentBackground (e.Graphics, r, this);

            r.Dispose();
            
            Image img = null;

            // A disabled button without ImageDisabled gets a grayed copy of Image at its natural
            // size at (padding, padding), and the method returns before the focus cue.
            if (Enabled == false)
            {
                img = ImageDisabled;

                if (img == null)
                {
                    ControlPaint.DrawImageDisabled(e.Graphics, Image, _padding, _padding, BackColor);
                    return;
                }
            } else
            {
                // Pressed is tested before MouseOver, so a pressed button shows ImagePressed, or
                // ImageMouseOver when no pressed image is set; any missing image falls back to
                // Image below.
                if ((_state & PZButtonStates.Pressed) != 0)
                {
                    img = ImagePressed;
                    if (img == null)
                    {
                        img = ImageMouseOver;
                    }
                } else
                    if ((_state & PZButtonStates.MouseOver) !=0)
                    {
                        img = ImageMouseOver;
                    }
            }
             

            if (img == null)
            {
                img = Image;
            }

            _drawImage(img, e.Graphics);

            if (this.ShowFocusCues && this.Focused)
            {
                // The focus rectangle comes from the client rectangle, so a partial repaint draws
                // it around the whole button.
                Rectangle focusRect = ClientRectangle;
                focusRect.Inflate(-3,-3);
                ControlPaint.DrawFocusRectangle (e.Graphics, focusRect, Colors.ForegroundDark, Color.Transparent);
            }
        }
        #endregion

        #region protected override void OnMouseEnter (EventArgs e)
        /// <summary>
        /// Overrides OnMouseEnter method
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnMouseEnter (EventArgs e)
        {
            // Refresh repaints at once, so the hover image shows without waiting for the next
            // paint.
            _state |= PZButtonStates.MouseOver;
            Refresh();
            base.OnMouseEnter (e);
        }
        #endregion

        #region protected override void OnMouseLeave (EventArgs e)
        /// <summary>
        /// Overrides OnMouseLeave method
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnMouseLeave (EventArgs e)
        {
            // Leaving also clears Pressed, so dragging off a held button returns it to the normal
            // image, and coming back shows only the hover image.
            _state &= ~PZButtonStates.MouseOver;
            _state &= ~PZButtonStates.Pressed;
            Refresh();
            base.OnMouseLeave (e);
        }
        #endregion

        #region protected override void OnMouseDown (MouseEventArgs e)
        /// <summary>
        /// Overrides OnMouseDown method
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnMouseDown (MouseEventArgs e)
        {
            // Only the left button marks the pressed state, and this override requests no repaint
            // itself.
            if (e.Button == MouseButtons.Left)
            {
                _state |= PZButtonStates.Pressed;
            }
            base.OnMouseDown (e);
        }
        #endregion

        #region protected override void OnMouseUp (MouseEventArgs e)
        protected override void OnMouseUp (MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _state &= ~PZButtonStates.Pressed;
            }
            base.OnMouseUp (e);
        }
        #endregion

        #endregion //Images
    }
}
