using System;
using Android.Gms.Ads;

namespace FenvaTra.Class
{
    /// <summary>
    /// Full-page ad listener: AdLoaded lets Utility show the ad once loaded, and a click while a
    /// task asked for the full-page ad marks the task and starts its timer.
    /// </summary>
    public class adlistener : AdListener
    {
        public event Action AdLoaded;

        public override void OnAdLoaded()
        {
            base.OnAdLoaded();
            AdLoaded?.Invoke();
        }

        public override void OnAdClicked()
        {
            base.OnAdClicked();
            if (Utility.AdType == "FullAds")
            {
                Utility.AdClicked = true;
                Utility.StartTimer();
            }
        }
    }
}
