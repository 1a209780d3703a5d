/*
 * Declares the callback contract run when an asynchronous call ends, and the numbered statuses an
 * auto-update reports to that callback.
 */
namespace Jalnelin.Renvera
{
	/// <summary>
	/// A class implementing a callback, executed on end of asynchron call
	/// </summary>
    public interface INotifyTask
    {
        void Execute();
    }

	/// <summary>
	/// Status of an autoupdate - will be send to the callback
	/// </summary>
    public enum AutoUpdaterStatus
    {
        NoUpdatesFound = 0,
        UpdateFound = 1,
        Downloading = 2,
        Downloaded = 3,
        Installing = 4,
        Installed = 5,
        Error = 6
    }
    

}
