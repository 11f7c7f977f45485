// A small replacement of the UIToolkit library, written for this project: texts drawn with placeholder glyphs.
using UnityEngine;

public class UIText {
    // The fonts are missing: every glyph is a blank placeholder of this size at scale 1.
    public const float glyphWidth = 16f;
    public const float glyphHeight = 24f;

    public readonly string fontName;
    public readonly string textureFilename;

    public UIText(string fontName, string textureFilename) {
        this.fontName = fontName;
        this.textureFilename = textureFilename;
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale) {
        return addTextInstance(text, xPos, yPos, scale, 1);
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth) {
        return UIToolkit.register(new UITextInstance(this, text, xPos, yPos, scale, depth));
    }

    public Vector2 sizeForText(string text, float scale) {
        int length = text == null ? 0 : text.Length;
        return new Vector2(glyphWidth * scale * length, glyphHeight * scale);
    }
}

// A text placed at a top-left pixel position; its size follows the text.
public class UITextInstance : UIObject {
    readonly UIText font;
    readonly float scale;

    public string text { get; set; }

    internal UITextInstance(UIText font, string text, float xPos, float yPos, float scale, int depth) {
        this.font = font;
        this.scale = scale;
        this.text = text;
        this.depth = depth;
        setFrame(xPos, yPos);
    }

    public override string kind => "text";
    public override string label => text;
    public override float width => font.sizeForText(text, scale).x;
    public override float height => font.sizeForText(text, scale).y;
    public override bool visible => text != null;

    // Takes it off screen for good.
    public void clear() {
        if (manager != null) manager.remove(this);
        text = null;
    }
}
