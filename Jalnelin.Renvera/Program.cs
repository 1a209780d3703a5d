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
			// The notice window belongs to this thread, which runs the windows; the updater adds
			// its notices from a background thread.
			TaskbarNotifyManager notices = TaskbarNotifyManager.Instance;
			if (frmController.Instance.Start(winstart))
			{
				Application.Run();
			}
		}
	}
}
