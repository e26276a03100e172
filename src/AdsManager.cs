/*
 * Sets up the ads service when the object wakes and shows rewarded ads on request. The ad's
 * outcome is passed to whichever of the three caller-supplied events matches it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

/// <summary>
/// Shows rewarded ads and reports the result through the events it is given.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    public string GameId;
    public bool TestMode;

    private void Awake()
    {
        instance = this;
        // ShowRewardedAd depends on this initialization having run first.
        Advertisement.Initialize(GameId, TestMode);
    }

    /// <summary>
    /// A null event is skipped.
    /// </summary>
    public void ShowRewardedAd(UnityEvent finished, string placement, UnityEvent skipped, UnityEvent failed)
    {
        ShowOptions options = new ShowOptions();
        // This runs when the ad ends; a result with no case leaves resultEvent null, so nothing
        // fires.
        options.resultCallback = (ShowResult result) =>
        {
            UnityEvent resultEvent = null;
            switch (result)
            {
                case ShowResult.Finished:
                    resultEvent = finished;
                    break;
                case ShowResult.Skipped:
                    resultEvent = skipped;
                    break;
                case ShowResult.Failed:
                    resultEvent = failed;
                    break;
            }
            if (resultEvent != null)
            {
                resultEvent.Invoke();
            }
        };
        Advertisement.Show(placement, options);
    }
}
