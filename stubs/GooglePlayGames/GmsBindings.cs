// Stands in for the Google Play Games plug-in's Android binding classes that src/Com names
// (Com.Google.Android.Gms...: GoogleApiClient, PendingResult, Status, Stats_LoadPlayerStatsResultObject).
// Types only: nothing here calls the Java side.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient { }
	public class PendingResult<R> { }
	public class Status { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
