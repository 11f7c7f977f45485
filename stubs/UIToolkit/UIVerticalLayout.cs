// A small replacement of the UIToolkit library, written for this project: a vertical stack of sprites.
using System.Collections.Generic;
using UnityEngine;

// Children are stacked top to bottom, spacing pixels apart; the layout's size is the stack's size.
public class UIVerticalLayout : UIPositionable {
    public GameObject client;
    public bool hidden;
    readonly List<UISprite> children = new List<UISprite>();
    int _spacing;
    bool updating;

    public UIVerticalLayout(int spacing) {
        _spacing = spacing;
        // Nothing is parented to this object, so moving or hiding it does not affect the children,
        // unlike UIToolkit, where children hang under the container's client object.
        client = new GameObject("UIVerticalLayout");
    }

    public int spacing {
        get { return _spacing; }
        set { _spacing = value; applyAnchor(); }
    }

    public override float width {
        get {
            float w = 0f;
            foreach (UISprite c in children) if (c.width > w) w = c.width;
            return w;
        }
    }

    public override float height {
        get {
            float h = 0f;
            foreach (UISprite c in children) h += c.height;
            return children.Count == 0 ? 0f : h + _spacing * (children.Count - 1);
        }
    }

    public void addChild(params UISprite[] newChildren) {
        foreach (UISprite c in newChildren) {
            if (c == null || c.layout == this) continue;
            if (c.layout != null) c.layout.removeChild(c, false);
            c.layout = this;
            children.Add(c);
        }
        applyAnchor();
    }

    public void removeChild(UISprite child, bool removeFromManager) {
        if (child == null) return;
        if (children.Remove(child)) child.layout = null;
        if (removeFromManager && child.manager != null) child.manager.removeElement(child);
        applyAnchor();
    }

    public void beginUpdates() => updating = true;

    public void endUpdates() {
        updating = false;
        applyAnchor();
    }

    protected override void moved() {
        if (updating) return;
        float top = y;
        foreach (UISprite c in children) {
            c.setFrame(x, top);
            top += c.height + _spacing;
        }
    }
}
