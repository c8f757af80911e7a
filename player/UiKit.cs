// The UI part of scene 1, built in code: small helpers that make the canvas objects (texts, images,
// buttons, animators with their states) the way the scene and prefabs would hold them.
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameUi
{
    /// <summary>
    /// The canvas sits far above the level, so nothing of the world falls onto the UI colliders.
    /// </summary>
    static readonly Vector3 CanvasOrigin = new Vector3(0f, 10000f, 0f);

    /// <summary>
    /// Distance of the UI camera from the canvas plane: with a vertical field of view of 60 degrees
    /// one canvas unit is one screen pixel (960 / tan 30).
    /// </summary>
    const float UiCameraDistance = 1662.77f;

    static int _uiLayer;
    static int _itemLayer;

    /// <summary>
    /// A child object (parented before anything is added, so under an inactive root nothing wakes).
    /// </summary>
    static GameObject Go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
            go.layer = parent.gameObject.layer;
        }
        go.SetActive(active);
        return go;
    }

    static GameObject Go(string name, Transform parent, float x, float y, bool active = true)
    {
        var go = Go(name, parent, active);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static Text Txt(string name, Transform parent, string text, bool active = true)
    {
        var go = Go(name, parent, active);
        var t = go.AddComponent<Text>();
        t.text = text;
        t.color = Color.white;
        return t;
    }

    static Image Img(string name, Transform parent, bool active = true)
    {
        var go = Go(name, parent, active);
        var image = go.AddComponent<Image>();
        image.color = Color.white;
        return image;
    }

    /// <summary>
    /// A pressable object: an AnimatedButton, as the kit's buttons are. Its label is a child text.
    /// </summary>
    static GameObject Button(string name, Transform parent, string label, bool active = true)
    {
        var go = Go(name, parent, active);
        go.AddComponent<Image>();
        go.AddComponent<AnimatedButton>();
        if (label != null)
        {
            Txt(LabelName(name, label), go.transform, label);
        }
        return go;
    }

    /// <summary>
    /// Labels whose name starts with the menu prefix are localized by MenuLocalization; others keep
    /// their text.
    /// </summary>
    static string LabelName(string buttonName, string label)
    {
        return label.StartsWith(MenuPrefix) ? label : buttonName + "Label";
    }

    static AnimationClip Clip(string name, float length)
    {
        var clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        return clip;
    }

    /// <summary>
    /// An Animator for the states the code plays on it. The engine's Animator records the state it
    /// is told to play; the first state is the controller's default state, entered at once.
    /// </summary>
    static Animator Anim(GameObject go, params string[] states)
    {
        var animator = go.AddComponent<Animator>();
        var controller = new RuntimeAnimatorController();
        controller.name = go.name + "Controller";
        animator.runtimeAnimatorController = controller;
        animator.Play(states[0]);
        return animator;
    }

    /// <summary>
    /// An Animator whose states are the clips' names (the code plays them by clip name).
    /// </summary>
    static Animator Anim(GameObject go, params AnimationClip[] clips)
    {
        var states = new string[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            states[i] = clips[i].name;
        }
        return Anim(go, states);
    }

    /// <summary>
    /// A box collider on the Item layer, which the pickers and tutorial guides raycast from the UI
    /// camera (their ItemLayer masks).
    /// </summary>
    static void ItemCollider(GameObject go, float width, float height)
    {
        go.layer = _itemLayer;
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 10f);
    }

    static LayerMask ItemMask()
    {
        LayerMask mask = 1 << _itemLayer;
        return mask;
    }

    /// <summary>
    /// A pop-up prefab: an inactive root carrying a Ricimi Popup, its own MenuLocalization (a
    /// pop-up's labels are localized when it starts) and a title text.
    /// </summary>
    static GameObject PopUp(string name, Transform container, string title)
    {
        var go = Go(name, container, false);
        go.AddComponent<Popup>();
        var localization = go.AddComponent<MenuLocalization>();
        localization.StartsWithString = MenuPrefix;
        localization.IsPopUp = true;
        Txt(LabelName(name + "Title", title), go.transform, title);
        return go;
    }

    static GameObject[] Objects(string name, Transform parent, int count, bool active = true)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = Go(name + (i + 1), parent, active);
        }
        return objects;
    }

    static Text[] Texts(string name, Transform parent, int count)
    {
        var texts = new Text[count];
        for (int i = 0; i < count; i++)
        {
            texts[i] = Txt(name + (i + 1), parent, string.Empty);
        }
        return texts;
    }

    static Image[] Images(string name, Transform parent, int count)
    {
        var images = new Image[count];
        for (int i = 0; i < count; i++)
        {
            images[i] = Img(name + (i + 1), parent);
        }
        return images;
    }
}
