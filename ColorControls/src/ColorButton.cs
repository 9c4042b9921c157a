/*
 * Draws a rectangular button whose fill, text and border colors come from one of two color sets,
 * picked by a pressed or normal state. Mouse down switches to the pushed state and takes focus,
 * and mouse up switches back. Each of these, a resize and every color property setter call
 * Invalidate, so OnPaint redraws with the current set. OnPaint makes new brushes and a pen on each
 * paint, centers the text where it fits, and disposes them after drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ColorControls
{
  public class ColorButton : Control
    {
       
        /// <summary>
        /// The two values pick which color set OnPaint uses.
        /// </summary>
        public enum States
        {
            Normal, Pushed
        }

        #region Variables
        private Color m_NormalBtnColor = Color.LightYellow;
        private Color m_NormalTxtColor = Color.Blue;
        private Color m_NormalBorderColor = Color.Black;

        private Color m_PushedBtnColor = Color.Blue;
        private Color m_PushedTxtColor = Color.Yellow;
        private Color m_PushedBorderColor = Color.Black;

        /// <summary>
        /// Set to Normal in the constructor and changed only by the mouse down and mouse up
        /// handlers.
        /// </summary>
        private ColorButton.States m_state;



        #endregion

        

        #region Properties

        /// <summary>
        /// The getter returns default(Color) and the setter discards the value, so painting never
        /// uses an inherited back color; the fill comes from NormalBtnColor or PushedBtnColor.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return default(Color);
            }

            set
            {
                 //do nothing
                }
                 
            }

        /// <summary>
        /// Text color is handled the same way: reads give default(Color), writes are ignored, and
        /// OnPaint uses NormalTxtColor or PushedTxtColor.
        /// </summary>
        public override Color ForeColor
        {
                      
            get
            {
                return default(Color);
            }

            set
            {
                
            }

           }
           
     #region Normal Mode
        /// <summary>
        /// Every color setter stores the value, then invalidates so the change shows on the next
        /// paint.
        /// </summary>
        public Color NormalBtnColor
        {
            get
            {
                return m_NormalBtnColor;
            }

            set
            {
                 m_NormalBtnColor = value;
                 this.Invalidate();

            }
        }


        public Color NormalTxtColor
        {
            get
            {
                return m_NormalTxtColor;
            }

            set
            {
                 m_NormalTxtColor = value;
                 this.Invalidate();

            }
        }

        
        public Color NormalBorderColor
        {
            get
            {
                return m_NormalBorderColor;
            }

            set
            {
                 m_NormalBorderColor = value;
                 this.Invalidate();

            }
        }
     #endregion
	 
     #region Pushed Mode
        public Color PushedBtnColor
        {
            get
            {
                return m_PushedBtnColor;
            }

            set
            {
                 m_PushedBtnColor = value;
                 this.Invalidate();

            }
        }


        public Color PushedTxtColor
        {
            get
            {
                return m_PushedTxtColor;
            }

            set
            {
                 m_PushedTxtColor = value;
                 this.Invalidate();

            }
        }


        public Color PushedBorderColor
        {
            get
            {
                return m_PushedBorderColor;
            }

            set
            {
                 m_PushedBorderColor = value;
                 this.Invalidate();

            }
        }
     #endregion

        #endregion

        #region Methods
        public ColorButton()
		{
			m_state = ColorButton.States.Normal; 
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
            m_state = ColorButton.States.Pushed;
            base.Focus();
            base.OnMouseDown(e);
			// Invalidate runs after the state change, so the repaint uses the pushed colors.
			Invalidate();
            
        }		
					

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any mouse up restores Normal, wherever the pointer is when the button is released.
            m_state = ColorButton.States.Normal;   
            base.OnMouseUp(e);
            Invalidate();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Both the fill rectangle and the text position depend on Width and Height, so a
            // resize must trigger a repaint.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
         
            Pen Borderpen;
            SolidBrush brush ; SolidBrush txtbrush;            
            if (m_state == ColorButton.States.Normal)
            {
               
                    brush = new SolidBrush(this.NormalBtnColor);
                    txtbrush = new SolidBrush(this.NormalTxtColor);
                    Borderpen = new Pen(this.NormalBorderColor);
            }

            else
            {
                    brush = new SolidBrush(this.PushedBtnColor);
                    txtbrush = new SolidBrush(this.PushedTxtColor);
                    Borderpen = new Pen(this.PushedBorderColor);
                               
            }

            g.FillRectangle(brush, 0, 0, this.Width, this.Height);
            // DrawRectangle with a one pixel pen covers width plus one pixels, so passing Width-1
            // keeps the border inside the control: at width 100 it spans pixels 0 to 99.
            g.DrawRectangle(Borderpen, 0, 0, this.Width-1, this.Height-1);

            SizeF sizef = g.MeasureString(this.Text, this.Font);
            float x = 0f; float y = 0f;

            // Text is centered only when it fits: width 100 and text width 40 give x = 30, while
            // wider text starts at x = 0 and is clipped on the right.
            if (sizef.Width < this.Width )
                 x = ( this.Width - sizef.Width) / 2;

            // Vertical placement follows the same rule: if the text is taller than the control, y
            // stays 0.
            if( sizef.Height < this.Height)
            y = (this.Height - sizef.Height) / 2;

            g.DrawString(this.Text, this.Font, txtbrush, x, y);

            // The brushes and pen are created on each paint, so they are released here.
            brush.Dispose(); txtbrush.Dispose(); Borderpen.Dispose();

        }
        #endregion
    }
}
