using System;
using System.Windows.Forms;

namespace Jalnelin.Renvera
{
	public class Program
	{
		/// <summary>
		/// Started with /winstart by the Windows Run entry, the program follows
		/// EWindowsStartBehavior; it ends through frmController.ShutDown.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			bool winstart = Array.IndexOf(args, "/winstart") >= 0;
			if (frmController.Instance.Start(winstart))
			{
				Application.Run();
			}
		}
	}
}
