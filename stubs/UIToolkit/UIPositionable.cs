// A small replacement of the UIToolkit library, written for this project: shared small types and placement.
using UnityEngine;

public enum UIxAnchor { Left, Right }
public enum UIyAnchor { Top, Bottom }

public struct UIEdgeOffsets {
    public int top, left, bottom, right;

    public UIEdgeOffsets(int all) {
        top = left = bottom = right = all;
    }
}

public static class UIRelative {
    public static float xPixelsFrom(UIxAnchor anchor, int pixels) {
        return anchor == UIxAnchor.Left ? pixels : Screen.width - pixels;
    }

    public static float yPixelsFrom(UIyAnchor anchor, int pixels) {
        return anchor == UIyAnchor.Top ? pixels : Screen.height - pixels;
    }

    // The top-left position that centres a box of that size on screen.
    public static Vector2 center(float width, float height) {
        return new Vector2((Screen.width - width) / 2f, (Screen.height - height) / 2f);
    }
}

// Something with a frame on screen (pixels from the screen's top-left) that can be placed against its edges.
// It remembers its anchor: a point of the screen and the fraction of the frame that sits on it.
public abstract class UIPositionable {
    public float x { get; private set; }
    public float y { get; private set; }
    public abstract float width { get; }
    public abstract float height { get; }

    protected bool centered;
    float anchorX, anchorY, fracX, fracY;

    // Called after the frame moved or changed size.
    protected virtual void moved() { }

    protected void applyAnchor() {
        x = anchorX - fracX * width;
        y = anchorY - fracY * height;
        moved();
    }

    // Puts the top-left corner at (left, top), whatever the centring.
    internal void setFrame(float left, float top) {
        anchorX = left;
        anchorY = top;
        fracX = fracY = 0f;
        applyAnchor();
    }

    // Puts the point (px, py) at the fraction (fx, fy) of the frame, or at its centre once centred.
    void place(float px, float py, float fx, float fy) {
        if (centered) fx = fy = 0.5f;
        anchorX = px;
        anchorY = py;
        fracX = fx;
        fracY = fy;
        applyAnchor();
    }

    public void positionFromTopLeft(float percentFromTop, float percentFromLeft) {
        place(percentFromLeft * Screen.width, percentFromTop * Screen.height, 0f, 0f);
    }

    public void positionFromBottomLeft(float percentFromBottom, float percentFromLeft) {
        place(percentFromLeft * Screen.width, Screen.height - percentFromBottom * Screen.height, 0f, 1f);
    }

    public void pixelsFromTopLeft(int top, int left) {
        place(left, top, 0f, 0f);
    }

    public void pixelsFromBottomLeft(int bottom, int left) {
        place(left, Screen.height - bottom, 0f, 1f);
    }

    public void pixelsFromBottomRight(int bottom, int right) {
        place(Screen.width - right, Screen.height - bottom, 1f, 1f);
    }

    public void positionCenter() {
        place(Screen.width / 2f, Screen.height / 2f, 0.5f, 0.5f);
    }

    // Centres the frame across the screen and keeps its vertical anchor.
    public void positionCenterX() {
        anchorX = Screen.width / 2f;
        fracX = 0.5f;
        applyAnchor();
    }
}

// An element the toolkit lists and draws: a sprite (or a button, ...) or a text instance.
public abstract class UIObject : UIPositionable {
    public abstract string kind { get; }
    public abstract string label { get; }
    public abstract bool visible { get; }
    public int depth { get; internal set; }
    internal UIToolkit manager;
}
