// Stand-in for the Renvera installer, which can't be had. The server stand-in serves this program
// as the update's file to install; it installs nothing and only records, beside itself, that it
// was started.
using System;
using System.IO;

class Installer
{
	static void Main()
	{
		string self = System.Reflection.Assembly.GetExecutingAssembly().Location;
		File.WriteAllText(self + ".started", DateTime.Now.ToString("s") + Environment.NewLine);
		Console.WriteLine("Renvera installer stand-in started: " + self);
	}
}
