using Android.Content;
using Android.Gms.Ads;

namespace License_Check_App.Class
{
    /// <summary>
    /// Builds and loads the full-page ads that Utility shows.
    /// </summary>
    public static class AdWrapper
    {
        public static InterstitialAd ConstructFullPageAdd(Context context, string unitId)
        {
            InterstitialAd ad = new InterstitialAd(context);
            ad.AdUnitId = unitId;
            return ad;
        }

        public static void CustomBuild(InterstitialAd ad)
        {
            ad.LoadAd(new AdRequest.Builder().Build());
        }
    }
}
