// Stand-in for UnityEngine.UI's Scrollbar (the game's volume sliders): a value from 0 to 1; as in
// Unity, setting a new value raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        float _value;

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == _value) return;
                _value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}
