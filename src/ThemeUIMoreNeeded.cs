using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel over the level details that says what the player still needs before the level can be
/// unlocked: more landings, more player levels, or both.
/// </summary>
public class ThemeUIMoreNeeded : MonoBehaviour
{
    public Text LandingsText;
    public Text LevelsText;

    /// <summary>
    /// Shows both needs.
    /// </summary>
    public void Open(int landings, int levels)
    {
        gameObject.SetActive(true);
        LandingsText.gameObject.SetActive(true);
        LandingsText.text = string.Format("X {0}", landings);
        LevelsText.gameObject.SetActive(true);
        LevelsText.text = string.Format("X {0}", levels);
    }

    /// <summary>
    /// Shows one need: landings when landings is true, otherwise player levels.
    /// </summary>
    public void Open(bool landings, int amount)
    {
        gameObject.SetActive(true);
        LandingsText.gameObject.SetActive(landings);
        LevelsText.gameObject.SetActive(!landings);
        (landings ? LandingsText : LevelsText).text = string.Format("X {0}", amount);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
