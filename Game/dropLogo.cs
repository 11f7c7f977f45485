/// <summary>
/// Start runs a timed sequence: the logo fades and slides in, after two seconds it slides out while
/// the loading object appears, and one second later the Asteroid2012 scene loads.
/// </summary>
[System.Serializable]
public class dropLogo : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject logo;
    public UnityEngine.GameObject loading;

    public virtual System.Collections.IEnumerator Start() {
        tween();
        yield return new UnityEngine.WaitForSeconds(2);
        tweenMiddle();
        yield return new UnityEngine.WaitForSeconds(1);
        UnityEngine.Application.LoadLevel("Asteroid2012");
    }

    public virtual void tween() { 
		iTween.FadeFrom(logo, new Boo.Lang.Hash {{"alpha", 0}, {"time",1}});
		// MoveFrom starts the logo at x -0.8 and moves it back to its placed position, running
		// from 0.4s to 1.2s.
		iTween.MoveFrom(logo, new Boo.Lang.Hash {{"x", -0.8f}, {"time",0.8f}, {"delay", 0.4f}});
	}

    public virtual void tweenMiddle() {
		iTween.MoveTo(logo, new Boo.Lang.Hash {{"x", 2}, {"time",0.8f}, {"delay", 0.4f}});
		iTween.FadeFrom(loading, new Boo.Lang.Hash {{"alpha", 0}, {"time",2}});
		iTween.MoveTo(loading, new Boo.Lang.Hash {{"x", 0.5f}, {"time",0.8f}, {"delay", 0.4f}});
	}
}
