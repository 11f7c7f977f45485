// A small replacement of the UIToolkit library, written for this project: the manager and the touch dispatch.
using System.Collections.Generic;
using UnityEngine;

public class UI : MonoBehaviour {
    public static UI instance;
    public static UIToolkit firstToolkit;

    public bool isHD => Screen.width >= 960;

    void Awake() {
        instance = this;
        firstToolkit = gameObject.GetComponent<UIToolkit>();
        if (firstToolkit == null) firstToolkit = gameObject.AddComponent<UIToolkit>();
    }
}

public class UIToolkit : MonoBehaviour {
    // The live elements in draw order: back (highest depth) to front, later ones over earlier ones.
    public readonly List<UIObject> elements = new List<UIObject>();
    readonly Dictionary<int, UITouchableSprite> held = new Dictionary<int, UITouchableSprite>();

    // Adds a new element to the first toolkit, if there is one.
    internal static T register<T>(T element) where T : UIObject {
        if (UI.firstToolkit != null) UI.firstToolkit.add(element);
        return element;
    }

    internal void add(UIObject element) {
        int i = elements.Count;
        while (i > 0 && elements[i - 1].depth < element.depth) i--;
        elements.Insert(i, element);
        element.manager = this;
    }

    internal void remove(UIObject element) {
        elements.Remove(element);
        element.manager = null;
    }

    // The last flag only asks for the sprite to be made at once; it does not hide it (UIBuild hides
    // the game-over sprite by hand after adding it so, and shows the main menu sprite as added).
    public UISprite addSprite(string filename, int xPos, int yPos, int depth, bool instantiateImmediately) {
        UISprite sprite = new UISprite(filename, xPos, yPos, depth);
        add(sprite);
        return sprite;
    }

    public void removeElement(UISprite sprite) {
        if (sprite != null) remove(sprite);
    }

    // The frontmost touchable element that answers at the point (pixels from the top-left).
    UITouchableSprite touchableAt(float px, float py) {
        for (int i = elements.Count - 1; i >= 0; i--) {
            UITouchableSprite t = elements[i] as UITouchableSprite;
            if (t != null && t.answers && t.hitTest(px, py)) return t;
        }
        return null;
    }

    void Update() {
        Touch[] touches = Input.touches;
        if (touches == null) return;
        foreach (Touch touch in touches) {
            float px = touch.position.x;
            float py = Screen.height - touch.position.y;
            UITouchableSprite target;
            if (touch.phase == TouchPhase.Began) {
                held.Remove(touch.fingerId);
                target = touchableAt(px, py);
                if (target == null) continue;
                held[touch.fingerId] = target;
                target.touchBegan(px, py);
                continue;
            }
            if (!held.TryGetValue(touch.fingerId, out target)) continue;
            bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            if (ended || !target.answers) held.Remove(touch.fingerId);
            if (!target.answers) {
                target.highlighted = false;
            } else if (ended) {
                target.touchEnded(px, py, touch.phase == TouchPhase.Canceled);
            } else {
                target.touchHeld(px, py, touch.phase == TouchPhase.Moved);
            }
        }
    }
}
