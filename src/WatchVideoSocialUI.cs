/*
 * Sets localized texts and fonts each time the panel is enabled, and handles the watch-video
 * button. If the ad manager reports that a video can play, the social page is swapped for the
 * rewarded ad popup; otherwise an ads-unavailable message is shown on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoSocialUI : MonoBehaviour
{
    public Text title, messege, orText, watchText;
    private void OnEnable()
    {
        title.text = SupermallConstants.Watch_Video;
        title.font = Assets.SimpleLocalization.Localise.getFont();
        // Joins the two phrases with a single space between them.
        messege.text = Util.AppendString(SupermallConstants.After_Watching_a_video, " ", SupermallConstants.you_can_recieve);
        messege.font = Assets.SimpleLocalization.Localise.getFont();
        orText.text = SupermallConstants.Or;
        orText.font = Assets.SimpleLocalization.Localise.getFont();
        watchText.text = SupermallConstants.Watch;
        watchText.font = Assets.SimpleLocalization.Localise.getFont();
    }
    public void watchVideo()
    {
        // The pages change only when a video is playable.
        if (AdsManager.Instance.canUserPlayVideo())
        {
            UIManager.HidePage(UI_PAGES_ID.SocialUi);
            UIManager.ShowPage(UI_PAGES_ID.RewardedAdPopUP);
        }
        else
        {
            Singleton<TextManager>.Instance.addText(this.gameObject, TextManager.TEXTS.ADS_NO_AVAILABLE, string.Empty, false, -1);
        }
    }
}
