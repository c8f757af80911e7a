/*
 * Drives the single action button under the copter selector. SetupBuyButton hides every variant,
 * then shows play or selected for an unlocked copter, or one purchase variant by BuyType for a
 * locked one. The ad variant polls ad availability from Update. The coin and diamond handlers
 * check the balance, deduct it through a negative animation amount and unlock, or open the shop;
 * ButtonPlay selects the copter. Both unlocking and playing rebuild the button through a coroutine
 * after about 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour
{
    public CopterChanger Copters;
    public GameObject playObject;
    public GameObject selectedObject;
    public GameObject coinsObject;
    public GameObject coinsMoreObject;
    public GameObject moneyObject;
    public GameObject adsObject;
    public GameObject diamondsObject;
    public GameObject diamondsMoreObject;
    public GameObject adsDisabledObject;
    
    public Text coinsBuyText;
    public Text moneyBuyText;
    public Text adsBuyText;
    public Text diamondsBuyText;

    public GameObject LockObject;

    /// <summary>
    /// Kept from the last SetupBuyButton call so the button handlers and UpdateButton act on the
    /// same copter.
    /// </summary>
    CopterContainer.CopterDetails selectedDetails;
    int copterId;

    public void SetupBuyButton(CopterContainer.CopterDetails details, int id)
    {
        selectedDetails = details;
        copterId = id;
        // Every variant is cleared first so at most one shows after the checks below.
        playObject.SetActive(false);
        selectedObject.SetActive(false);
        coinsObject.SetActive(false);
        coinsMoreObject.SetActive(false);
        moneyObject.SetActive(false);
        adsObject.SetActive(false);
        diamondsObject.SetActive(false);
        diamondsMoreObject.SetActive(false);
        adsDisabledObject.SetActive(false);
        LockObject.SetActive(details.IsLocked);
        // Zero stops ad polling; only the Ad case sets it again.
        _adCheckTimer = 0;

        if (!details.IsLocked)
        {
            // An unlocked copter shows "selected" if it is the current one, otherwise "play".
            if (CopterContainer.Instance.CurrentId() == id)
            {
                selectedObject.SetActive(true);
            } else
            {
                playObject.SetActive(true);
            }
        } else
        switch (details.BuyType)
        {
            case CopterContainer.CopterBuyType.Coins:
                coinsObject.SetActive(true);
                coinsBuyText.text = $"X {details.Price}";
                break;
            case CopterContainer.CopterBuyType.Ad:
                // The disabled variant is always the opposite of the ad variant, so exactly one of
                // the two is visible.
                adsObject.SetActive(UnityAdsIntegration.Instance.IsRewardVideoAvailable("Character_Ad"));
                    adsDisabledObject.SetActive(!adsObject.activeSelf);
                    adsBuyText.text = $"X {details.Price}";
                // The first re-check comes 2 s after setup.
                _adCheckTimer = 2;
                break;
            case CopterContainer.CopterBuyType.RealMoney:
                moneyObject.SetActive(true);
                break;
            case CopterContainer.CopterBuyType.Diamonds:
                diamondsObject.SetActive(true);
                diamondsBuyText.text = $"X {details.Price}";
                break;
        }
    }

    /// <summary>
    /// A positive value is the time until the next ad availability check; zero or less means no
    /// polling.
    /// </summary>
    private float _adCheckTimer;
    private void Update()
    {
        if (_adCheckTimer > 0)
        {
            _adCheckTimer -= Time.deltaTime;
            
            if (_adCheckTimer <= 0)
            {
                // Re-arming to 3 keeps polling every 3 s until SetupBuyButton leaves the Ad case.
                _adCheckTimer = 3f;
                adsObject.SetActive(UnityAdsIntegration.Instance.IsRewardVideoAvailable("Character_Ad"));
                adsDisabledObject.SetActive(!adsObject.activeSelf);
            }
        }
    }

    /// <summary>
    /// This only plays a click and logs an analytics event; nothing is bought or unlocked here.
    /// </summary>
    public void ButtonBuy()
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
        CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UnlockCharacter, new Dictionary<string, object>
        {
            {"using ", "money"}
        });
    }

    public void ButtonPlay()
    {
        // The copter is selected first because ChangeIngameCopter reads CurrentId.
        CopterContainer.Instance.SelectCopter(copterId);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
        CameraShake.Instance.StartShake(0.5f, Vector3.up);
        Copters.ChangeIngameCopter();
        StartCoroutine(UpdateButton());
    }

    public void ButtonCoins()
    {
        if (SaveGame.Instance.CoinCount >= selectedDetails.Price)
        {
            // The price is passed negated and rounded up: a price of 250 passes -250.
            UIController.Instance.CollectCoinAnimate(-Mathf.CeilToInt(selectedDetails.Price));
            UnlockSelected();
            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UnlockCharacter, new Dictionary<string, object>
            {
                {"using ", "coins"}
            });
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
        } else
        {
            // Not enough coins: the shop opens with true, where the diamond path passes false.
            UIController.Instance.ButtonShop(true);
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
        }
    }

    public void ButtonMoreCoins()
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
        UIController.Instance.ButtonShop(true);
    }

    public void ButtonAd()
    {
        AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
        UnityAdsIntegration.Instance.ShowAdForCharacter();
    }

    public void ButtonDiamonds()
    {
        if (SaveGame.Instance.DiamondCount >= selectedDetails.Price)
        {
            UIController.Instance.CollectDiamondAnimate(-Mathf.CeilToInt(selectedDetails.Price));
            UnlockSelected();
            CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UnlockCharacter, new Dictionary<string, object>
            {
                {"using ", "diamonds"}
            });
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Click);
        } else
        {
            UIController.Instance.ButtonShop(false);
            AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
        }
    }

    /// <summary>
    /// ChangeCopter with unlock true reloads the item and calls SetupBuyButton once; the coroutine
    /// then rebuilds the button again after the delay.
    /// </summary>
    private void UnlockSelected()
    {
        CopterContainer.Instance.UnlockCopter(copterId);
        Copters.ChangeCopter(copterId, true);
        AudioController.Instance.Play(AudioTag.AudioTagEffect.CopterUnlock);
        StartCoroutine(UpdateButton());
    }

    /// <summary>
    /// Waits until more than 0.25 s of frame time has built up, then rebuilds the button from the
    /// stored details and id.
    /// </summary>
    IEnumerator UpdateButton()
    {
        float timer = 0f;
        while(timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        SetupBuyButton(selectedDetails, copterId);
    }
}
