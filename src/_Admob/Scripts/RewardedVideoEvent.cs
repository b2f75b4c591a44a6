/// <summary>
/// Lifecycle stages of a rewarded video ad, the reward among them.
/// </summary>
public enum RewardedVideoEvent
{
    OPENED,
    REWARDED,
    CLOSED,
    FAILED
}
