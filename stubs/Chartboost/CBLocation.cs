// Stand-in for the Chartboost SDK: only the named ad locations the scripts pass to Heyzap.
namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		public override string ToString() { return name; }
	}
}
