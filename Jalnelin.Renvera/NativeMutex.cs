/*
 * Wraps a mutex handle from NativeMethods.CreateNativeMutex in a WaitHandle so it can be waited on
 * like other handles. The shorter constructors pass an empty name and store the created-new flag
 * in a static field. ReleaseNativeMutex releases the handle, zeroes it and then closes the wait
 * handle.
 */
using System;
using System.Threading;

namespace Jalnelin.Renvera
{
	/*
	 * Demonstrates using native named mutex
	 *
	 **/
	public class NativeMutex: WaitHandle
	{
		#region Constructors
		public NativeMutex():this(false,String.Empty, out newlyCreated) {}
		public NativeMutex(bool initiallyOwned) : this(initiallyOwned,String.Empty, out newlyCreated) {}
		public NativeMutex(bool initiallyOwned, string name) : this(initiallyOwned,name, out newlyCreated) {}
		public NativeMutex(bool initiallyOwned, string name, out bool createdNew)
		{
			mutexHandle = NativeMethods.CreateNativeMutex(initiallyOwned, name, out createdNew);
			newlyCreated = createdNew; //to hide the weird class contruction signature
			this.Handle = (IntPtr)mutexHandle;
		}
		#endregion

		public void ReleaseNativeMutex()
		{
			NativeMethods.ReleaseNativeMutex(mutexHandle);
			mutexHandle = 0;
			Close();
		}

		private static bool newlyCreated;

		uint mutexHandle;

	}
}
