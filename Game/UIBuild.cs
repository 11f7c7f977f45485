/*
 * Builds and runs the touch interface with the UIToolkit classes. Start loads the saved volume,
 * sensitivity and sound settings, builds the pause, options and start panels, and leaves only the
 * start menu showing. GameStarted hides the menus, creates the HUD text and buttons, resets
 * GameMechanic's counters and starts the ship, radar, level and movement controller; the HUD
 * buttons act on whichever ship last called ResetShip. ResetGame and ResetEndGame both tear play
 * down through CleanUpLevel, the first going back to the start menu and the second showing the
 * game-over screen, whose button returns there through GameOverCleanUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ThinksquirrelSoftware;

public class UIBuild : MonoBehaviour {

	public GameObject spaceShip;
	public SpaceStation _spaceStation;
	public Portal portal;
	private GameObject _myShip;
	public GameObject _radarTextureObject;
	public AudioClip buttonSound;
    public string aTexture;
    public string versionText;
	public Material retroSky;
	public Material[] quadrantSky;
	
	private float _volume; 
	/// <summary>
	/// Read by SpaceShip's tilt input, which divides it by 3. It is always 3 + 3 ×
	/// _sensitivityAdjust, so an adjust of -1 to 1 gives 0 to 6, and the default adjust of 0 gives
	/// 3.
	/// </summary>
	public float multiplier;
	private bool _sound;
	/// <summary>
	/// Kept in the range -1 to 1 when set through SetSensitivityAdjust, which maps the slider's 0
	/// to 1 onto it; this is the value saved under "sensitivity".
	/// </summary>
	private float _sensitivityAdjust = 0;
	public int tCount = 0;

	public bool showFPS = false;
	public bool pauseSelected = false;
	private bool gamestart = false;
	public float htxtx;
	/// <summary>
	/// Seconds between refreshes of the FPS readout; timeleft counts down from this value and is
	/// reset to it.
	/// </summary>
	public float updateInterval = 0.5F;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval 
	private float timeleft; // Left time for current interval

	
  	/// <summary>
  	/// Lines shown by DisplayMessage, oldest first. Each delayed DeleteOldestMessage call removes
  	/// the entry at index 0.
  	/// </summary>
  	private ArrayList messages = new ArrayList();
	
	private UITextInstance _go_Text;
	private UITextInstance _go_Score;
	private UITextInstance _textArea;
    private UITextInstance _version;
	/// <summary>
	/// The small top-left line from SmlMsgSystem; CleanUpLevel clears it.
	/// </summary>
	private UITextInstance _text1;
	private UITextInstance _textX;
    private UITextInstance _textY;
	private UITextInstance _textZ;
	private UITextInstance _lives;
    private UITextInstance _metal;
    private UITextInstance _bombs;
	private UITextInstance _scores;
	private UITextInstance _hiscores;
	private UITextInstance _textMain;
	private UITextInstance _FPSDisplay;
	/// <summary>
	/// One text instance that holds every queued line, rebuilt on each change by UpdateDisplay; it
	/// is null when the queue is empty.
	/// </summary>
	private UITextInstance _messageText;
	
	private UIVerticalLayout _StartMenuPanel;
	private UIVerticalLayout _StartMenuPanelNS;
	private UIVerticalLayout _OptionsPanel;
	private UIVerticalLayout _SocialPanel;
	private UIVerticalLayout _SocialPanelNB;
	private UIVerticalLayout pauseBox;
	private UIVerticalLayout vBox;

	private UIButton calibrateButton;
	private UIButton startButton;
	private UIButton oldSkool;
	private UIButton quitButton;
	private UIButton quitButton2;
	private UIButton fireButton;
	private UIButton hyperButton;
	public UIButton bombButton;
	private UIButton optionButton;
	private UIButton optionButton2;
	private UIButton returnButton;
	private UIButton heyZapScore;
	private UIButton checkinHeyzap;
	private UIButton tweetFollow;
	private UIButton tweetFollow2;
    private UIButton androidButton;
	private UIButton appstoreButton;
	private UIButton addTokens;
    private UIButton mainMenuButton;
	
	private UIText text;
	private UIText textSmall;
	private UIText textScore;
	private UIText textChinese;
	private UIText textKorean;
	
	private UISlider volumeLevel;
	private UISlider sensitivityLevel;
	private UISlider sensitivityPause;
	private UIToggleButton pauseButton;
	private UIToggleButton soundButton;
	private UIContinuousButton thrustButton;
	
	private UISprite mainMenu;
	private UISprite gameOverMenu;
	private UISprite tpLeftHUD;
	private UISprite liveShow;
	private UISprite radar;
	
	private GameMechanic _gameMechanic;
	private CubeRadar _cubeRadar;
	public Projectiles _alienProjectiles;
	public Projectiles _Projectiles;
	public MovementController _moveController;
	
	/// <summary>
	/// Setting this changes only the stored adjust. Neither multiplier nor the saved preference
	/// changes until SetSensitivityAdjust runs.
	/// </summary>
	public float f_sensitivityAdjust {
		get { return _sensitivityAdjust; }
		set { _sensitivityAdjust = value; }
	}

	void Start () {
		Playtomic.Initialize (0, "PLAYTOMIC_GUID", "PLAYTOMIC_API_KEY");
		// The first FPS interval starts full, so the readout first updates after updateInterval
		// seconds.
		timeleft = updateInterval;
		
		// The FPS text exists only when showFPS is on at Start, and Update writes to it only under
		// the same flag.
		if (showFPS) {
			text = new UIText("visitor", "visitor.png");
  			_FPSDisplay = text.addTextInstance(string.Empty, 0.0f, 0.0f, 0.75f);
		}

		Screen.sleepTimeout = 0;
		// Of the four orientations, only landscape-left allows autorotation.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = false;

		if (PlayerPrefs.HasKey("Volume")) {
			_volume = PlayerPrefs.GetFloat("Volume");
		} else {
			// With no saved volume, half volume is used; the options slider later starts from this
			// value.
			_volume = 0.5f;
		}
		
		if (PlayerPrefs.HasKey("sensitivity")) {
			_sensitivityAdjust = PlayerPrefs.GetFloat("sensitivity");
		} else {
			_sensitivityAdjust = 0f;
		}
		
        // With no saved sensitivity the adjust is 0, so multiplier is 3 and SpaceShip's tilt scale
        // is 1.
        multiplier = 3.0f + (3.0f * _sensitivityAdjust);
	
		if (PlayerPrefs.HasKey("Sound")) {
			// The strings "True" and "False" are the ones onSoundButtonChanged writes. With no
			// saved key, sound counts as on.
			if (PlayerPrefs.GetString("Sound") == "True") {
				AudioListener.volume = _volume;
				_sound = true;
			} else {
				AudioListener.volume = 0.0f;
				_sound = false;
			}
		} else {
			AudioListener.volume = _volume;
			_sound = true;
		}
		
		// The camera's audio source carries the volume setting, and AudioListener.volume carries
		// the on/off state.
		Camera.main.GetComponent<AudioSource>().volume = _volume;
		_StartMenuPanel = new UIVerticalLayout(30);
		_StartMenuPanelNS = new UIVerticalLayout(30);
		_OptionsPanel = new UIVerticalLayout(30);
		_SocialPanel = new UIVerticalLayout(30);
		_SocialPanelNB = new UIVerticalLayout(30);
		pauseBox = new UIVerticalLayout(30);
		
		// These lookups must run before StartMenu, which writes GameMechanic fields and empties
		// the radar.
		_gameMechanic = GameObject.Find("GameController").GetComponent<GameMechanic>();
		_cubeRadar = GameObject.Find("RadarSystem").GetComponent<CubeRadar>();
		
		gameOverMenu = UI.firstToolkit.addSprite("gameOver.png", 0, 0, -1, true);
		gameOverMenu.positionFromTopLeft(0.3f, 0.5f);
		gameOverMenu.hidden = true;

		// Each menu builder creates its panel's buttons. Pause and options are hidden at once, so
		// only the start panel and the social panel without the start button stay visible.
		PauseMenu();
		pauseBox.hidden = true;
		OptionsMenu();
		_OptionsPanel.hidden = true;
		StartMenu();
        _SocialPanelNB.hidden = false;
		_SocialPanel.hidden = true;
        _StartMenuPanelNS.hidden = true;
		// The radar texture stays hidden until GameStarted shows it.
		_radarTextureObject.active = false;
		
		Playtomic.Log.View();
	}
		

	/// <summary>
	/// Averages per-frame rates over each interval. For example, 30 frames of 1/60 s at timeScale 1
	/// add 1800 to accum over 0.5 s, giving 1800 / 30 = 60.00 FPS. While paused at timeScale 0,
	/// each frame adds 0.
	/// </summary>
	public void Update () {
		if (showFPS) {
	    	timeleft -= Time.deltaTime;
	    	accum += Time.timeScale / Time.deltaTime;
	    	++frames;
	
	    	// Interval ended - update GUI text and start a new interval
	    	if( timeleft <= 0.0 && showFPS ) {
	      		float fps = accum/frames;
	      		_FPSDisplay.text = System.String.Format("{0:F2} FPS", fps);
	      		timeleft = updateInterval;
	      		accum = 0.0F;
	      		frames = 0;
	    	}
		}
	}
	
    /// <summary>
    /// Menu names other than the two cases are ignored. "displayMain" shows only the full start
    /// panel; the panel without the start button stays as it was.
    /// </summary>
    public void SwitchMenu(string menuToDisplay) {
		switch (menuToDisplay) {
		case "displayOptions":
		_StartMenuPanel.hidden = true;
		_StartMenuPanelNS.hidden = true;
		_OptionsPanel.hidden = false;
		checkinHeyzap.hidden = true;
		break;
		case "displayMain":
		_StartMenuPanel.hidden = false;
		_OptionsPanel.hidden = true;
		checkinHeyzap.hidden = false;
		break;
		}
    }

    /// <summary>
    /// Built once from Start and hidden there. onPauseButtonChanged shows it while the game is
    /// paused.
    /// </summary>
    public void PauseMenu() {
  		calibrateButton =  UIButton.create("calibrate.png","calibrate-down.png", 0, 0);
		calibrateButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        calibrateButton.onTouchUpInside += delegate(UIButton calibSender) {
		// Records the current tilt as the ship's rest position, so pitch is measured from how the
		// device is held now.
		CalibrateAccelerometer();
    	};
		calibrateButton.touchDownSound = buttonSound;

		sensitivityLevel = UISlider.create("slider.png", "sensitivity.png",0,0);
		sensitivityLevel.onChange += delegate(UISlider sensitivitysender, float val) {
		SetSensitivityAdjust(val);
		};
		// Maps the stored adjust back onto the slider's 0 to 1 range: an adjust of 0 puts the
		// slider at 0.5, and -1 puts it at 0.
		sensitivityLevel.value = (_sensitivityAdjust + 1) / 2;
		
		quitButton = UIButton.create("quit.png","quit-down.png", 0,0);
		quitButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		quitButton.onTouchUpInside += delegate(UIButton quitSender) {
		// Quitting from the pause box ends the game and returns to the start menu through
		// ResetGame.
		ResetGame();
		};
		quitButton.touchDownSound = buttonSound;

		pauseBox.addChild(calibrateButton, sensitivityLevel, quitButton);
		pauseBox.positionCenter();
	}

    /// <summary>
    /// Called once from Start. It resets GameMechanic's level and flags, then empties and disables
    /// the radar so CubeRadar's Update stops running before play begins.
    /// </summary>
    public void StartMenu() {
		_gameMechanic.lvl = 1;
		_gameMechanic.myTypeCheck = false;
		_gameMechanic.hit = false;
		_gameMechanic.gameStarted = false;
		_cubeRadar._RadarBlips.Clear();
		_cubeRadar.enabled= false;
        // The version text sits 20 px from the right edge and 10 px from the bottom. GameStarted
        // clears it.
        int atxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, 20);
		int atxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Bottom, 10);
  		text = new UIText("visitor", "visitor.png");
        _version = text.addTextInstance(versionText, atxtx, atxty, 0.75f);

		GameObject _cPivot = GameObject.Find("CameraPivot");
		GameObject _Cam = GameObject.Find("Camera");
  		// The menu view faces yaw 240; ResetGame and ResetEndGame restore the same aim.
  		_cPivot.transform.eulerAngles = new Vector3(0,240,0);
		_Cam.transform.eulerAngles = new Vector3(0,240,0);

  		mainMenu = UI.firstToolkit.addSprite("mainMenu.png", 0, 0, -1, true);
		mainMenu.positionFromTopLeft(0.3f, 0.5f);	
		
		// Starting a game always uses the "normal" type.
		startButton = UIButton.create("new-game.png","new-game-down.png", 0,0);
		startButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		startButton.onTouchUpInside += delegate(UIButton startSender) {
		GameStarted("normal");
		};
		startButton.touchDownSound = buttonSound;

		optionButton = UIButton.create("options.png","options-down.png", 0,0);
		optionButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		optionButton.onTouchUpInside += delegate(UIButton optionSender) {
		SwitchMenu("displayOptions");
		};
		optionButton.touchDownSound = buttonSound;
		
		quitButton = UIButton.create("quit.png","quit-down.png", 0,0);
		quitButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		quitButton.onTouchUpInside += delegate(UIButton quitSender) {
		QuitGame();
		};
		quitButton.touchDownSound = buttonSound;
		
  		// optionButton2 and quitButton2 belong to the start panel without a start button, which
  		// Start hides; the two options buttons lead to the same place.
  		optionButton2 = UIButton.create("options.png","options-down.png", 0,0);
		optionButton2.highlightedTouchOffsets = new UIEdgeOffsets(30);
		optionButton2.onTouchUpInside += delegate(UIButton optionSender) {
		SwitchMenu("displayOptions");
		};
		optionButton2.touchDownSound = buttonSound;
		
		quitButton2 = UIButton.create("quit.png","quit-down.png", 0,0);
		quitButton2.highlightedTouchOffsets = new UIEdgeOffsets(30);
		quitButton2.onTouchUpInside += delegate(UIButton quitSender) {
		QuitGame();
		};
		quitButton2.touchDownSound = buttonSound;

		tweetFollow = UIButton.create("followus.png","followus-down.png", 0,0);
		tweetFollow.highlightedTouchOffsets = new UIEdgeOffsets(30);
		tweetFollow.pixelsFromBottomRight(20,0);
		tweetFollow.onTouchUpInside += delegate(UIButton removeSender) {
        FollowTwitter();
		};
		tweetFollow.touchDownSound = buttonSound;
		
		tweetFollow2 = UIButton.create("followus.png","followus-down.png", 0,0);
		tweetFollow2.highlightedTouchOffsets = new UIEdgeOffsets(30);
		tweetFollow2.pixelsFromBottomRight(20,0);
		tweetFollow2.onTouchUpInside += delegate(UIButton removeSender) {
        FollowTwitter();
		};
		tweetFollow2.touchDownSound = buttonSound;

		// Centred horizontally near the bottom of the screen. SwitchMenu hides it while options
		// are open and shows it again on return.
		checkinHeyzap = UIButton.create("heyzap-android.png","heyzap-android.png", 0,0);
		checkinHeyzap.highlightedTouchOffsets = new UIEdgeOffsets(30);
		checkinHeyzap.centerize();
		checkinHeyzap.positionFromBottomLeft(0.1f,0.5f);
		checkinHeyzap.onTouchUpInside += delegate(UIButton removeSender) {
        HeyzapCheckIn();
		};
		checkinHeyzap.touchDownSound = buttonSound;

		_StartMenuPanel.addChild(startButton, optionButton);
		_StartMenuPanel.addChild(quitButton);
		
			// On HD screens the spacing is 30 px, otherwise 15. It and the position are set
			// between beginUpdates and endUpdates, as are the other panels' layouts.
			_StartMenuPanel.beginUpdates();
			
			if (UI.instance.isHD) {
				_StartMenuPanel.spacing = 30;
			} else {
				_StartMenuPanel.spacing = 15;
			}
			
			_StartMenuPanel.pixelsFromBottomLeft(50,0);

			_StartMenuPanel.endUpdates();
			
		_StartMenuPanelNS.addChild(optionButton2);
		_StartMenuPanelNS.addChild(quitButton2);
		
			_StartMenuPanelNS.beginUpdates();
			
			if (UI.instance.isHD) {
				_StartMenuPanelNS.spacing = 30;
			} else {
				_StartMenuPanelNS.spacing = 15;
			}
			
			_StartMenuPanelNS.pixelsFromBottomLeft(50,0);

			_StartMenuPanelNS.endUpdates();
		
		_SocialPanel.addChild(tweetFollow2);	
		
			_SocialPanel.beginUpdates();
			
			if (UI.instance.isHD) {
				_SocialPanel.spacing = 30;
			} else {
				_SocialPanel.spacing = 15;
			}
			
			_SocialPanel.pixelsFromBottomRight(50,0);

			_SocialPanel.endUpdates();
			
		_SocialPanelNB.addChild(tweetFollow);
		
			_SocialPanelNB.beginUpdates();
			
			if (UI.instance.isHD) {
				_SocialPanelNB.spacing = 30;
			} else {
				_SocialPanelNB.spacing = 15;
			}
			
			_SocialPanelNB.pixelsFromBottomRight(50,0);

			_SocialPanelNB.endUpdates();
}
	
    public void OptionsMenu() {
		
		// The volume slider uses the same 0 to 1 value that is saved under "Volume".
		volumeLevel = UISlider.create("slider.png", "volume-bg.png",0,0);
		volumeLevel.onChange += delegate(UISlider sender, float val) {
		SetAudioVolume(val);
		};
		volumeLevel.value = _volume;
		
		soundButton = UIToggleButton.create("sound-off.png","sound-on.png", "sound-on.png",0,0);
		soundButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		soundButton.onToggle += onSoundButtonChanged;
		// The toggle starts in the saved sound state; when selected, it shows the sound-on images.
		soundButton.selected = _sound;
		
		returnButton = UIButton.create("main-menu.png","main-menu-down.png", 0,0);
		returnButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		returnButton.onTouchUpInside += delegate(UIButton quitSender) {
		SwitchMenu("displayMain");
		};
		returnButton.touchDownSound = buttonSound;
		
		_OptionsPanel.addChild(volumeLevel, soundButton, returnButton);
		
			_OptionsPanel.beginUpdates();
			
			if (UI.instance.isHD) {
				_OptionsPanel.spacing = 30;
			} else {
				_OptionsPanel.spacing = 15;
			}

			_OptionsPanel.endUpdates();
			
			_OptionsPanel.pixelsFromBottomLeft(50,0);

	}

    /// <summary>
    /// Called from the start button. The order matters: GetHiScore must fill GameMechanic.hiScore
    /// before it is read for the HUD, and the HUD and counters are set before the ship, radar and
    /// level start.
    /// </summary>
    public void GameStarted(string gameType) {
		Playtomic.Log.Play();

		_radarTextureObject.active = true;
		_gameMechanic.gameType = gameType;
		GetHiScore(gameType);
		_gameMechanic.gameStarted = true;
		// The portal is opened with the same two flags on every game start.
		portal.OpenPortal(false,true);
		
		pauseSelected = false;
		mainMenu.hidden = true;
		_version.clear();
		_StartMenuPanel.hidden = true;
		_StartMenuPanelNS.hidden = true;
		_SocialPanel.hidden = true;	
		_SocialPanelNB.hidden = true;
		checkinHeyzap.hidden = true;
		
		// The HUD sprites are created on each game start and removed again by ResetGame and
		// ResetEndGame.
		tpLeftHUD = UI.firstToolkit.addSprite("tpLeft.png", 0, 0, 5, false); 
		tpLeftHUD.pixelsFromTopLeft(12,0);
		
		liveShow = UI.firstToolkit.addSprite("lives.png", 0, 0, 5, false);
		liveShow.pixelsFromTopLeft(22,115);

		int atxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 115);
		int atxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 8);
		
		int _livetxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 135);
		int _livetxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 28);
        
		int _metaltxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 168);
		int _metaltxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 28);
        
		int _bombtxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 204);
        int _bombtxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 28);

        text = new UIText("visitor", "visitor.png");
		// Area name, then lives, metal and bomb counts. The counts start as "X" placeholders until
		// the Display calls below fill them in.
		_textArea = text.addTextInstance("GAMMA QUADRANT", atxtx, atxty, 0.85f);
		_lives = text.addTextInstance("X", _livetxtx, _livetxty, 0.85f);
        _metal = text.addTextInstance("X", _metaltxtx, _metaltxty, 0.85f);
        _bombs = text.addTextInstance("X", _bombtxtx, _bombtxty, 0.85f);
		int _coordtxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, 100);
		_textX = text.addTextInstance("X", _coordtxtx, (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 50), 0.75f);
		_textY = text.addTextInstance("Y", _coordtxtx, (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 65), 0.75f);
		_textZ = text.addTextInstance("Z", _coordtxtx, (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 80), 0.75f);

		
		int startScore = 0;
		float hiScore = _gameMechanic.hiScore;
		int _scoretxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 10);
		int _scoretxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 15);
		int _hiscoretxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 15);
		text = new UIText("visitor", "visitor.png");
		textSmall = new UIText("visitor", "visitor.png");
		// Shows this line for 3 seconds. The value matches portalOpens, which is set below.
		StartCoroutine(SmlMsgSystem("PORTAL AT 12000", 3));
		textScore = new UIText("orb", "orb.png");
		
		// The Chinese and Korean fonts are loaded only on systems in those languages, and only
		// there does MsgSystem pick them.
		if (Application.systemLanguage == SystemLanguage.Chinese) {
			textChinese = new UIText("orbsc", "orbsc.png");
		}
		
		if (Application.systemLanguage == SystemLanguage.Korean) {
			textKorean = new UIText("orbkr", "orbkr.png");
		}
		
		// The width of seven digits at scale 0.4 is used to right-align the hi score 15 px from
		// the screen's right edge.
		Vector2 tSize = textScore.sizeForText("0000000", 0.4f);
		if (UI.instance.isHD) {
			htxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, (int)tSize.x);
		} else {
			htxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, ((int)tSize.x) + 50);
		}

		// Scores are zero-padded to seven digits, so 1234 shows as "0001234".
		_scores = textScore.addTextInstance(startScore.ToString("0000000"), _scoretxtx, _scoretxty, 0.4f, 4);
		_hiscores = textScore.addTextInstance(hiScore.ToString("0000000"), (Screen.width - tSize.x) - 15, _hiscoretxty, 0.4f, 4);
		
		// These values match the counters set just below: 3 lives, 0 metal and 3 bombs.
		LivesDisplay(3);
		MetalDisplay(0);
		BombDisplay(3);
		
		// The start position must be set before CreateShip runs.
		_gameMechanic.startPos = new Vector3(0,0,-50);			
		StartCoroutine(_gameMechanic.CreateShip());
		
		// StartCoroutine runs CreateShip up to its first yield before it returns, so attaching the
		// camera here depends on myShip already being assigned by that point.
		GameObject.Find("Camera").GetComponent<FollowTransformC>().AttachSpaceShip(_gameMechanic.myShip.transform);
		GameObject.Find("CameraPivot").GetComponent<FollowShip>().AttachSpaceShip(_gameMechanic.myShip.transform);
		
		_gameMechanic.myScore = 0.0f;
		_gameMechanic.myLives = 3;
		_gameMechanic.enemiesHit = 0;
		_gameMechanic.myBombs =  3;
		// A new game starts with a score multiplier of 1 and the portal threshold at 12000.
		_gameMechanic.portalOpens = 12000;
		_gameMechanic.myMultipler = 1;
		
		Playtomic.Log.Freeze();
		// Enabling the radar runs its OnEnable, which finds the ship by its Player tag.
		_cubeRadar.enabled = true;
		StartCoroutine(_gameMechanic.CreateLevel(1));
		_spaceStation.SelectStation(0);
		_moveController.StartMe();

		int _thrusttxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 10);
		int _thrusttxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Bottom, 40);
		// A continuous button: ThrustOn is sent while the touch is held, and ThrustOff when it is
		// released inside. The ship moves forward only between the two.
		thrustButton = UIContinuousButton.create("thrust.png","thrustDown.png", _thrusttxtx, _thrusttxty);
		thrustButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		thrustButton.onTouchUpInside += delegate(UIButton thrustSend) {
		// These handlers look up SpaceShip on _myShip each time they fire, so a ship created after
		// a lost life, which registers itself through ResetShip, is used without rebinding the
		// buttons.
		_myShip.GetComponent<SpaceShip>().ThrustOff();
		};
		thrustButton.onTouchIsDown += delegate(UIButton thrustSend) {
		_myShip.GetComponent<SpaceShip>().ThrustOn();
		};

		int _hypertxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 50);
		int _hypertxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Bottom, 90);
		hyperButton = UIButton.create("hyperButton.png","hyperDown.png", _hypertxtx, _hypertxty);
		hyperButton.onTouchUpInside += delegate(UIButton hyperSend) {
		_myShip.GetComponent<SpaceShip>().HyperJump();
		};

		int _pausetxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, 42);
		int _pausetxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Bottom, 140);
		// The pause toggle starts unselected. onPauseButtonChanged receives its state on each
		// toggle.
		pauseButton = UIToggleButton.create("pauseUp.png","pauseDown.png", "pauseDown.png", _pausetxtx, _pausetxty);
		pauseButton.onToggle += onPauseButtonChanged;
        pauseButton.selected = false;

		int _firetxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, 50);
		int _firetxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Bottom, 50);
		fireButton = UIButton.create("fireButton.png","fireButtonDown.png", _firetxtx, _firetxty);
		fireButton.onTouchUpInside += delegate(UIButton fireSend) {
		_myShip.GetComponent<SpaceShip>().Fire();
		};

		int _bombbtnx = (int)UIRelative.xPixelsFrom(UIxAnchor.Right, 90);
		int _bombbtny = (int)UIRelative.yPixelsFrom(UIyAnchor.Bottom, 90);
		bombButton = UIButton.create("bomb.png", "bombDown.png", _bombbtnx, _bombbtny);
		bombButton.onTouchUpInside += delegate(UIButton bombSend) {
		_myShip.GetComponent<SpaceShip>().BangBomb();
		};
	}
	
    public void OpenAndroid() {
		Application.OpenURL("https://market.android.com/details?id=com.example.asteroid2012");
	}
	
    public void OpenAppStore() {
		Application.OpenURL("http://itunes.apple.com/us/app/asteroid-2012/id443832467");
	}
	
	public void ScoreDisplay(float score) {
		_scores.text = score.ToString("0000000");
	}
	
	public void ScoreDisplay(float score, float hiscore) {
		_scores.text = score.ToString("0000000");
		_hiscores.text = hiscore.ToString("0000000");
	}
	
	/// <summary>
	/// Called from SpaceShip.Awake. All the HUD buttons act on this ship.
	/// </summary>
	public void ResetShip(GameObject me) {
		_myShip = me;
	}

	public void QuitGame() {
		Application.Quit();
	}
	
	/// <summary>
	/// Only the camera's audio source follows the slider at once. AudioListener.volume takes the
	/// new _volume the next time sound is switched on.
	/// </summary>
	public void SetAudioVolume(float val) {
		Camera.main.GetComponent<AudioSource>().volume = val;
		PlayerPrefs.SetFloat("Volume", val);
		_volume = val;
	}
	
	/// <summary>
	/// For example, a slider value of 0.75 gives an adjust of 0.5 and a multiplier of 4.5, which
	/// SpaceShip turns into a tilt scale of 1.5.
	/// </summary>
	public void SetSensitivityAdjust(float val) {
		_sensitivityAdjust = (val * 2) - 1f;
		PlayerPrefs.SetFloat("sensitivity", _sensitivityAdjust);
		multiplier = 3.0f + (3.0f * _sensitivityAdjust);
	}

	/// <summary>
	/// Finds the ship by its Player tag at the time of the call, not through _myShip.
	/// </summary>
	public void CalibrateAccelerometer() {
		GameObject.FindGameObjectWithTag("Player").GetComponent<SpaceShip>().CalibrateAccelerometer();
	}

    /// <summary>
    /// Saves the state as the same strings Start compares against. Switching on restores the last
    /// slider volume.
    /// </summary>
    public void onSoundButtonChanged(UIToggleButton sender, bool selected) {
		if (selected) {
			AudioListener.volume = _volume;
			_sound = true;
			PlayerPrefs.SetString("Sound", "True");
		} else {
			AudioListener.volume = 0.0f;
			_sound = false;
			PlayerPrefs.SetString("Sound", "False");
		}
	}

    /// <summary>
    /// While true, the five HUD buttons stop taking touches but stay visible.
    /// </summary>
    public void onPlayerHit(bool selected) {
        if (selected) {
			thrustButton.disabled = true;
			fireButton.disabled = true;
			hyperButton.disabled = true;
			bombButton.disabled = true;
			pauseButton.disabled = true;
		} else {
			thrustButton.disabled = false;
			fireButton.disabled = false;
			hyperButton.disabled = false;
			bombButton.disabled = false;
			pauseButton.disabled = false;
		}
	}
	
    /// <summary>
    /// Setting timeScale to 0 freezes time-scaled motion. Disabling SpaceShip stops its Update, so
    /// steering input is ignored. The pause toggle itself stays visible so play can be resumed, and
    /// the pause box offers calibrate, sensitivity and quit.
    /// </summary>
    public void onPauseButtonChanged(UIToggleButton sender, bool selected) {
		SpaceShip _ship = GameObject.FindGameObjectWithTag("Player").GetComponent<SpaceShip>();    
        if (selected) 
        {
   			Time.timeScale = 0.0f;
			_ship.enabled = false;
			thrustButton.disabled = true;
			thrustButton.hidden = true;
			fireButton.disabled = true;
			fireButton.hidden = true;
			hyperButton.disabled = true;
			hyperButton.hidden = true;
			bombButton.disabled = true;
			bombButton.hidden = true;
			AudioListener.pause = true;
			pauseBox.hidden = false;
        }
        else {
		    // Resuming reverses every step of the pause branch and hides the pause box again.
		    Time.timeScale = 1.0f;
			_ship.enabled = true;
			AudioListener.pause = false;
			thrustButton.disabled = false;
			thrustButton.hidden = false;
			fireButton.disabled = false;
			fireButton.hidden = false;
			hyperButton.disabled = false;
			hyperButton.hidden = false;
			bombButton.disabled = false;
			bombButton.hidden = false;
			pauseBox.hidden = true;
		}		
	}

	    /// <summary>
	    /// A second pause path that builds its own quit box each time it pauses and destroys it on
	    /// resume. vBox is the same field GameOverMenu uses for its layout, and quitButton is
	    /// replaced here.
	    /// </summary>
	    public void onPauseButton(bool selected) {
		SpaceShip _ship = GameObject.FindGameObjectWithTag("Player").GetComponent<SpaceShip>();    
        if (selected) 
        {
   			Time.timeScale = 0.0f;
			_ship.enabled = false;
			quitButton = UIButton.create("quit.png","quit-down.png", 0,0);
			quitButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
			quitButton.onTouchUpInside += delegate(UIButton quitSender) {
			ResetGame();
			};
			quitButton.touchDownSound = buttonSound;
			AudioListener.pause = true;
			vBox = new UIVerticalLayout(30);
			vBox.addChild(quitButton);
			vBox.positionCenter();
			pauseSelected = true;
        }
        else 
        {
    		Time.timeScale = 1.0f;
			_ship.enabled = true;
			AudioListener.pause = false;
			UI.firstToolkit.removeElement(quitButton);
			vBox.removeChild(quitButton, true);
			Object.Destroy(vBox.client);
			pauseSelected = false;
		}		
	}

    /// <summary>
    /// Each coordinate line keeps its axis letter as a prefix, so "12" shows as "X12".
    /// </summary>
    public void CoordinateSystem(string vecX, string vecY, string vecZ) {
		_textX.text = "X" + vecX;
		_textY.text = "Y" + vecY;
		_textZ.text = "Z" + vecZ;
	}
	
    /// <summary>
    /// The level number is appended after a space, so "WAVE" with level 2 shows "WAVE 2". The text
    /// is measured in the chosen font, centred, and raised 30 px. Any earlier message is cleared
    /// first, and after displayTime seconds this coroutine clears whatever _textMain holds at that
    /// moment.
    /// </summary>
    public IEnumerator MsgSystem(string msg, int level, int displayTime) 
	   	{
		  if (_textMain != null && _textMain.text != null) {
    		_textMain.clear();
  		  }
  		Vector2 tsW;
		Vector2 _textTopPos;
        switch(Application.systemLanguage) 
        {
			case SystemLanguage.Chinese:
				tsW = textChinese.sizeForText(msg + " " + level.ToString(),0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textChinese.addTextInstance(string.Empty, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);	
			break;
			case SystemLanguage.Korean:
				tsW = textKorean.sizeForText(msg + " " + level.ToString(),0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textKorean.addTextInstance(string.Empty, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);	
			break;
			default:
				tsW = textScore.sizeForText(msg + " " + level.ToString(),0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textScore.addTextInstance(string.Empty, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);
			break;	
			}
		_textMain.text = msg + " " + level.ToString();
		yield return new WaitForSeconds(displayTime);
		_textMain.clear();
	}
	

    /// <summary>
    /// When translated is false, the default font is used whatever the system language is; when
    /// true, the font is chosen by language as in the other overloads.
    /// </summary>
    public IEnumerator MsgSystem(string msg, int displayTime, bool translated) 
	{
		  if (_textMain != null && _textMain.text != null) {
    		_textMain.clear();
  		  }
		  Vector2 tsW;
		  Vector2 _textTopPos;
          if (translated)
          {
           switch(Application.systemLanguage) 
           {
				case SystemLanguage.Chinese:
					tsW = textChinese.sizeForText(msg ,0.75f);
					_textTopPos = UIRelative.center(tsW.x, tsW.y);
					_textMain =  textChinese.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);	
				break;
				case SystemLanguage.Korean:
					tsW = textKorean.sizeForText(msg ,0.75f);
					_textTopPos = UIRelative.center(tsW.x, tsW.y);
					_textMain =  textKorean.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);	
				break;
				default:
					tsW = textScore.sizeForText(msg ,0.75f);
					_textTopPos = UIRelative.center(tsW.x, tsW.y);
					_textMain =  textScore.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);
				break;
			  }				
			} 
			else
			{
				tsW = textScore.sizeForText(msg, 0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textScore.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30, 0.75f, 1);
			}
		yield return new WaitForSeconds(displayTime);
		_textMain.clear();
	}
	
    /// <summary>
    /// Behaves like the translated overload with translated set to true.
    /// </summary>
    public IEnumerator MsgSystem(string msg, int displayTime) 
	{
		  if (_textMain != null && _textMain.text != null) {
    		_textMain.clear();
  		  }
		  Vector2 tsW;
		  Vector2 _textTopPos;
          switch(Application.systemLanguage) 
          {
			case SystemLanguage.Chinese:
				tsW = textChinese.sizeForText(msg ,0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textChinese.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);	
			break;
			case SystemLanguage.Korean:
				tsW = textKorean.sizeForText(msg ,0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textKorean.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);	
			break;
			default:
				tsW = textScore.sizeForText(msg ,0.75f);
				_textTopPos = UIRelative.center(tsW.x, tsW.y);
				_textMain =  textScore.addTextInstance(msg, _textTopPos.x, _textTopPos.y - 30,0.75f, 1);
			break;	
			}
		yield return new WaitForSeconds(displayTime);
		_textMain.clear();
	}

	/// <summary>
	/// Shares _text1 across calls: each call writes it, and CleanUpLevel clears the latest one.
	/// </summary>
	public IEnumerator SmlMsgSystem(string msg, int displayTime) {
  		int atxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 10);
		int atxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 40);
		_text1 =  textSmall.addTextInstance(msg, atxtx, atxty, 0.85f);
		yield return new WaitForSeconds(displayTime);
		_text1.clear();
	}
	
	/// <summary>
	/// The three counters use an "X" prefix, so 3 lives show as "X3".
	/// </summary>
	public void LivesDisplay(int lives) {
		_lives.text = "X" + lives;
	}
    
	public void MetalDisplay(int metal) {
		_metal.text = "X" + metal;
	}

    public void BombDisplay(int bomb) {
        _bombs.text = "X" + bomb;
    }	

	/// <summary>
	/// Reached from the pause box's quit button. CleanUpLevel runs first, stopping level coroutines
	/// and emptying pools before the HUD and ship go. timeScale and audio pause are reset because
	/// play may have been paused, and the start menu is shown last.
	/// </summary>
	public void ResetGame() {
		CleanUpLevel();
		_scores.clear();
		_textArea.clear();
		_lives.clear();
		_metal.clear();
        _bombs.clear();
		_hiscores.clear();
		_textX.clear();
		_textY.clear();
		_textZ.clear();
		AudioListener.pause = false;
		
		GameObject _cPivot = GameObject.Find("CameraPivot");
		_cPivot.transform.ResetLocal();
		Camera.mainCamera.transform.ResetLocal();
		Quaternion Aim;
		Aim = new Quaternion();
		Aim.eulerAngles = new Vector3(0,240,0);
		Camera.mainCamera.transform.rotation = Aim;
	
		_spaceStation.SelectStation(0);
		// Only this path destroys the ship. ResetEndGame leaves that to whatever calls it.
		Object.Destroy(_gameMechanic.myShip);
		UI.firstToolkit.removeElement(tpLeftHUD);
		UI.firstToolkit.removeElement(pauseButton);
		UI.firstToolkit.removeElement(fireButton);
		UI.firstToolkit.removeElement(hyperButton);
		UI.firstToolkit.removeElement(thrustButton);
		UI.firstToolkit.removeElement(bombButton);
		UI.firstToolkit.removeElement(liveShow);
		Time.timeScale = 1.0f;
		_StartMenuPanel.hidden = false;
		_SocialPanelNB.hidden = false;
		pauseBox.hidden = true;
		checkinHeyzap.hidden = false;	
		mainMenu.hidden = false;		
	}
	
	/// <summary>
	/// Follows the same teardown as ResetGame, but it keeps the ship, leaves AudioListener.pause
	/// alone, and ends on the game-over screen instead of the start menu.
	/// </summary>
	public void ResetEndGame() {
		CleanUpLevel();
		_scores.clear();
		_textArea.clear();
		_lives.clear();
		_metal.clear();
        _bombs.clear();
		_hiscores.clear();
		_textX.clear();
		_textY.clear();
		_textZ.clear();
		
		GameObject _cPivot = GameObject.Find("CameraPivot");
		_cPivot.transform.ResetLocal();
		Camera.mainCamera.transform.ResetLocal();
		Quaternion Aim;
		Aim = new Quaternion();
		Aim.eulerAngles = new Vector3(0,240,0);
		Camera.mainCamera.transform.rotation = Aim;
	
		_spaceStation.SelectStation(0);
		UI.firstToolkit.removeElement(tpLeftHUD);
		UI.firstToolkit.removeElement(pauseButton);
		UI.firstToolkit.removeElement(fireButton);
		UI.firstToolkit.removeElement(hyperButton);
		UI.firstToolkit.removeElement(thrustButton);
		UI.firstToolkit.removeElement(bombButton);
		UI.firstToolkit.removeElement(liveShow);
		Time.timeScale = 1.0f;
		// GameOverMenu overwrites both arguments with GameMechanic's myScore and hiScore, so the
		// converted text values are not used.
		GameOverMenu(System.Convert.ToInt32(_scores.text), System.Convert.ToInt32(_hiscores.text));
		
	}
	
    /// <summary>
    /// The score is compared with the hi score loaded by GetHiScore, which chooses between the "NEW
    /// HI SCORE" and "YOU SCORED" headings. The heading sits 10 px below centre and the score 40 px
    /// below. Nothing is saved here.
    /// </summary>
    public void GameOverMenu(float score, float hiscore) {
        gameOverMenu.hidden = false;		
		score = _gameMechanic.myScore;
		hiscore = _gameMechanic.hiScore;
		text = new UIText("visitor", "visitor.png");
		textScore = new UIText("orb", "orb.png");
		
		if (score > hiscore) {
			Vector2 _size1 = text.sizeForText("NEW HI SCORE",1.0f);
			Vector2 _size2 = textScore.sizeForText(score.ToString("0000000"),0.7f);
			Vector2 _textTopPos1 = UIRelative.center(_size1.x, _size1.y);
			_go_Text =  text.addTextInstance("NEW HI SCORE", _textTopPos1.x, _textTopPos1.y + 10, 1.0f, 1);
			Vector2 _textTopPos2 = UIRelative.center(_size2.x, _size2.y);
			_go_Score =  textScore.addTextInstance(string.Empty, _textTopPos2.x, _textTopPos2.y + 40, 0.7f, 1);
			_go_Score.text = score.ToString("0000000");
		} else {
			Vector2 _size1 = text.sizeForText("YOU SCORED",1.0f);
			Vector2 _size2 = textScore.sizeForText(score.ToString("0000000"),0.7f);
			Vector2 _textTopPos1 = UIRelative.center(_size1.x, _size1.y);
			_go_Text =  text.addTextInstance("YOU SCORED", _textTopPos1.x, _textTopPos1.y + 10, 1.0f, 1);
			Vector2 _textTopPos2 = UIRelative.center(_size2.x, _size2.y);
			_go_Score =  textScore.addTextInstance(string.Empty, _textTopPos2.x, _textTopPos2.y + 40, 0.7f, 1);
			_go_Score.text = score.ToString("0000000");
		}
		
		mainMenuButton = UIButton.create("main-menu.png","main-menu-down.png", 0,0);
		mainMenuButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		mainMenuButton.onTouchUpInside += delegate(UIButton startSender) {
		GameOverCleanUp();
		};
		mainMenuButton.touchDownSound = buttonSound;
		
		heyZapScore = UIButton.create("heyzap-android.png","heyzap-android.png", 0,0);
		heyZapScore.highlightedTouchOffsets = new UIEdgeOffsets(30);
		heyZapScore.onTouchUpInside += delegate(UIButton removeSender) {
        // The delegate captures score after it has been replaced, so the check-in posts
        // GameMechanic.myScore.
        HeyzapScore(score);
		};
		heyZapScore.touchDownSound = buttonSound;

		// Both buttons go in a new vBox, 65% down the screen and centred horizontally.
		// GameOverCleanUp takes them apart.
		vBox = new UIVerticalLayout(15);
		vBox.addChild(heyZapScore);
		vBox.addChild(mainMenuButton);
		vBox.positionFromTopLeft(0.65f,0.5f);
		vBox.positionCenterX();
	}
	
    public void FollowTwitter() {
			string postUrl = "https://twitter.com/intent/follow?screen_name=example_studio";
			Application.OpenURL(postUrl);
	}
	
    public void HeyzapCheckIn() {
			HeyzapLib.checkin("I just checked in to the awesome Asteroid 2012 3D!");
	}
	 
    public void HeyzapScore(float Score) {
			HeyzapLib.checkin("OMG! I just scored " + Score + " in Asteroid 2012 3D! Beat Me !");
	}
	
    /// <summary>
    /// DeviceOS values other than "android" and "ios" do nothing.
    /// </summary>
    public void TweetScore(string DeviceOS, int Score) {
			switch(DeviceOS) {
				case "android":
				string postUrl = "https://twitter.com/intent/tweet?button_hashtag=Score&text=I%20scored%20" + Score + "%20in%20%23Asteroid 2012 %20-%20Can%20you%20beat%20me%3F%20goo.gl%2FJTYGY";
				Application.OpenURL(postUrl);
				break;
				case "ios":
				postUrl = "https://twitter.com/intent/tweet?button_hashtag=Score&text=I%20scored%20" + Score + "%20in%20%23Asteroid2012FreeD%20-%20Can%20you%20beat%20me%3F%20goo.gl%2FgzlMW";
				Application.OpenURL(postUrl);
				break;
	       }
	}
	
	
    /// <summary>
    /// Must follow GameOverMenu, since it removes that method's two buttons, destroys the layout's
    /// client object and clears its two texts. It then shows the start menu again.
    /// </summary>
    public void GameOverCleanUp() {
		  vBox.removeChild(heyZapScore, true);
		  vBox.removeChild(mainMenuButton, true);
		  Object.Destroy(vBox.client);
		  _go_Score.clear();
		  _go_Text.clear();
		  _StartMenuPanel.hidden = false;
		  _SocialPanelNB.hidden = false;
		  mainMenu.hidden = false;
		  gameOverMenu.hidden = true;
	}
	
	
	public void CleanUpLevel() {
		_textMain.clear();
		_text1.clear();
		// Both projectile systems drop their collidable lists and particles, so no shots or hit
		// targets carry over into the next game.
		_alienProjectiles.ClearCollidables();
		_Projectiles.ClearCollidables();
		_Projectiles.ClearParticles();
		_alienProjectiles.ClearParticles();
		// Stops GameMechanic's running coroutines, such as the level creation started by
		// GameStarted, before its enemy list is emptied.
		_gameMechanic.StopAllCoroutines();
		_moveController.ClearEnemy();
		_gameMechanic.go_EnemyInPlay.Clear();
		_radarTextureObject.active = false;
		// The radar destroys its blip objects and forgets the ship, then is disabled until the
		// next GameStarted.
		_cubeRadar.CleanUp();
		_cubeRadar.enabled = false;
		Playtomic.Log.UnFreeze();
		Playtomic.Log.ForceSend();
		// The skybox returns to the first quadrant's material.
		Camera.mainCamera.GetComponent<Skybox>().material = quadrantSky[0];
		SpawnPool _poolGC = PoolManager.Pools["GameController"];
		// The pool is copied into a list first, so that Despawn, which changes the pool, does not
		// disturb the loop. Entries that Unity reports as destroyed are skipped.
		var _cl = new List<Transform>(_poolGC);

            foreach (var _clT in _cl) {
                if (_clT) {
                    _poolGC.Despawn(_clT);
                }
            }
		// Puts GameMechanic back into the same state that StartMenu sets.
		_gameMechanic.lvl =  1;
		_gameMechanic.myTypeCheck = false;
		_gameMechanic.hit = false;
		_gameMechanic.gameStarted = false;
	}
	
	/// <summary>
	/// gameType is not used. Without a saved "HiScore2", the hi score to beat is 5000.
	/// </summary>
	public void GetHiScore(string gameType) {
		if (PlayerPrefs.HasKey("HiScore2"))
		{
			_gameMechanic.hiScore = PlayerPrefs.GetFloat("HiScore2");
		} else {
			_gameMechanic.hiScore = 5000f;
		}
	}
	
	 public void DisplayMessage(string message) {
        messages.Add(message);
        UpdateDisplay();
        //use either Coroutines or Invoke to call other methods after a delay...
        Invoke("DeleteOldestMessage", 5.0f);
    }
  
	private void DeleteOldestMessage() {
        // When the queue is already empty the call changes nothing.
        if (messages.Count > 0) {
            messages.RemoveAt(0);
            UpdateDisplay();
        }
    }
  
	/// <summary>
	/// Clears the old text and builds one new instance with the queued lines joined by newlines, 10
	/// px from the left and 60 px from the top. The cast to string[] holds because DisplayMessage
	/// only ever adds strings.
	/// </summary>
	private void UpdateDisplay() {
		if (_messageText != null) {
			_messageText.clear();
			_messageText = null;
		}
		if (messages.Count > 0) {
			int atxtx = (int)UIRelative.xPixelsFrom(UIxAnchor.Left, 10);
			int atxty = (int)UIRelative.yPixelsFrom(UIyAnchor.Top, 60);
			_messageText = textSmall.addTextInstance(string.Join("\n", (string[])messages.ToArray(typeof(string))), atxtx, atxty, 0.85f);
		}
    }
	
    public IEnumerator ShowAds() {
        return null;
    }
}
