// The scene builders: in place of the engine's scene files, each holds only the objects, names,
// tags, prefabs and field values that the scripts look up or read; art is a blank placeholder.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Makes a UI object centred on its anchor: each offset is half the size, so the defaults
        /// 100 by 30 give offsetMin (-50, -15) and offsetMax (50, 15).
        /// </summary>
        static GameObject UI(string name, Transform parent, float width = 100, float height = 30)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rect = (RectTransform)go.transform;
            rect.offsetMin = new Vector2(-width / 2, -height / 2);
            rect.offsetMax = new Vector2(width / 2, height / 2);
            // With worldPositionStays false, the offsets just set are kept as local values under
            // the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Go(string name, Transform parent = null, string tag = "Untagged")
        {
            // Plain objects get no RectTransform, and the tag defaults to Untagged.
            var go = new GameObject(name) { tag = tag };
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// Returns the same object after deactivating it, so a builder can wrap a call whose object
        /// should start hidden.
        /// </summary>
        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        static Text Label(string name, Transform parent) { return UI(name, parent).AddComponent<Text>(); }
        static Image Picture(string name, Transform parent) { return UI(name, parent).AddComponent<Image>(); }

        static Button Press(string name, Transform parent, bool caption = false)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Image>();
            // With caption, the label is a child named Text under the button.
            if (caption) Label("Text", go.transform);
            return go.AddComponent<Button>();
        }

        static GameObject Menu(string name, Transform parent)
        {
            GameObject go = UI(name, parent, 1280, 640);
            go.AddComponent<CanvasGroup>();
            return go;
        }

        /// <summary>
        /// Each call makes a new asset object, so two assets with the same name are still distinct
        /// references.
        /// </summary>
        static Sprite Art(string name) { return new Sprite { name = name }; }
        static AudioClip Sound(string name) { return new AudioClip { name = name }; }
        static Texture Tex(string name) { return new Texture2D { name = name }; }
        static Material Mat(string name) { return new Material { name = name }; }

        static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

        // ---- scene 0

        public static void Splash()
        {
            GameObject splash = UI("Splash", null, 1280, 720);
            splash.AddComponent<StartGame>().Bar = Picture("Bar", splash.transform);
        }

        // ---- shared prefabs

        static GameObject PopupPrefab()
        {
            // Built inside EngineHost.Prefab, so the popup is a template that is never woken or
            // updated; each call builds a new one.
            return EngineHost.Prefab(() =>
            {
                GameObject go = UI("Popup", null, 400, 300);
                go.AddComponent<AudioSource>();
                PopUp popup = go.AddComponent<PopUp>();
                popup.title = Label("Title", go.transform);
                popup.msg = Label("Message", go.transform);
                // The button is made without a caption, so its label is added here and becomes
                // buttonText.
                popup.buttonText = Label("Text", Press("Button", go.transform).transform);
                popup.clicked = Sound("click");
                popup.popupSound = Sound("popup");
                return go;
            });
        }

        static GameObject LoadingPrefab()
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = UI("Loading", null, 600, 40);
                // Loading.Update fills this Image from the load's progress once levelName has
                // started a load.
                go.AddComponent<Loading>().Bar = Picture("Bar", go.transform);
                return go;
            });
        }
    }
}
