using Jalnelin.Settings;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// The options of the Skype integration, kept through SettingsManager. Templates take the
	/// placeholders %i, %p, %c, %u, %g and %t.
	/// </summary>
	public class SkypeSettings
	{
		public static bool UpdateLocation
		{
			get { return SettingsManager.GetInt("SkypeUpdateLocation", 0) != 0; }
			set { SettingsManager.SetValue("SkypeUpdateLocation", value ? 1 : 0); }
		}

		public static bool UpdateMoodText
		{
			get { return SettingsManager.GetInt("SkypeUpdateMoodText", 0) != 0; }
			set { SettingsManager.SetValue("SkypeUpdateMoodText", value ? 1 : 0); }
		}

		public static bool SendMessageOut
		{
			get { return SettingsManager.GetInt("SkypeSendMessageOut", 0) != 0; }
			set { SettingsManager.SetValue("SkypeSendMessageOut", value ? 1 : 0); }
		}

		public static bool SendMessageIn
		{
			get { return SettingsManager.GetInt("SkypeSendMessageIn", 0) != 0; }
			set { SettingsManager.SetValue("SkypeSendMessageIn", value ? 1 : 0); }
		}

		public static string MoodTextTemplate
		{
			get { return SettingsManager.GetString("SkypeMoodTextTemplate", "%i is at %p, %c"); }
			set { SettingsManager.SetValue("SkypeMoodTextTemplate", value); }
		}

		/// <summary>
		/// The message sent on an outgoing call
		/// </summary>
		public static string MessageTemplateOut
		{
			get { return SettingsManager.GetString("SkypeMessageTemplateOut", "I am calling you from %p, %c. It is %t here."); }
		}

		/// <summary>
		/// The message sent on an incoming call
		/// </summary>
		public static string MessageTemplateIn
		{
			get { return SettingsManager.GetString("SkypeMessageTemplateIn", "I am answering you from %p, %c. It is %t here."); }
		}

		public static bool SendMessageOnCall
		{
			get { return SendMessageOut || SendMessageIn; }
		}

		public static bool SkypeIntegrationEnabled
		{
			get { return UpdateLocation || UpdateMoodText || SendMessageOnCall; }
		}
	}
}
