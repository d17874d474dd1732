// Stand-in for the Chartboost SDK's CBLocation: the named places in the game where an ad may show.
namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation IAPStore = new CBLocation("IAP Store");
		public static readonly CBLocation MainMenu = new CBLocation("Main Menu");
		public static readonly CBLocation Settings = new CBLocation("Settings");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
