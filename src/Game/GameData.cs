/*
 * Persistent singleton holding options, level lock state, boosters and the current mode flags,
 * saved as encrypted JSON in PlayerPrefs. Awake keeps the object across scene loads, removes extra
 * copies, then either loads the save and extends the level list to match the build, or creates a
 * fresh list. Only public serializable fields go into the save; the internal mode, hero and nick
 * fields start from their initializers each run. Other scripts reach it through Instance, which
 * finds or creates the component on demand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Assets.Scripts.Common;
/// <summary>
/// Attached to gameObject DataHolder, use it to save/load all data
/// </summary>
namespace Game 
{
	[System.Serializable]
	public class GameData : MonoBehaviour 
	{
		#region STRUCTS
		[System.Serializable]
		public struct Level 
		{
			public string name;
			public bool locked;
			public bool onePlayer;		// if this level support only one player
			public bool twoPlayers;		// if this level support two players
		}
		#endregion

		#region STATIC
		private static GameData instance;
		#endregion

		#region PUBLIC_MEMBERS
		[Header("Options")]
		public int backgroundStyle;
		public bool Music = true;
		public bool Sound = true;

		[Header("Levels")]
		public int curSoloLevel;
		public int curTwoPlayersLevel;
		public Level[] Levels;		// all levels on the game
		/// <summary>
		/// true to show virtual joy on left side,
		/// false on right
		/// </summary>
		public bool joyOnLeft;
		/// <summary>
		/// true if you paid for removing all
		/// ads on the game
		/// </summary>
		public bool AdsRemoved;
		#endregion

		#region PRIVATE_AND_HIDDEN_MEMBERS
		internal bool TwoPlayersMode = false;
		internal bool EndlessMode = false;
		internal bool MultiplayerMode = false;
		internal bool AutoShowLevelsPanel = false;
		internal bool AutoShowMultiplayerPanel = false;
		internal bool ShowAdsOnLoad = false;
		internal int p1Hero;
		internal int p1Weapon;
		internal int p2Hero;
		internal int p2Weapon;
		/// <summary>
		/// Build scenes that are not levels; the level count is sceneCountInBuildSettings minus
		/// this, e.g. 30 scenes give 16 levels.
		/// </summary>
		internal int nonLevelScenes = 14;
		internal int onlineScenes = 9;

		public int healBoosters;
		public int weaponBoosters;
		public int powerBoosters;

		internal string p1nick;
		internal string p2nick;
		#endregion

		#region REFERENCES_PROPS
		public static GameData Instance 
		{
			get 
			{
				// An existing component is preferred; a newly added one runs Awake at once and so
				// loads or starts the save.
				if (instance == null) 
				{
					instance = FindObjectOfType(typeof(GameData)) as GameData;
				}
				if (instance == null) 
				{
					GameObject obj = new GameObject("GameData");
					instance = obj.AddComponent(typeof(GameData)) as GameData;
				}
				return instance;
			}
			private set { }
		}
		#endregion

		#region METHODS_MESSAGES_API
		void Awake()
		{
			DontDestroyOnLoad(this);
			
			// Destroy is deferred to the end of the frame, so a duplicate still runs the load or
			// new-game step below.
			if( FindObjectsOfType(GetType()).Length > 1 )
			{
				Destroy( gameObject );
			}
			if(LoadGame())
			{
				CheckLevels();
			}
			else
			{
				StartNewGame();
			}
		}
		public void CheckLevels()
		{
			// Grows the list only when the build has more level scenes than the save. Existing
			// entries keep their state, new ones start locked and one-player only, and boosters
			// reset to 1. E.g. 10 saved levels and 12 level scenes copy 10 and add Level10 and
			// Level11.
			if(Levels.Length < (SceneManager.sceneCountInBuildSettings - nonLevelScenes))
			{
				Level[] newLevel = new Level[SceneManager.sceneCountInBuildSettings - nonLevelScenes];
				Array.Copy(Levels, newLevel, Levels.Length);
				for(int i = Levels.Length; i < SceneManager.sceneCountInBuildSettings - nonLevelScenes; i++)
				{
					newLevel[i].name = "Level" + i.ToString();
					newLevel[i].onePlayer = true;
					newLevel[i].locked = true;
				}
				Levels = new Level[SceneManager.sceneCountInBuildSettings - nonLevelScenes];
				Array.Copy(newLevel, Levels, newLevel.Length);

				healBoosters = 1;
				weaponBoosters = 1;
				powerBoosters = 1;

				SaveGame();
			}
		}
		public void StartNewGame()
		{
			Levels = new Level[SceneManager.sceneCountInBuildSettings - nonLevelScenes];
			for(int i = 0; i < Levels.Length; i++)
			{
				// A new array has null names, so every entry is filled here.
				if(Levels[i].name == null)
				{
					Levels[i].name = "Level" + i.ToString();
					Levels[i].onePlayer = true;
					Levels[i].twoPlayers = true;
					Levels[i].locked = true;
				}
			}
			// Needs at least one level scene; if the build count equals nonLevelScenes the array
			// is empty and this index throws.
			Levels[0].locked = false;
			
			healBoosters = 1;
			weaponBoosters = 1;
			powerBoosters = 1;

			SaveGame();
		}
		public bool LoadGame ()
		{      
			// The Saved key marks that SaveGame has run; without it Awake starts a new game.
			if (!PlayerPrefs.HasKey("Saved"))
			{
				return false;
			}
			string data = PlayerPrefs.GetString("GameData");  
			string decrypted = Crypto.Decrypt(data, "YOUR_PASSPHRASE", "YOUR_SALT", "SHA1",   
			                                  2, "YOUR_INIT_VECTOR", 256);
			// Fields present in the JSON overwrite this instance, and fields missing from it keep
			// their current values.
			JsonUtility.FromJsonOverwrite(decrypted, this);  
			return true;
		}
		public void SaveGame ()
		{          
			// Convert data to Json format.
			string data = JsonUtility.ToJson(GameData.Instance);  
			
			// Encrypt.    
			string encrypted = Crypto.Encrypt(data, "YOUR_PASSPHRASE", "YOUR_SALT", "SHA1",   
			                                  2, "YOUR_INIT_VECTOR", 256);  
			
			// Save encrypted information using PlayerPrefs.  
			PlayerPrefs.SetString("GameData", encrypted);  
			PlayerPrefs.SetString("Saved", "True");  
			// Writes the stored values to disk now instead of waiting for application exit.
			PlayerPrefs.Save();
		}
		#endregion
	}
}
