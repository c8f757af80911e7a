/*
 * Each time the panel is enabled, fills either the coin or the diamond shop, chosen by IsCoinShop,
 * with pack sizes from the static counts and prices from UnityIAPManager. It routes button presses
 * to the ad, purchase and trade services. Coin rewards and trades change balances through
 * UIController's animated collect calls rather than through SaveGame. Nothing is filled if the ads
 * or purchase manager instance is missing at enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
	public bool IsCoinShop;
	public Text CoinAdCountText;
	public Text Coin1CountText;
	public Text Coin2CountText;
	public Text Coin3CountText;
	public Text Coin4CountText;
	public Text DiamondTradeText;
	public Text Diamond1CountText;
	public Text Diamond2CountText;
	public Text Diamond3CountText;
	public Text Coin1PrizeText;
	public Text Coin2PrizeText;
	public Text Coin3PrizeText;
	public Text DoublePackPrizeText;
	public Text Diamond1PrizeText;
	public Text Diamond2PrizeText;
	public GameObject AdForCoinsButton;
	public GameObject AdForCoinsDisabled;
	public GameObject TradeButton;
	public GameObject TradeButtonDisabled;
	public GameObject NoAdsButton;
	public Text NoAdsPrizeText;

	/// <summary>
	/// Number of coins granted by CoinAdReward.
	/// </summary>
	public int CoinAdCount = 100;
	/// <summary>
	/// Coin cost of one diamond in ButtonCoinsToDiamonds.
	/// </summary>
	public int DiamondTradeCount = 500;

	/// <summary>
	/// Static, so pack sizes can be read without a ShopUI instance; OnEnable shows them as text.
	/// </summary>
	public static int Coin1IAPCount = 400;
	public static int Coin2IAPCount = 1760;
	public static int Coin3IAPCount = 4500;
	public static int Coin4IAPCount = 10000;

	public static int Diamond1IAPCount = 1;
	public static int Diamond2IAPCount = 12;
	public static int Diamond3IAPCount = 25;

	void OnEnable()
	{
		if (UnityAdsIntegration.Instance == null || UnityIAPManager.Instance == null)
			return;

		if(IsCoinShop)
		{
			Coin1CountText.text = string.Format("{0}", Coin1IAPCount);
			Coin3CountText.text = string.Format("{0}", Coin3IAPCount);
			Coin4CountText.text = string.Format("{0}", Coin4IAPCount);
			Diamond3CountText.text = string.Format("{0}", Diamond3IAPCount);
			Diamond2CountText.text = string.Format("{0}", Diamond2IAPCount);

			// The coin shop shows the prices at diamond index 1 and coin indices 0, 2 and 3; Coin2
			// and Diamond1 price texts are not set here.
			Diamond2PrizeText.text = UnityIAPManager.Instance.GetDiamondPrize(1);
			Coin1PrizeText.text = UnityIAPManager.Instance.GetCoinPrize(0);
			Coin3PrizeText.text = UnityIAPManager.Instance.GetCoinPrize(2);
			DoublePackPrizeText.text = UnityIAPManager.Instance.GetCoinPrize(3);

			// The ad button shows only when a reward video for the "Coins_Ad" placement is ready;
			// otherwise its disabled variant shows.
			AdForCoinsButton.SetActive(UnityAdsIntegration.Instance.IsRewardVideoAvailable("Coins_Ad"));
			AdForCoinsDisabled.SetActive(!AdForCoinsButton.activeSelf);
			CustomAnalytics.Instance.CustomEvent(CustomAnalytics.OpenShopCoins, null);

			if(NoAdsButton != null)
			{
				// The no-ads offer and its price show only while IAPDone is 0.
				NoAdsButton.SetActive(SaveGame.Instance.IAPDone == 0);
				if(NoAdsButton.activeSelf)
					NoAdsPrizeText.text = UnityIAPManager.Instance.GetNoAdsPrize();
			}
		}
		else
		{
			DiamondTradeText.text = string.Format("{0}", DiamondTradeCount);
			Diamond1CountText.text = string.Format("{0}", Diamond1IAPCount);
			Diamond2CountText.text = string.Format("{0}", Diamond2IAPCount);
			Diamond3CountText.text = string.Format("{0}", Diamond3IAPCount);
			Coin4CountText.text = string.Format("{0}", Coin4IAPCount);

			Diamond1PrizeText.text = UnityIAPManager.Instance.GetDiamondPrize(0);
			Diamond2PrizeText.text = UnityIAPManager.Instance.GetDiamondPrize(1);
			DoublePackPrizeText.text = UnityIAPManager.Instance.GetCoinPrize(3);

			UpdateTradeButton();
			CustomAnalytics.Instance.CustomEvent(CustomAnalytics.OpenShopDiamonds, null);
		}
	}

	/// <summary>
	/// With a TradeButton assigned, hides it and its disabled variant; it is called on diamond-shop
	/// enable, after trades and after ad rewards.
	/// </summary>
	public void UpdateTradeButton()
	{
		if (TradeButton == null)
			return;

		TradeButton.SetActive(false);
		TradeButtonDisabled.SetActive(false);
	}

	public void CoinAdReward()
	{
		UIController.Instance.CollectCoinAnimate(CoinAdCount);
		AudioController.Instance.Play(AudioTag.AudioTagEffect.CoinFly);

		if (TradeButton != null)
			UpdateTradeButton();
	}

	public void ButtonAd()
	{
		UnityAdsIntegration.Instance.ShowAdForCoins();
	}

	public void ButtonNoAds()
	{
		UnityIAPManager.Instance.BuyNoAds();
	}

	public void ButtonCoinsToDiamonds()
	{
		// A trade needs at least DiamondTradeCount coins, so 500 coins buy one diamond; below that
		// the press does nothing.
		if (SaveGame.Instance.CoinCount < DiamondTradeCount)
			return;

        UIController.Instance.CollectDiamondAnimate(1);
		UIController.Instance.CollectCoinAnimate(-DiamondTradeCount);
		AudioController.Instance.Play(AudioTag.AudioTagEffect.DiamondFly);
		UpdateTradeButton();
	}

	public void ButtonCoinIAP(int id)
	{
		// The purchase sound plays before the store call, whatever the purchase's outcome.
		AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
		UnityIAPManager.Instance.BuyCoins(id);
	}

	public void ButtonDiamondIAP(int id)
	{
		AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
		UnityIAPManager.Instance.BuyDiamonds(id);
	}
}
