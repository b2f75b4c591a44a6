/// <summary>
/// Lifecycle stages an interstitial ad can go through.
/// </summary>
public enum InterstitialEvent
{
    OPENED,
    LOADED,
    FAILED,
    CLOSED
}
