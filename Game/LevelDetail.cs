/*
 * Reads level settings into a dictionary keyed by name. Awake loads the JSON text asset named by
 * levelDetailsFile from Resources and decodes it with MiniJSON. Each entry of its "level" table
 * becomes a Level object, and GetLevel returns entries by key afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelDetail: MonoBehaviour
{
    public string levelDetailsFile;
    protected Dictionary<string, Level> levelDetails;

	public Level GetLevel(string name)
	{
		// Dictionary indexing throws KeyNotFoundException for a name that isn't in the file.
		return levelDetails[name];
	}

	protected virtual void Awake()
	{
		levelDetails = loadLevelDetails(levelDetailsFile);
	}

	private Dictionary<string, Level> loadLevelDetails(string filename)
	{
		Dictionary <string, Level> mylevels = new Dictionary<string, Level>();
		TextAsset asset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Could not find Level Details json config file in Resources folder: " + filename);
		}

		string jsonString = asset.text;
		var dict = MiniJSON.JsonDecode(jsonString) as Hashtable;
		var levelTables = dict["level"] as Hashtable;
		foreach (DictionaryEntry entry in levelTables)
		{
			Level newlevel = new Level();
			// A missing key yields null from Hashtable, so a missing numeric field converts to 0,
			// while a missing string field throws on ToString.
			newlevel.powerup = ((Hashtable)entry.Value)["powerup"].ToString();
			newlevel.asteroids = System.Convert.ToInt32(((Hashtable)entry.Value)["asteroids"]);
			newlevel.enemyOne = System.Convert.ToInt32(((Hashtable)entry.Value)["enemyOne"]);
			newlevel.enemyOneScore = System.Convert.ToInt32(((Hashtable)entry.Value)["enemyOneScore"]);
			newlevel.enemyOneFireRate = System.Convert.ToSingle(((Hashtable)entry.Value)["enemyOneFireRate"]);
			newlevel.motherShipOne = System.Convert.ToInt32(((Hashtable)entry.Value)["motherShipOne"]);
			newlevel.motherShipOneScore = System.Convert.ToInt32(((Hashtable)entry.Value)["motherShipOneScore"]);
			newlevel.motherShipOneHits = System.Convert.ToInt32(((Hashtable)entry.Value)["motherShipOneHits"]);
			newlevel.warpPoint = ((Hashtable)entry.Value)["warpPoint"].ToString();
			newlevel.lvlThrust = ((Hashtable)entry.Value)["lvlThrust"].ToString();
			newlevel.lrgAsteroidScore = System.Convert.ToInt32(((Hashtable)entry.Value)["lrgAsteroidScore"]);
			newlevel.smlAsteroidScore = System.Convert.ToInt32(((Hashtable)entry.Value)["smlAsteroidScore"]);

			mylevels.Add(entry.Key.ToString(), newlevel);
		}

		// Since we dont need this any more...

		asset = null;
		// Clearing the local reference first lets UnloadUnusedAssets release the text asset.
		Resources.UnloadUnusedAssets();
		return mylevels;
	}
}
