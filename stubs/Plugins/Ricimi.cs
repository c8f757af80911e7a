// Stand-in for the Ricimi GUI kit (Popup, AnimatedButton): Open shows a pop-up at full scale, Close
// removes it (through Destroy, so at the end of the frame); AnimatedButton keeps `interactable` and
// its onClick event.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Ricimi
{
    public class Popup : MonoBehaviour
    {
        public void Open()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }

    public class AnimatedButton : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }
}
