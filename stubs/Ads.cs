// Stand-in for the ad plug-ins (IMobileSdkAdsUnityPlugin for the banner, GreeAdsReward for the
// reward campaign): nothing is sent anywhere; the banner's shown or hidden state is kept.
using System.Collections.Generic;

public static class IMobileSdkAdsUnityPlugin {
    public enum AdType { AD_TYPE_DEFAULT }
    public enum AdAlignPosition { AD_ALIGN_POSITION_CENTER }
    public enum AdValignPosition { AD_VALIGN_POSITION_TOP }

    static readonly List<bool> banners = new List<bool>();

    public static void registerInline(string publisherId, string mediaId, string spotId) { }
    public static void start(string spotId) { }
    public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign) {
        banners.Add(true);
        return banners.Count - 1;
    }
    public static void setVisibility(int adViewId, bool visible) { banners[adViewId] = visible; }
    // Whether the last banner shown is visible now.
    public static bool BannerVisible { get { return banners.Count > 0 && banners[banners.Count - 1]; } }
}

public static class GreeAdsReward {
    public static void setAppInfo(string siteId, string siteKey, bool useSandbox) { }
    public static void sendAction(string campaignId, string advertisement, string scheme) { }
}
