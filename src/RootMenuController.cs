/*
 * Builds a menu preview of each copter that has a prefab and shows only the selected one, then
 * lets the player buy stat upgrades for that copter. Start clones the prefabs into copterDetails,
 * keyed by container index, and copies the template's place, scale, rotation and animator onto
 * each clone. SetActive switches which clone is visible and records _selected, which the three
 * upgrade methods read. Each upgrade looks up a price in a CopterChanger table by the copter's
 * current level and pays it in coins or diamonds depending on its size. SetActive does nothing
 * until Start has filled the dictionary.
 */
using UnityEngine;

/// <summary>
/// Its event functions run before those of scripts left at the default order of 0.
/// </summary>
[DefaultExecutionOrder(-80)]
public class RootMenuController : MonoBehaviour
{
	/// <summary>
	/// Template whose parent, local position, scale, rotation and Animator controller every preview
	/// clone copies; it is hidden once the clones exist.
	/// </summary>
	public GameObject DefaultCopter;
	public CopterChanger Copters;

	/// <summary>
	/// Maps container index to preview clone; indices whose CopterPrefab is null get no entry, so
	/// every lookup goes through ContainsKey first.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, GameObject> copterDetails;
	/// <summary>
	/// Index last passed to SetActive; it picks the stats and prices used by the upgrade methods
	/// and stays 0 until SetActive runs.
	/// </summary>
	private int _selected;

	void Start()
	{
		var count = CopterContainer.Instance.Copters.Count;
		copterDetails = new System.Collections.Generic.Dictionary<int, GameObject>(count);
		for (int i = 0; i < count; i++)
		{
			if (CopterContainer.Instance.Copters[i].CopterPrefab != null)
			{
				// instance of default prefab
				var copter = Instantiate(CopterContainer.Instance.Copters[i].CopterPrefab, DefaultCopter.transform.parent);

				copter.GetComponent<CopterRotator>().enabled = false;
				copter.transform.localPosition = DefaultCopter.transform.localPosition;
				copter.transform.localScale = DefaultCopter.transform.localScale;
				copter.transform.localRotation = DefaultCopter.transform.localRotation;

				// Copy animation component
				var anima = copter.AddComponent<Animator>();
				anima.runtimeAnimatorController = DefaultCopter.GetComponent<Animator>().runtimeAnimatorController;

				// get rid of trails in the menu
				var trails = copter.transform.GetComponentsInChildren<TrailRenderer>();
				foreach (var trail in trails)
				{
					trail.gameObject.SetActive(false);
				}

				// activate the right one
				copter.SetActive(CopterContainer.Instance.CurrentId() == i);

				// set ui layers
				copter.layer = LayerMask.NameToLayer("UI");
				// ChangeLayersRecursively only changes descendants, which is why the clone's own
				// layer is set on the line above.
				ChangeLayersRecursively(copter.transform, "UI");

				copterDetails.Add(i, copter);
			}
		}

		// With the template hidden, SetActive re-applies the current selection and also stores it
		// in _selected for the upgrade buttons.
		DefaultCopter.SetActive(false);
		SetActive(CopterContainer.Instance.CurrentId());
	}

	/// <summary>
	/// Depth-first walk that sets the layer of every descendant of trans but not trans itself; the
	/// layer index is looked up again for each child.
	/// </summary>
	static void ChangeLayersRecursively(Transform trans, string name)
	{
		foreach (Transform child in trans)
		{
			child.gameObject.layer = LayerMask.NameToLayer(name);
			ChangeLayersRecursively(child, name);
		}
	}

	/// <summary>
	/// Shows the clone at copterId and hides every other clone that is active. An id with no clone,
	/// because it has no prefab or is out of range, leaves all clones hidden but still becomes
	/// _selected.
	/// </summary>
	public void SetActive(int copterId)
	{
		// Returns before Start has built the dictionary, so an early call does not even update
		// _selected.
		if (copterDetails == null)
			return;

		_selected = copterId;
		var count = CopterContainer.Instance.Copters.Count;
		for (int i = 0; i < count; i++)
		{
			// The chosen clone is activated even if it is already active; the others are only
			// touched when they are currently active.
			if (copterDetails.ContainsKey(i) && i == copterId)
			{
				copterDetails[i].SetActive(true);
			}
			else if (copterDetails.ContainsKey(i) && copterDetails[i] != null && copterDetails[i].activeSelf)
			{
				copterDetails[i].SetActive(false);
			}
		}
	}

	public void Resume()
	{
		UIController.Instance.Resume();
	}

	public void Shop()
	{
		UIController.Instance.ButtonShop();
	}

	/// <summary>
	/// The copter's Lifes level indexes UpgradePrizeLives, clamped to the last entry, so a level
	/// past the table's end keeps paying the final price (table length 4, level 6: index min(3, 6)
	/// = 3). A price above 10 is charged in coins and 10 or less in diamonds. When the balance is
	/// short, the shop opens and the Purchase sound plays instead of the upgrade.
	/// </summary>
	public void UpgradeStability()
	{
		var lives = CopterContainer.Instance.Copters[_selected].Lifes;
		var changeValue = CopterChanger.UpgradePrizeLives[Mathf.Min(CopterChanger.UpgradePrizeLives.Length - 1, lives)];

		// The price alone picks the currency: 250 would be paid in coins, 5 in diamonds.
		if (changeValue > 10)
		{
			if (SaveGame.Instance.CoinCount >= changeValue)
			{
				// The stat is raised first, then the balance is reduced through CollectCoinAnimate
				// with a negative amount rather than by writing SaveGame directly.
				CopterContainer.Instance.UpgradeLives(_selected);
				UIController.Instance.CollectCoinAnimate(-changeValue);
				Copters.ChangeCopter(_selected, false);

				CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UpgradeCharacter,
				new System.Collections.Generic.Dictionary<string, object>
				{
					{"Lives ", _selected}
				});

				AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
			}
			else
			{
				// A coin shortfall opens the shop with true, while a diamond shortfall calls
				// ButtonShop without an argument.
				UIController.Instance.ButtonShop(true);
				AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
			}
		}
		else
		{
			if (SaveGame.Instance.DiamondCount >= changeValue)
			{
				CopterContainer.Instance.UpgradeLives(_selected);
				UIController.Instance.CollectDiamondAnimate(-changeValue);
				Copters.ChangeCopter(_selected, false);

				CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UpgradeCharacter,
				new System.Collections.Generic.Dictionary<string, object>
				{
					{"Lives ", _selected}
				});

				AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
			}
			else
			{
				UIController.Instance.ButtonShop();
				AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
			}
		}
	}

	/// <summary>
	/// Follows the same flow as UpgradeStability, but the level is Toughness, the table is
	/// UpgradePrizeWindResisitance, and the stat is raised by UpgradeWindResistance.
	/// </summary>
	public void UpgradeWindResistance()
	{
		var stability = CopterContainer.Instance.Copters[_selected].Toughness;
		var changeValue = CopterChanger.UpgradePrizeWindResisitance[Mathf.Min(CopterChanger.UpgradePrizeWindResisitance.Length - 1, stability)];

		if (changeValue > 10)
		{
			if (SaveGame.Instance.CoinCount >= changeValue)
			{
				CopterContainer.Instance.UpgradeWindResistance(_selected);
				UIController.Instance.CollectCoinAnimate(-changeValue);
				Copters.ChangeCopter(_selected, false);

				CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UpgradeCharacter,
				new System.Collections.Generic.Dictionary<string, object>
				{
					{"WindResistance ", _selected}
				});

				AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
			}
			else
			{
				UIController.Instance.ButtonShop(true);
				AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
			}
		}
		else
		{
			if (SaveGame.Instance.DiamondCount >= changeValue)
			{
				CopterContainer.Instance.UpgradeWindResistance(_selected);
				UIController.Instance.CollectDiamondAnimate(-changeValue);
				Copters.ChangeCopter(_selected, false);

				CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UpgradeCharacter,
				new System.Collections.Generic.Dictionary<string, object>
				{
					{"WindResistance ", _selected}
				});

				AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
			}
			else
			{
				UIController.Instance.ButtonShop();
				AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
			}
		}
	}

	/// <summary>
	/// Follows the same flow, with AdjustmentForce as the level, UpgradePrizeAdjustment as the
	/// table and UpgradeAdjustment as the upgrade.
	/// </summary>
	public void UpgradeFirstStat()
	{
		var adjustment = CopterContainer.Instance.Copters[_selected].AdjustmentForce;
		var changeValue = CopterChanger.UpgradePrizeAdjustment[Mathf.Min(CopterChanger.UpgradePrizeAdjustment.Length - 1, adjustment)];

		if (changeValue > 10)
		{
			if (SaveGame.Instance.CoinCount >= changeValue)
			{
				CopterContainer.Instance.UpgradeAdjustment(_selected);
				UIController.Instance.CollectCoinAnimate(-changeValue);
				Copters.ChangeCopter(_selected, false);

				CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UpgradeCharacter,
				new System.Collections.Generic.Dictionary<string, object>
				{
					{"Adjustment ", _selected}
				});

				AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
			}
			else
			{
				UIController.Instance.ButtonShop(true);
				AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
			}
		}
		else
		{
			if (SaveGame.Instance.DiamondCount >= changeValue)
			{
				CopterContainer.Instance.UpgradeAdjustment(_selected);
				UIController.Instance.CollectDiamondAnimate(-changeValue);
				Copters.ChangeCopter(_selected, false);

				CustomAnalytics.Instance.CustomEvent(CustomAnalytics.UpgradeCharacter,
				new System.Collections.Generic.Dictionary<string, object>
				{
					{"Adjustment ", _selected}
				});

				AudioController.Instance.Play(AudioTag.AudioTagEffect.BonusYeah);
			}
			else
			{
				UIController.Instance.ButtonShop();
				AudioController.Instance.Play(AudioTag.AudioTagEffect.Purchase);
			}
		}
	}
}
