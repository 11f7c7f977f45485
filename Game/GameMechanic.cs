/*
 * Runs the game's shared state: levels, score and multiplier, lives, bombs, metal pickups, and the
 * high-score and portal thresholds. Player projectile hits arrive through OnAnyProjectileCollision
 * and alien hits through AlienOnAnyProjectileCollision, both subscribed in OnEnable. For
 * recognised tags, a hit despawns or destroys the target, spawns effects and drops through the
 * "GameController" pool, adds score scaled by _myMultipler and refreshes UIBuild. CreateLevel
 * fills the field with asteroids and tops enemies up to a level-dependent count, registering each
 * with CubeRadar and MovementController. Losing a life runs CheckLives, which either ends the game
 * or respawns the ship and points camera, movement, radar, pickups and enemies at it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameMechanic : MonoBehaviour {
	
	//Assets
	public GameObject go_Asteroid;
	public GameObject go_RetroAsteroid;
	
	public List<GameObject> go_Enemies;
	/// <summary>
	/// Enemies currently alive. CreateLevel spawns only the shortfall against this list's count,
	/// and the "eo" hit case removes entries from it.
	/// </summary>
	public List<GameObject> go_EnemyInPlay;
	public GameObject go_MotherShipOne;
	public GameObject go_SpaceShip;
	public Portal go_Portal;
	
	public GameObject smlAsteroid;
	public GameObject sml_RetroAsteroid;
	
	public GameObject sml_Collects;
	
	public ParticleEmitter Explosion;
	public GameObject EnemyExplosion;
	
	public GameObject powerUp;
	public GameObject powerUp_Life;
	public Transform debris;
	
	public AudioClip ExplosionAudio;
	public AudioClip ExplosionAudio2;
	
	public AudioClip enemyExplosionAudio;
	
	
	// Game values
	private GameObject _myShip;
	private bool _hit;
	/// <summary>
	/// CreateLevel adds every large asteroid it spawns here. When the list is empty after a player
	/// projectile hit, the level advances.
	/// </summary>
	public List<Transform> _asteroidsInPlay = new List<Transform>();
	private int _lvl;
	public int _gm_Asteroids;
	public float _lrgAsteroidScore;
	public float _smlAsteroidScore;
	
	private int rnd;
	
	/// <summary>
	/// Scales every score award. CreateLevel adds 0.5 to it on each fifth level.
	/// </summary>
	private float _myMultipler;
	/// <summary>
	/// Score threshold for opening the portal. PortalOpen multiplies it by 1.5 each time it fires.
	/// </summary>
	private float _portalOpens;
	private string _gameType;
	
	private int _enemiesHit;
	private int _motherShips;
	
	private float _myScore;
	private float _hiScore;
	private int _myLives;
	private int _myBombs;
	private int _myMetalCollected;
	private Vector3 _startPos;
	private bool _gameStarted;
	
	private bool _myTypeCheck;
	
	private GameObject pivot;
	private GameObject mylight;
	private UIBuild _uiBuild;
	private LevelDetail _levelDetail;
	private FollowShip _followShip;
	
	private FollowTransformC _followTransform;
	
	public CubeRadar _cubeRadar;
	
	public Projectiles projectileManager;
	public Projectiles alienProjectileManager;
	public MovementController _movement;
	
	private Translations _translation;
	private string _useLanguage;
	
	private string s_lifelost;
	private string s_complete;
	private string s_level;
	private string s_extra;
	private string s_portalOpen;
	
	
	public GameObject myShip
	{
    	get { return _myShip; }
	}

	public bool hit
	{
    	get { return _hit; }
		set { _hit = value; }
	}
	
	public int lvl
	{
    	get { return _lvl; }
		set { _lvl = value; }
	}
	
	public float myMultipler
	{
		get { return _myMultipler; }
		set { _myMultipler = value; }
	}
	
	public float portalOpens
	{
		get { return _portalOpens; }
		set { _portalOpens = value; }
	}
	
	public string gameType
	{
		get { return _gameType; }
		set { _gameType = value; }
	}

	public int enemiesHit
	{
		get { return _enemiesHit; }
		set { _enemiesHit = value; }
	}
	
	public int motherShips
	{
		get { return _motherShips; }
		set { _motherShips = value; }
	}
		
	public float myScore
	{
		get { return _myScore; }
		set { _myScore = value; }
	}
	
    public float hiScore
	{
		get { return _hiScore; }
		set { _hiScore = value; }
	}
	
	public int myLives
	{
    	get { return _myLives; }
		set { _myLives = value; }
	}

	public int myBombs
	{
    	get { return _myBombs; }
		set { _myBombs = value; }
	}
	
	
	public int myMetalCollected
	{
    	get { return _myMetalCollected; }
		set { _myMetalCollected = value; }
	}
	
	
	public Vector3 startPos
	{
    	get { return _startPos; }
		set { _startPos = value; }
	}
	
	public bool gameStarted
	{
    	get { return _gameStarted; }
		set { _gameStarted = value; }
	}
	
	public bool myTypeCheck
	{
    	get { return _myTypeCheck; }
		set { _myTypeCheck = value; }
	}
	
	
	/// <summary>
	/// Sets the level to 1 in Awake, so the value is in place before this object's Start runs.
	/// </summary>
	void Awake(){
		
		_lvl = 1;
		_myTypeCheck = false;
		
	}
	
	void Start () {
		
		// The system language enum's name is the language key passed to Translations.
		_useLanguage = Application.systemLanguage.ToString();
		
		_myScore = 0;
		// Start overwrites any inspector values for both asteroid scores: before the multiplier,
		// large asteroids give 250 and small ones 400.
		_lrgAsteroidScore = 250;
		_smlAsteroidScore = 400;
		_uiBuild = GameObject.Find("UIManager").GetComponent<UIBuild>();
		
		_translation = GetComponent<Translations>();
		
		// Translated message strings are cached once here, and every later UI message reuses these
		// fields.
		s_level = _translation.Translate(_useLanguage, "LEVEL");
		s_complete = _translation.Translate(_useLanguage, "LEVEL COMPLETE");
		s_lifelost = _translation.Translate(_useLanguage, "LIFE LOST");
		s_extra = _translation.Translate(_useLanguage, "EXTRA LIFE");
		s_portalOpen = _translation.Translate(_useLanguage, "PORTAL OPENING");
		
	}
	
	/// <summary>
	/// Subscribing happens in OnEnable, so both projectile managers must be assigned before this
	/// component is enabled.
	/// </summary>
	void OnEnable(){
		projectileManager.OnProjectileHitAnything += OnAnyProjectileCollision;
		alienProjectileManager.OnProjectileHitAnything += AlienOnAnyProjectileCollision;
		
		_followShip = GameObject.Find("CameraPivot").GetComponent<FollowShip>();
		
		_followTransform = GameObject.Find("Camera").GetComponent<FollowTransformC>();
		
	}
	
	
	/// <summary>
	/// Only the "Player" tag is handled. The explosion spawns 1.5 units ahead of the ship,
	/// PlayerHit deducts a life, and the ship object is destroyed rather than despawned.
	/// </summary>
	void AlienOnAnyProjectileCollision(GameObject whatGotHit, Vector3 whereWasItHit) {
		switch(whatGotHit.tag) {
			case "Player":
				PoolManager.Pools["GameController"].Spawn(Explosion.transform, whatGotHit.transform.position+whatGotHit.transform.forward *1.5f, Quaternion.identity);
				AudioSource.PlayClipAtPoint(ExplosionAudio, Camera.main.transform.position);
				PlayerHit();
				Destroy(whatGotHit);
				break;
			default:
				break;
		
		}
	}
	
	/// <summary>
	/// Dispatches on the target's tag. Afterwards it refreshes the score and checks for level
	/// advance whatever was hit, including tags that fall to default.
	/// </summary>
	void OnAnyProjectileCollision(GameObject whatGotHit, Vector3 whereWasItHit) {
		switch(whatGotHit.tag) {
			case "la":
			// The radar blip is removed first, while the object is still spawned.
			_cubeRadar.RemoveRadarBlip(whatGotHit);
			
			// Sound and explosion play only when the target is rendered on screen. Fragments,
			// despawn and score happen either way.
			if (whatGotHit.transform.renderer.isVisible) {
				AudioSource.PlayClipAtPoint(ExplosionAudio, Camera.main.transform.position);
				PoolManager.Pools["GameController"].Spawn(Explosion, whereWasItHit, Quaternion.identity);
			}
			
			
				// The fragments use the asteroid's position, read here before the despawn below.
				StartCoroutine("BuildFragments", whatGotHit.transform.position);
				
				PoolManager.Pools["GameController"].Despawn(whatGotHit.transform);
				
				// Example: with a multiplier of 1.5, a large asteroid adds 250 × 1.5 = 375.
				_myScore = _myScore + (_lrgAsteroidScore * _myMultipler);
				
				
				break;
			case "sa":
				if (whatGotHit.transform.renderer.isVisible){
						AudioSource.PlayClipAtPoint(ExplosionAudio, Camera.main.transform.position);
						PoolManager.Pools["GameController"].Spawn(Explosion, whereWasItHit, Quaternion.identity);
						}
				
					PoolManager.Pools["GameController"].Despawn(whatGotHit.transform);
				
					// Example: with a multiplier of 1.5, a small asteroid adds 400 × 1.5 = 600.
					_myScore = _myScore + (_smlAsteroidScore * _myMultipler);
					
				
				break;
			case "eo":
				
				_cubeRadar.RemoveRadarBlip(whatGotHit);
				
				// The enemy leaves MovementController's queue so it is no longer steered or fired
				// from.
				_movement.RemoveEnemy(whatGotHit);
				
				if (whatGotHit.transform.renderer.isVisible) {
					AudioSource.PlayClipAtPoint(ExplosionAudio, Camera.main.transform.position);
					Instantiate(EnemyExplosion, whereWasItHit, Quaternion.identity);
				}
				
				// rnd is 2 to 127, and the two drop checks are independent. For example, 12 gives
				// both a power-up burst and a life pickup, 8 gives only power-ups, 18 only the
				// life, and 7 neither.
				rnd = Random.Range(2, 128);
				go_EnemyInPlay.Remove(whatGotHit);
				
				if (rnd%4 == 0) {
	
					StartCoroutine("PowerUps", whereWasItHit);
					
				}
				
				if (rnd%6 == 0) {
					
					PoolManager.Pools["GameController"].Spawn(powerUp_Life.transform, whereWasItHit, Quaternion.identity);
					
				}
					
				StartCoroutine("CollectableFrags", whereWasItHit);
					
				// The score is read from BasicEnemy before the despawn on the next step. EnemyHit
				// calls ScoreUpdate itself, so this case updates the score twice.
				EnemyHit("enemyOne", whatGotHit.GetComponent<BasicEnemy>().scoreValue);
					
				PoolManager.Pools["GameController"].Despawn(whatGotHit.transform);
				
				PoolManager.Pools["GameController"].Spawn(debris, whereWasItHit, Quaternion.identity);
				
				break;
			default:
				
				break;
				
		}
		
		ScoreUpdate();
			
		// With no large asteroids tracked, the next level is built immediately.
		if (_asteroidsInPlay.Count == 0) {
			_lvl++;
			
			StartCoroutine(CreateLevel(_lvl));
			
			
		}
		
	}
	
	/// <summary>
	/// Integer Random.Range(2, 6) gives 2–5, and the loop runs rCollects + 1 times, so 3–6 metal
	/// pickups spawn within 2 units of pos, all in the first frame.
	/// </summary>
	private IEnumerator CollectableFrags(Vector3 pos) {
		
		int rCollects = Random.Range(2, 6);
		
		for (int i = 0; i <= rCollects; i++) {
			
			var randomOffset = Random.insideUnitSphere * 2;
			
				if (_gameType == "normal") {
					PoolManager.Pools["GameController"].Spawn(sml_Collects.transform, pos + randomOffset, Quaternion.identity);
				}
				else {
					PoolManager.Pools["GameController"].Spawn(sml_Collects.transform, pos + randomOffset, Quaternion.identity);
				}
		
		}	
		
		yield return null;

	}
	
	/// <summary>
	/// Random.Range(4, 10) gives 4–9, and the inclusive loop makes that 5–10 power-ups within 2
	/// units of pos.
	/// </summary>
	private IEnumerator PowerUps(Vector3 pos) {
		
		int rCollects = Random.Range(4, 10);
		
		for (int i = 0; i <= rCollects; i++) {
			
			var randomOffset = Random.insideUnitSphere * 2;
			
				if (_gameType == "normal") {
						PoolManager.Pools["GameController"].Spawn(powerUp.transform, pos + randomOffset, Quaternion.identity);
				}
				else {
					PoolManager.Pools["GameController"].Spawn(powerUp.transform, pos + randomOffset, Quaternion.identity);
				}
		
		}	
		
		yield return null;

	}
	
	/// <summary>
	/// Spawns 3 or 4 small asteroids at the same point, since Random.Range(2, 4) gives 2 or 3 plus
	/// one extra loop pass.
	/// </summary>
	private IEnumerator BuildFragments(Vector3 pos) {
		
		int rAsteroids = Random.Range(2, 4);
		
		for (int i = 0; i <= rAsteroids; i++) {
			
			PoolManager.Pools["GameController"].Spawn(smlAsteroid.transform, pos, Quaternion.identity);
			
		}	
		
		yield return null;

	}
	
	/// <summary>
	/// Logs a level-start metric, spawns the wave for the tier of lvl, then shows messages and
	/// makes the ship invulnerable. _myShip must already exist because of the SendMessage call.
	/// </summary>
	public IEnumerator CreateLevel(int lvl){
		
		Playtomic.Log.LevelCounterMetric("Started",lvl, true);
		
		// Slot 0 is the asteroid count and slot 1 the target enemy count. Integer ranges exclude
		// the top: level 1 gets 3–5 and 1–3, levels 2–4 get 4–8 and 2–5, levels 5–7 get 6–11 and
		// 4–5, levels 8–11 get 9–14 and 5–7, and level 12 up gets 9–14 and 5–9.
		int[] myNumbers = new int[2];
		
		
		if(lvl < 2){
			myNumbers[0] = Random.Range(3, 6);
			myNumbers[1] = Random.Range(1, 4);
			
		}else if (lvl < 5) {
			myNumbers[0] = Random.Range(4, 9);
			myNumbers[1] = Random.Range(2, 6);
			
		}else if (lvl < 8) {
			myNumbers[0] = Random.Range(6, 12);
			myNumbers[1] = Random.Range(4, 6);
			
		}else if (lvl < 12) {
			myNumbers[0] = Random.Range(9, 15);
			myNumbers[1] = Random.Range(5, 8);
			
		}else {
			myNumbers[0] = Random.Range(9, 15);
			myNumbers[1] = Random.Range(5, 10);
			
		}
		
				for(int i = 1; i <= myNumbers[0]; i++) {
					Vector3 mypos = GetVectors();
					Transform ast  = PoolManager.Pools["GameController"].Spawn(go_Asteroid.transform, mypos, Quaternion.identity);
					_asteroidsInPlay.Add(ast);
					_cubeRadar.AddRadarBlip(ast.gameObject, Color.white, 0.5f);
	
				}
				
				
				int EnemyDifference;
				
				// Only the shortfall is spawned. A target of 4 with 3 enemies alive adds 1, and a
				// target at or below the live count adds none.
				if (myNumbers[1] > go_EnemyInPlay.Count()) {
					EnemyDifference = (myNumbers[1] - go_EnemyInPlay.Count());
				} else {
					EnemyDifference = 0;
				}
				
				
				
				for(int i = 1; i <= EnemyDifference; i++) {
					int rand = Random.Range(0, go_Enemies.Count());
					
					Transform en  = PoolManager.Pools["GameController"].Spawn(go_Enemies[rand].transform);
					_cubeRadar.AddRadarBlip(en.gameObject, Color.red, 0.5f);
					
					// Add chase script!
					_movement.AddEnemy(en.gameObject);
					
					go_EnemyInPlay.Add(en.gameObject);
					
				}
				
				
	
				
				if (lvl > 1) {
					// From level 2 on, the completion message finishes before the level message
					// starts.
					yield return StartCoroutine(_uiBuild.MsgSystem(s_complete, 3));
					
				}
				
				// The message and the multiplier step below read the field _lvl, while the tier
				// choice above used the parameter.
				IEnumerator lvlUp = _uiBuild.MsgSystem(s_level, _lvl, 3);
				
				_myShip.SendMessage("Invunerable");
				
				StartCoroutine(lvlUp);
				
				// On levels 5, 10, 15 and so on, the multiplier rises by 0.5.
				if (_lvl % 5 == 0) {
					_myMultipler = _myMultipler + 0.5f;
					StartCoroutine(_uiBuild.SmlMsgSystem("MULTIPLER INCREASED", 2));
				}
				
				
	}
	
	
	public void LevelEnd(){
		
		Application.Quit();
		
	}
	
	/// <summary>
	/// The 25th metal converts into one bomb and resets the counter, so the display shows 0 after a
	/// conversion.
	/// </summary>
	public void MetalUp() {
		myMetalCollected += 1;
		
		if (myMetalCollected >= 25) {
			BombsUp();
			myMetalCollected = 0;
			StartCoroutine(_uiBuild.SmlMsgSystem("EXTRA BOMB", 2));
			
		}
		
		_uiBuild.MetalDisplay(myMetalCollected);
		
	}
	
	public void BombsUp() {
		myBombs += 1;
		_uiBuild.BombDisplay(myBombs);
		
	}
	
	public void EnemyHit(string enemyType, float score) {
		_myScore = _myScore + (score * _myMultipler);
		
		_enemiesHit += 1;
		
		ScoreUpdate();
		
	}
	
	/// <summary>
	/// Lives drop before CheckLives runs, so losing the last life reaches it with 0 and ends the
	/// game. _hit stays true until a respawn clears it.
	/// </summary>
	public void PlayerHit () {
		
		_myLives = _myLives-1;
		
		_hit = true;
		
		_uiBuild.onPlayerHit(_hit);
		
		StartCoroutine(CheckLives(3));
		
		StartCoroutine(_uiBuild.MsgSystem(s_lifelost, 3));
		
	}
	
	/// <summary>
	/// PortalOpen raises the threshold before its first wait, so later updates don't restart it
	/// until the new threshold is passed. Passing the score twice marks it as the new high score on
	/// the display.
	/// </summary>
	public void ScoreUpdate () {
		
		if (_myScore > _portalOpens) {
			StartCoroutine(PortalOpen(3));
		}
		
		if (_myScore > _hiScore) {
			_uiBuild.ScoreDisplay(_myScore, _myScore);
		} else {
			_uiBuild.ScoreDisplay(_myScore);
		}
		
	}
	
	public void AddLives(int num) {
		
		_myLives = _myLives + num;
		
		StartCoroutine(_uiBuild.MsgSystem(s_extra, 3));
		
		_uiBuild.LivesDisplay(myLives);
		
	}
	
	/// <summary>
	/// Example: a threshold of 10000 becomes 15000 at once, and the portal opens time seconds
	/// later.
	/// </summary>
	public IEnumerator PortalOpen(int time) {
		
		StartCoroutine(_uiBuild.MsgSystem(s_portalOpen, 3, false));
		
		_portalOpens = _portalOpens * 1.5f;
		
		yield return new WaitForSeconds(time);
		
			go_Portal.OpenPortal(true);

	}
	
	
	/// <summary>
	/// Places the ship at a free spot from GetVectors and calibrates its accelerometer. Callers
	/// that yield on this coroutine get _myShip already assigned.
	/// </summary>
	public IEnumerator CreateShip() {
		
		Vector3 myPos = GetVectors();
		_myShip = (GameObject)Instantiate(go_SpaceShip, myPos, Quaternion.identity);
		_myShip.GetComponent<SpaceShip>().CalibrateAccelerometer();
		
		yield return new WaitForEndOfFrame();

	}
	
	
	/// <summary>
	/// At 0 lives, it saves the high score, waits, logs the end metric and resets the game.
	/// Otherwise it respawns after the pause and rewires every system that held the old ship.
	/// </summary>
	public IEnumerator CheckLives(int pause) {
		
		if (_myLives == 0) {
			
			CheckHiscore();
			yield return new WaitForSeconds(pause);
			Playtomic.Log.LevelCounterMetric("EndLevel",_lvl);
			_uiBuild.ResetEndGame();
			
		} else {
			
			// _myShip stays null through the pause and is set again by CreateShip.
			_myShip = null;
			
			yield return new WaitForSeconds(pause);
			
			yield return StartCoroutine(CreateShip());
			
			_followShip.AttachSpaceShip(_myShip.transform);
			
			_followTransform.AttachSpaceShip(_myShip.transform);
			
			_movement._player = _myShip;
			
			_cubeRadar.StartMe(_myShip);
			
			_uiBuild.LivesDisplay(myLives);
			
			// Existing pickups tagged "puc" and enemies tagged "eo" still point at the old ship,
			// so they are re-targeted here.
			GameObject[] metals = GameObject.FindGameObjectsWithTag("puc");
			
			foreach (GameObject metal in metals){
				metal.GetComponent<PowerUpCollect>().target = _myShip;
			}
			
			GameObject[] enemies;
			
			enemies = GameObject.FindGameObjectsWithTag("eo");
			
			if (enemies != null) {
				foreach (GameObject enemy in enemies) {
			
					enemy.GetComponent<BasicEnemy>().target = _myShip.transform;
				}
			}
			
			_hit = false;
			
			_uiBuild.onPlayerHit(_hit);
		}
 	
	}
	
	/// <summary>
	/// Returns (0,0,50) if no collider lies within 30 units of it. Otherwise it keeps drawing
	/// random points in a cube from −160 to 160 per axis until one has no collider within 30 units.
	/// </summary>
	public Vector3 GetVectors() {
		
		Vector3 v = new Vector3(0,0,50);
		while (Physics.CheckSphere(v,30)) {
			
			v = new Vector3 (Random.Range(-160f, 160f), Random.Range(-160f, 160f), Random.Range(-160f, 160f));
		}
		
		
		return v;
		
	}
	
	/// <summary>
	/// Stores the score under "HiScore2" only when it beats _hiScore; _hiScore itself is left
	/// unchanged.
	/// </summary>
	public void CheckHiscore () {
        if (_myScore > _hiScore) {
			PlayerPrefs.SetFloat("HiScore2", _myScore);
		}
    }
}
