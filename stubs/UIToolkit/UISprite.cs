// A small replacement of the UIToolkit library, written for this project: sprites and touchable sprites.
using System;
using UnityEngine;

public class UISprite : UIObject {
    // The art is missing: every image is a blank placeholder of this size.
    public const int imageWidth = 128;
    public const int imageHeight = 48;

    public string filename { get; protected set; }
    public bool hidden { get; set; }
    internal UIVerticalLayout layout;

    public UISprite(string filename, float xPos, float yPos, int depth) {
        this.filename = filename;
        this.depth = depth;
        setFrame(xPos, yPos);
    }

    public override string kind => "sprite";
    public override string label => filename;
    public override float width => imageWidth;
    public override float height => imageHeight;
    public override bool visible => !hidden && (layout == null || !layout.hidden);

    // From now on the sprite's position names its centre instead of its top-left corner.
    public void centerize() {
        if (centered) return;
        centered = true;
        setFrame(x - width / 2f, y - height / 2f);
    }
}

// A sprite that answers touches; the toolkit sends it the touches that began on it.
public abstract class UITouchableSprite : UISprite {
    public UIEdgeOffsets highlightedTouchOffsets;
    public bool disabled;
    protected internal bool highlighted;

    protected UITouchableSprite(string filename, int xPos, int yPos) : base(filename, xPos, yPos, 1) { }

    public bool answers => manager != null && visible && !disabled;

    // Whether the point (pixels from the top-left) is in the frame grown by highlightedTouchOffsets.
    public bool hitTest(float px, float py) {
        UIEdgeOffsets o = highlightedTouchOffsets;
        // This grown frame is tested whether or not the sprite is highlighted, so a touch can
        // begin in the margin, unlike UIToolkit, which grows the touch frame by these offsets only
        // while the sprite is highlighted.
        return px >= x - o.left && px <= x + width + o.right && py >= y - o.top && py <= y + height + o.bottom;
    }

    internal virtual void touchBegan(float px, float py) => highlighted = true;

    internal virtual void touchHeld(float px, float py, bool moved) { }

    internal virtual void touchEnded(float px, float py, bool canceled) => highlighted = false;
}

public class UIButton : UITouchableSprite {
    public string highlightedFilename;
    public AudioClip touchDownSound;
    public event Action<UIButton> onTouchUpInside;

    protected UIButton(string filename, string highlightedFilename, int xPos, int yPos) : base(filename, xPos, yPos) {
        this.highlightedFilename = highlightedFilename;
    }

    public static UIButton create(string filename, string highlightedFilename, int xPos, int yPos) {
        return UIToolkit.register(new UIButton(filename, highlightedFilename, xPos, yPos));
    }

    public override string kind => "button";
    public override string label => highlighted ? highlightedFilename : filename;

    protected void raiseTouchUpInside() => onTouchUpInside?.Invoke(this);

    internal override void touchBegan(float px, float py) {
        base.touchBegan(px, py);
        if (touchDownSound != null) AudioSource.PlayClipAtPoint(touchDownSound, Vector3.zero);
    }

    internal override void touchEnded(float px, float py, bool canceled) {
        base.touchEnded(px, py, canceled);
        if (!canceled && hitTest(px, py)) raiseTouchUpInside();
    }
}

// Raises onTouchIsDown every frame while held, and onTouchUpInside on any release.
public class UIContinuousButton : UIButton {
    public event Action<UIButton> onTouchIsDown;

    protected UIContinuousButton(string filename, string highlightedFilename, int xPos, int yPos)
        : base(filename, highlightedFilename, xPos, yPos) { }

    public static new UIContinuousButton create(string filename, string highlightedFilename, int xPos, int yPos) {
        return UIToolkit.register(new UIContinuousButton(filename, highlightedFilename, xPos, yPos));
    }

    public override string kind => "continuous";

    internal override void touchBegan(float px, float py) {
        base.touchBegan(px, py);
        onTouchIsDown?.Invoke(this);
    }

    internal override void touchHeld(float px, float py, bool moved) => onTouchIsDown?.Invoke(this);

    internal override void touchEnded(float px, float py, bool canceled) {
        highlighted = false;
        raiseTouchUpInside();
    }
}

// A tap flips selected and raises onToggle; setting selected in code does not.
public class UIToggleButton : UITouchableSprite {
    public string selectedFilename;
    public string highlightedFilename;
    public bool selected;
    public event Action<UIToggleButton, bool> onToggle;

    UIToggleButton(string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos) : base(filename, xPos, yPos) {
        this.selectedFilename = selectedFilename;
        this.highlightedFilename = highlightedFilename;
    }

    public static UIToggleButton create(string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos) {
        return UIToolkit.register(new UIToggleButton(filename, selectedFilename, highlightedFilename, xPos, yPos));
    }

    public override string kind => "toggle";
    public override string label => highlighted ? highlightedFilename : selected ? selectedFilename : filename;

    internal override void touchEnded(float px, float py, bool canceled) {
        base.touchEnded(px, py, canceled);
        if (canceled || !hitTest(px, py)) return;
        selected = !selected;
        onToggle?.Invoke(this, selected);
    }
}

// Drawn with its track image; a touch that begins or moves on it sets value from x across the track.
public class UISlider : UITouchableSprite {
    public string knobFilename;
    public event Action<UISlider, float> onChange;
    float _value;

    /// <summary>
    /// The knob image is kept only by name: no knob is drawn or moved, and label stays the track's
    /// filename whatever the value, unlike UIToolkit, whose slider moves a knob sprite along the
    /// track as the value changes.
    /// </summary>
    UISlider(string knobFilename, string trackFilename, int xPos, int yPos) : base(trackFilename, xPos, yPos) {
        this.knobFilename = knobFilename;
    }

    public static UISlider create(string knobFilename, string trackFilename, int xPos, int yPos) {
        return UIToolkit.register(new UISlider(knobFilename, trackFilename, xPos, yPos));
    }

    public override string kind => "slider";

    public float value {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }

    void follow(float px) {
        value = (px - x) / width;
        onChange?.Invoke(this, _value);
    }

    internal override void touchBegan(float px, float py) {
        base.touchBegan(px, py);
        follow(px);
    }

    internal override void touchHeld(float px, float py, bool moved) {
        if (moved) follow(px);
    }
}
