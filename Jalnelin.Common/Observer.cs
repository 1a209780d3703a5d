/*
 * Provides a shared event hub: code passes an EObserverEventArgID to FireEvent on the static
 * Instance, and each handler on Notify receives the sender and the wrapped ID.
 */
using System;

namespace Jalnelin.Common
{
	public delegate void ObserverEventHandler(object sender, ObserverEventArgs e);

	public class ObserverEventArgs : EventArgs
	{
		private EObserverEventArgID _id;

		public ObserverEventArgs(EObserverEventArgID id)
		{
			_id = id;
		}

		public EObserverEventArgID ID {
			get {
				return _id ;
			}
		}
	}

	/// <summary>
	/// Summary description for Observer.
	/// </summary>
	public class Observer
	{
		public event ObserverEventHandler Notify;

		private static readonly Observer _instance = new Observer();

		public static Observer Instance 
		{
            get { return _instance; } 
		}

		/// <summary>
		/// Because this constructor is public, other instances can exist apart from Instance, each
		/// with its own Notify subscribers.
		/// </summary>
		public Observer()
		{
		}

		public void FireEvent(object sender, EObserverEventArgID id)
		{
			FireEvent(sender, new ObserverEventArgs(id));
		}

		public void FireEvent(object sender, ObserverEventArgs arg)
		{
			onFireEvent(sender, arg);
		}

		protected void onFireEvent(object sender, ObserverEventArgs arg)
		{
			// Notify is null when nothing is subscribed, so firing then does nothing.
			if(Notify != null)
			{
				Notify(sender, arg);
			}
		}
	}
}
