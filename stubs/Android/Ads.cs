// Stand-in for Google Mobile Ads (Android.Gms.Ads) and Plugin.Connectivity: not the real libraries.
// An ad loads when it has a unit id and shows a box on the phone's screen; no ad service is reached.
using System;
using Android.Content;
using Android.Host;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdLoaded() { }
        public virtual void OnAdClicked() { }

        /// <summary>A load calls back on the UI thread: loaded with a unit id, else it fails silently.</summary>
        internal static void Load(string unitId, Func<AdListener> listener, Action loaded) => Device.Post(() =>
        {
            if (string.IsNullOrEmpty(unitId))
                return;
            loaded();
            listener()?.OnAdLoaded();
        });
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class MobileAds
    {
        public static void Initialize(Context context)
        {
        }
    }

    public class AdView : ViewGroup
    {
        public AdView(Context context) : base(context) { }

        public string AdUnitId { get; set; }
        public AdSize AdSize { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request) => AdListener.Load(AdUnitId, () => AdListener, () => IsLoaded = true);

        public void Tap()
        {
            AdListener?.OnAdClicked();
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request) => AdListener.Load(AdUnitId, () => AdListener, () => IsLoaded = true);

        /// <summary>Puts the ad over the screen; back closes it.</summary>
        public void Show()
        {
            if (!IsLoaded)
                return;
            Device.Show(Device.Top, this);
        }

        public void Tap()
        {
            AdListener?.OnAdClicked();
        }

        internal void Close()
        {
            Device.Hide(this);
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    using Plugin.Connectivity.Abstractions;

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new PhoneConnectivity();

        /// <summary>The phone's network switch.</summary>
        class PhoneConnectivity : IConnectivity
        {
            public bool IsConnected => Device.Connected;
        }
    }
}
