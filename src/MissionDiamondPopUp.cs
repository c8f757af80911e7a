/*
 * Closes the mission diamond pop-up. One diamond flies out at once; after a 0.25 second delay, a
 * localized new-missions effect is spawned for six seconds and the pop-up closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionDiamondPopUp : MonoBehaviour
{
    public GameObject Effect;

    public void ClosePopUp()
    {
        StartCoroutine(WaitAndClose());
        DiamondFlier.Instance.ShootDiamonds(new Vector3(0f, 10f), 1);
    }

    private IEnumerator WaitAndClose()
    {
        var timer = 0f;
        while (timer <= 0.25f)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        // Effect is optional; its first child Text receives the localized message.
        if (Effect != null)
        {
            var effectInstance = Instantiate(Effect, UIController.Instance.transform);
            LocalizationLoader.Instance.SetText(effectInstance.transform.GetComponentInChildren<Text>(), "Locale.NewMissions");
            Destroy(effectInstance, 6f);
        }
        GetComponent<Ricimi.Popup>().Close();
    }
}
