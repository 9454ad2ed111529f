// Stand-in for the GameAnalytics SDK: Manager.cs imports the namespace and calls nothing in it.
namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
	}
}
