// Stand-in for UnityEngine.UI's Text: keeps its string; the player's
// `show` prints the active texts.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }
}
