// Stands in for the ad network SDK: one ad source that loads when asked and plays each ad to its end at once.
using System;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> CPAdLoadedCallback;
        public static Action<string> VideoAdLoadedCallback;
        public static Action<string> AdShowSuccessCallback;
        public static Action<string> AdShowFailedCallback;
        public static Action<string> AdCompleteCallback;
        public static Action<string> AdCloseCallback;
        public static Action<string> AdClickCallback;
        public static Action<string> AdRewardSuccessCallback;
        public static Action<string> AdRewardFailedCallback;

        static string appId;
        static bool loaded;

        public static void Initialize(string id)
        {
            appId = id;
        }

        public static void PreloadAd()
        {
            if (appId == null)
            {
                PreloadAdFailedCallback?.Invoke("not initialized");
                return;
            }
            loaded = true;
            PreloadAdSuccessCallback?.Invoke(appId);
            VideoAdLoadedCallback?.Invoke(appId);
        }

        public static bool CouldShowAd(string scene)
        {
            return loaded;
        }

        public static void ShowAd(string scene)
        {
            if (!loaded)
            {
                AdShowFailedCallback?.Invoke("no ad loaded");
                return;
            }
            AdShowSuccessCallback?.Invoke(scene);
            AdCompleteCallback?.Invoke(scene);
            AdRewardSuccessCallback?.Invoke(scene);
            AdCloseCallback?.Invoke(scene);
        }
    }
}
