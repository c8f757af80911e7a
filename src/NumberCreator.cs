using UnityEngine;

/// <summary>
/// The number on a building's counter box, drawn by a TextMesh on this object or below it.
/// </summary>
public class NumberCreator : MonoBehaviour
{
    public void SetNumber(int value)
    {
        GetComponentInChildren<TextMesh>(true).text = value.ToString();
    }
}
