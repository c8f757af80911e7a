/*
 * Runs the level-up pop-up. Start counts how many levels the saved experience covers and shows the
 * diamond prize, which is the per-level prize times the number of levels. It switches the level
 * label to the new level once the animation clip ends. ButtonClose applies those levels to the
 * save, shoots the diamonds and may show an endless-mode unlock pop-up before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelUpController : MonoBehaviour
{
    public Animator LevelUpAnimator;
    public Text PlayerLevelText;
    public Text DiamondPrizeText;
    public AnimationClip LevelUpAnimation;

    private float _textUpdateTimer;
    /// <summary>
    /// Number of levels the saved experience covers; counted in Start and counted back down to zero
    /// by UpgradeLevel.
    /// </summary>
    private int _levelsGained;

    private void Start()
    {
        var exp = SaveGame.Instance.PlayerExperiense;
        var level = SaveGame.Instance.PlayerLevel;

        _levelsGained = 0;

        var gained = true;

        // Counts levels the same way as PlayerLevelFiller: subtract each threshold until the rest
        // is below the next, always counting at least one.
        while (gained)
        {
            exp -= MissionController.Instance.GetNextPlayerLevel(level);
            level += 1;
            _levelsGained += 1;

            if (exp < MissionController.Instance.GetNextPlayerLevel(level))
            {
                gained = false;
            }
        }

        // Shows the old level first; Update swaps in the new level after the clip length.
        PlayerLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 1);

        var diamondPrize = MissionController.Instance.GetNextPlayerLevelPrize() * _levelsGained;
        LocalizationLoader.Instance.SetText(DiamondPrizeText, "Locale.Collect");
        // The localized label comes first and the prize amount after it.
        DiamondPrizeText.text = string.Format("{1} {0}", diamondPrize, DiamondPrizeText.text);

        LevelUpAnimator.Play(LevelUpAnimation.name, -1, 0f);
        _textUpdateTimer = LevelUpAnimation.length;
        AudioController.Instance.Play(AudioTag.AudioTagEffect.LevelComplete);
    }

    internal void Update()
    {
        // Once the timer has run out, the label has been updated and later frames do nothing.
        if (_textUpdateTimer <= 0)
        {
            return;
        }

        _textUpdateTimer -= Time.deltaTime;

        if (_textUpdateTimer <= 0)
        {
            PlayerLevelText.text = string.Format("{0}", SaveGame.Instance.PlayerLevel + 1 + _levelsGained);
        }
    }

    public void ButtonClose()
    {
        UpgradeLevel();

        // The endless-unlock pop-up is shown only when the saved flag is true, and the flag is
        // then set to false so it shows once.
        if (GameDataController.Exists("ShowEndlessUnlock") && GameDataController.Load<bool>("ShowEndlessUnlock"))
        {
            UIController.Instance.ShowEndlessModeUnlockedPopUp();
            GameDataController.Save(false, "ShowEndlessUnlock");
        }

        GetComponent<Ricimi.Popup>().Close();
    }

    private void UpgradeLevel()
    {
        // The prize is computed before the loop, since the loop counts _levelsGained back down to
        // zero.
        var diamondPrize = MissionController.Instance.GetNextPlayerLevelPrize() * _levelsGained;

        while (_levelsGained > 0)
        {
            // Each counted level subtracts the value returned by GetNextPlayerLevel() before the
            // saved level goes up.
            SaveGame.Instance.PlayerExperiense -= MissionController.Instance.GetNextPlayerLevel();
            SaveGame.Instance.PlayerLevel += 1;
            _levelsGained -= 1;
        }

        DiamondFlier.Instance.ShootDiamonds(new Vector3(0, 10, 0), diamondPrize);
    }
}
