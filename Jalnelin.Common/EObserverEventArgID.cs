namespace Jalnelin.Common
{
	/// <summary>
	/// Summary description for EObserverEventArgID.
	/// </summary>
	public enum EObserverEventArgID
	{
		/// <summary>
		/// No explicit numbers, so reordering or inserting members shifts every following value.
		/// </summary>
		Connected,
		Disconnected,
		Updated,
		NewPlaze,
		Connecting
	}
}
