using System;
using System.Runtime.InteropServices;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// The kernel32 mutex calls behind NativeMutex
	/// </summary>
	internal class NativeMethods
	{
		private const int ERROR_ALREADY_EXISTS = 183;

		[DllImport("kernel32", SetLastError = true)]
		private static extern uint CreateMutex(IntPtr mutexAttributes, bool initialOwner, string name);

		[DllImport("kernel32")]
		private static extern bool ReleaseMutex(uint mutex);

		[DllImport("kernel32")]
		private static extern bool CloseHandle(uint handle);

		/// <summary>
		/// createdNew is false when a mutex of that name already existed
		/// </summary>
		public static uint CreateNativeMutex(bool initiallyOwned, string name, out bool createdNew)
		{
			uint mutex = CreateMutex(IntPtr.Zero, initiallyOwned, name);
			createdNew = Marshal.GetLastWin32Error() != ERROR_ALREADY_EXISTS;
			return mutex;
		}

		public static void ReleaseNativeMutex(uint mutex)
		{
			ReleaseMutex(mutex);
			CloseHandle(mutex);
		}
	}
}
