namespace Jalnelin.Renvera
{
	/// <summary>
	/// Opens the message center
	/// </summary>
	public class NotifyTaskNewMessages : INotifyTask
	{
		public void Execute()
		{
			Tasks.OpenJalnelinMessages();
		}
	}

	/// <summary>
	/// Opens the editor that names a new Plaze
	/// </summary>
	public class NotifyTaskNewPlaze : INotifyTask
	{
		public void Execute()
		{
			Tasks.EditNewPlaze();
		}
	}

	/// <summary>
	/// Starts the download of a found update
	/// </summary>
	public class NotifyTaskDownloadUpdate : INotifyTask
	{
		private AutoUpdater _updater;

		public NotifyTaskDownloadUpdate(AutoUpdater updater)
		{
			_updater = updater;
		}

		public void Execute()
		{
			_updater.DownloadUpdate();
		}
	}

	/// <summary>
	/// Installs a downloaded update
	/// </summary>
	public class NotifyTaskInstallUpdate : INotifyTask
	{
		private AutoUpdater _updater;

		public NotifyTaskInstallUpdate(AutoUpdater updater)
		{
			_updater = updater;
		}

		public void Execute()
		{
			_updater.InstallUpdate();
		}
	}
}
