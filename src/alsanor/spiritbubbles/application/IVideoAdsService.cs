/*
 * Declares Init, Refresh, and ShowAd with an optional reward callback, plus ad state reported both
 * by query and by signal.
 */
using Alsanor.Signals;

namespace alsanor.spiritbubbles.application
{
    public interface IVideoAdsService
    {
        Signal<VideoAdsService.State> VideoAdsStatusUpdatedSignal { get; }

        void Init();
        void Refresh(bool shouldNotifyUserOnReward = false);
        void ShowAd(System.Action<string, int> onReward = null);
        VideoAdsService.State GetState();
    }
}
