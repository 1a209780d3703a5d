/*
 * Static helpers that edit a URL query parameter, build a count label with a singular or plural
 * noun, and place a form inside the screen's working area.
 */
using System;
using System.Drawing;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Contains several small helper methods
	/// </summary>
	public class Common
	{
		public static string AppendParamToURL(string url, string paramName, string paramValue)
		{
			string newUrl = "";
			string param = paramName + "=" + paramValue;
			// An existing name=value pair is rewritten in place and keeps its ? or & separator.
			// Requiring that separator before the name stops aa from matching a. An absent name is
			// appended after & when the URL already has a query, otherwise after ?.
			newUrl = Regex.Replace(url, "([?&])" + paramName + "=[^&]*", "${1}" + param);
			if (!Regex.IsMatch(url, "[?&]" + paramName + "="))
			{
				if (url.IndexOf("?") >= 0)
				{
					newUrl = url + "&" + param;
				}
				else
				{
					newUrl = url + "?" + param;
				}
			}
			return newUrl;
		}

		public static string FormatPlural(int number, string one, string more)
		{
			string str = number.ToString() + " ";
			// Only exactly 1 takes the singular form, so 0 and negative numbers get the plural.
			if (number == 1)
			{
				return str + one;
			}
			else
			{
				return str + more;
			}
		}

		/// <summary>
		/// Restores a form at desired position
		/// If the form goes off screen, it is positioned to a fully visible position
		/// </summary>
		public static void RestoreForm(Form frm, int left, int top)
		{
			if (left < 0)
			{
				left = 0;
			}
			if (top < 0)
			{
				top = 0;
			}

			Rectangle rectWork = SystemInformation.WorkingArea;
			int right = left + frm.Width;
			int bottom = top + frm.Height;

			// if the form would be off screen
			if (right > rectWork.Right)
			{
				left = rectWork.Right - frm.Width;
			}
			if (bottom > rectWork.Bottom)
			{
				top = rectWork.Bottom - frm.Height;
			}

			frm.Left = left;
			frm.Top = top;
		}
	}
}
