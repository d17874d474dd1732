using OnePF;

namespace Common
{
	/// <summary>
	/// A value that differs by platform, given as a JSON block keyed by build type name
	/// (BuildVersions.Types), e.g. {"GooglePaid": "id1", "IosPaid": "id2"}.
	/// </summary>
	public class Setting
	{
		private JSON values;

		public Setting(JSON values)
		{
			this.values = values;
		}

		/// <summary>
		/// The value for the running build type; an empty string when the block has none, as
		/// BuildVersions.GetSetting gives for a missing key.
		/// </summary>
		public string Get()
		{
			string platform = BuildVersions.Instance.CurrentType.ToString();
			return values.fields.ContainsKey(platform) ? values.ToString(platform) : string.Empty;
		}
	}
}
