// Stand-ins for the Appodeal and Chartboost ad SDKs: there is no ad network here, so no ad is ever
// loaded or shown; the calls print what they would show.
using System;

namespace AppodealAds.Unity.Common
{
	public interface ISkippableVideoAdListener
	{
		void onSkippableVideoLoaded();
		void onSkippableVideoFailedToLoad();
		void onSkippableVideoShown();
		void onSkippableVideoFinished();
		void onSkippableVideoClosed();
	}

	public interface INonSkippableVideoAdListener
	{
		void onNonSkippableVideoLoaded();
		void onNonSkippableVideoFailedToLoad();
		void onNonSkippableVideoShown();
		void onNonSkippableVideoFinished();
		void onNonSkippableVideoClosed();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed();
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public static class Appodeal
	{
		public static object skippableListener, nonSkippableListener, rewardedListener;
		public static void confirm(int adTypes) { }
		public static void initialize(string appKey, int adTypes) { }
		public static void setAutoCache(int adTypes, bool autoCache) { }
		public static bool show(int adTypes)
		{
			Console.WriteLine("Appodeal: no ad loaded, none shown");
			return false;
		}
		/// <summary>
		/// The listener is only stored here: the Appodeal SDK calls its methods as a video loads,
		/// shows, finishes and closes, but nothing in this stub calls any of them.
		/// </summary>
		public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) => skippableListener = listener;
		public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) => nonSkippableListener = listener;
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedListener = listener;
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation();
	}

	public static class Chartboost
	{
		public static void setAutoCacheAds(bool autoCache) { }
		public static void showInterstitial(CBLocation location) => Console.WriteLine("Chartboost: an interstitial");
		public static void showMoreApps(CBLocation location) => Console.WriteLine("Chartboost: more apps");
	}
}
