using UnityEngine;

/// <summary>
/// The Level struct that stores the settings of a single level.
/// </summary>
public struct Level {
	
	// The current level
	public int thisLevel; 
	
	// The initial number of asteroids
	public int asteroids; 
	
	// Score for large asteroid
	public int lrgAsteroidScore; 
	
	// Score for small asteroid
	public int smlAsteroidScore; 
	
	// Name of the powerups available on this level
	public string powerup; 
	
	// Name of the warp points available for this level
	public string warpPoint; 
	
	// Specify whether up thrust (Red) or down thrust (Blue) or both (Purple) avaialble
	public string lvlThrust;
	
	// Number of level one enemies on this level
	public int enemyOne;
	
	// Level one's fire rate for this level
	public float enemyOneFireRate;
	
	// Score for destroying a level one enemy
	public int enemyOneScore;
	
	// Number of level one motherships on this level
	public int motherShipOne;
	
	// Number of hits to destroy a level one motherships on this level
	public int motherShipOneHits;
	
	// Score for destroying a level one mothership
	public int motherShipOneScore;
}
