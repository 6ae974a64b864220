using System.Configuration;

namespace AvrWiz.Properties
{
	/// <summary>
	/// The program's settings, declared in its config file (App.config).
	/// </summary>
	public sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// A folder that replaces the AvrWiz folder beside the program when it exists.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("")]
		public string WizDir
		{
			get { return (string)this["WizDir"]; }
		}

		/// <summary>
		/// The address of the update server that "check for new version now" asks.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("http://updates.wizard-home.example")]
		public string UpdateUrl
		{
			get { return (string)this["UpdateUrl"]; }
		}
	}
}
