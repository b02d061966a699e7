/*
 * Ad networks and ad placements, each placement tagged by attribute with the ad type it shows and,
 * for banners, its screen position.
 */
namespace PeldaTro {
    [System.Serializable]
    public enum AdNetwork {
        Unity,
        Admob,
        Test,
        IronSource
    }

    public enum AdPlacement {
        [AdType(AdType.Rewarded)]
        Rewarded,

        [AdType(AdType.Interstitial)]
        Interstitial,

        /// <summary>
        /// The only placement here carrying a position attribute.
        /// </summary>
        [AdType(AdType.Banner)]
        [AdPos(AdPos.Bottom)]
        BottomBanner,

        [AdType(AdType.Rewarded)]
        Default,

        [AdType(AdType.Rewarded)]
        Cinema,

        [AdType(AdType.Rewarded)]
        Revive,

        [AdType(AdType.Rewarded)]
        X2Victory,

        [AdType(AdType.Rewarded)]
        X2GameOver,

        [AdType(AdType.Interstitial)]
        FinishLevel,

        [AdType(AdType.Interstitial)]
        FinishMiniGame,

        [AdType(AdType.Interstitial)]
        FinishComboMode,
    }

    /// <summary>
    /// Screen positions used by the AdPos attribute on banner placements.
    /// </summary>
    public enum AdPos {
        Top,
        Bottom
    }

    public enum AdType {
        Rewarded,
        Interstitial,
        Native,
        Banner
    }
}
