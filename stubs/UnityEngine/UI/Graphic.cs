// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic: the base of the UI elements, with a
// colour; the UI is not drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic
    {
    }
}
