// Stand-in for UnityEngine.UI's Selectable: the base of the controls, with `interactable`.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
