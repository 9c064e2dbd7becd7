/*
 * Runs the perfection bonus popup. On enable it fills in the localised texts, the current
 * popularity and the bonus amount, sets the bar width, plays cheers and shows confetti. Claim then
 * pays the bonus into coins and stats, logs it, plays the coin effect and hides the popup.
 */
using UnityEngine;
using Assets.SimpleLocalization;
using UnityEngine.UI;

public class PerfectionRewardPopup : MonoBehaviour
{
    public Text title;
    public RectTransform ProgressBar;
    public Text popularityText;
    public Text rewardText;
    public Text rewardedText;
    public Text claimText;
    public GameObject confiett;

    void OnEnable()
    {
        title.text = SupermallConstants.PERFECTION_REWARD;
        rewardedText.text = SupermallConstants.Rewarded;
        popularityText.text = CustomerGenerationDetails.CurrentPopularityForLevel.ToString();
        rewardText.text = ObjectiveHandler.getBonusReward().ToString();
        claimText.text = SupermallConstants.Claim;

        claimText.font = Localise.getFont();
        rewardedText.font = Localise.getFont();
        title.font = Localise.getFont();

        // The width is set to a fixed 156 while the height is kept.
        ProgressBar.sizeDelta = new Vector2(156f, ProgressBar.sizeDelta.y);
        SoundManager.Play(SOUND.CHEERS);
        confiett.SetActive(true);
    }

    public void Claim()
    {
        // getBonusReward is called four times, but it reads only the scene name and static fields,
        // so each call gives the same amount.
        XP.Coins += ObjectiveHandler.getBonusReward();
        Game.GameData.CoinsMadeCount += ObjectiveHandler.getBonusReward();
        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, ObjectiveHandler.getBonusReward(),"inGame Finish reward");
        HudEffect.Insatnce.Effect(claimText.transform.position, EFFECT_TYPE.COINS, ObjectiveHandler.getBonusReward().ToString(), LoadAllAssets.Coins);
        transform.gameObject.SetActive(false);
    }

}
