using Android.Gms.Ads;

namespace FenvaTra.Class
{
    /// <summary>
    /// Banner listener: a tap while a task asked for a banner marks the task and starts its timer.
    /// </summary>
    public class Banneradlistener : AdListener
    {
        public override void OnAdClicked()
        {
            base.OnAdClicked();
            if (Utility.AdType == "Banner")
            {
                Utility.AdClicked = true;
                Utility.StartTimer();
            }
        }
    }
}
