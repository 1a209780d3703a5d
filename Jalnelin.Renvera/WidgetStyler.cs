/*
 * Applies a shared look to WinForms controls by walking the control tree of a form or user
 * control. Each control is styled by its type and, for labels, by its name prefix. StyleForm and
 * StyleUserControl hand each top-level child to StyleWidget, which then recurses into that child's
 * own children.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// WidgetStyler does not extend any class, intendet to style all kind of widgets
	/// </summary>
	public class WidgetStyler
	{
		/// <summary>
		/// Primary method 
		/// </summary>
		public static void StyleForm(Form frm)
		{			
			foreach (Control ctrl in frm.Controls)
			{
				StyleWidget(ctrl);
			}			
		}


		/// <summary>
		/// Style a usercontrol
		/// </summary>
		public static void StyleUserControl(UserControl uctl)
		{
			foreach (Control ctrl in uctl.Controls)
			{
				StyleWidget(ctrl);
			}
		}

		/// <summary>
		/// Style a single widget recursive
		/// </summary>
		public static void StyleWidget(Control ctrl)
		{
			// Type tests run in order and only the first match is styled. A nested UserControl
			// returns before the loop below, so its children are not touched here.
			if ( ctrl is  Label)
			{
				StyleLabel(ctrl as Label);
			}
			else  if ( ctrl is  TextBoxBase)
			{
				StyleInput(ctrl as TextBoxBase);
				
			}
			else if ( ctrl is Button)
			{
				StyleButton(ctrl as Button);
			}
			else if (ctrl is UserControl)
			{
				return;
			}
			// Labels, text boxes and buttons also fall through to this loop, so any child controls
			// they hold are styled too.
			foreach (Control child in ctrl.Controls)
			{
				StyleWidget(child);
			} 
		}

		#region KnownStyles
		private static void StyleLabel(Label ctrl)
		{
			// lblHead is tested first: such labels grow by 2 points and turn bold, so an 8.25 pt
			// font becomes 10.25 pt. Names starting with lblCap only turn bold, and all other
			// labels keep their look.
			if (ctrl.Name.StartsWith("lblHead"))
			{
				Font origFont = ctrl.Font;
				ctrl.Font = new Font(origFont.FontFamily, origFont.Size+2, origFont.Style | FontStyle.Bold);
				ctrl.ForeColor = Color.FromArgb(50,100,140);
				return;
			}

			if (ctrl.Name.StartsWith("lblCap"))
			{
				Font origFont = ctrl.Font;
				ctrl.Font = new Font(origFont.FontFamily, origFont.Size, origFont.Style | FontStyle.Bold);
				ctrl.ForeColor = Color.FromArgb(50, 100, 140);
				return;
			}
		}

		private static void StyleInput(TextBoxBase ctrl)
		{
			ctrl.BorderStyle = BorderStyle.FixedSingle; 
		}
        
		private static void StyleButton(Button ctrl)
		{
			
		}
		#endregion

	}

	


}
