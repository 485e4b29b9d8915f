using GUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
	/// <summary>
	/// One per level scene: keeps its fighters and state, and ends the level once, as won or lost.
	/// </summary>
	public class LevelManager : MonoBehaviour
	{
		#region STATIC
		private static LevelManager instance;
		public static LevelManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
				}
				if (instance == null)
				{
					GameObject obj = new GameObject("LevelManager");
					instance = obj.AddComponent(typeof(LevelManager)) as LevelManager;
				}
				return instance;
			}
			private set { }
		}
		#endregion

		#region PUBLIC_MEMBERS
		public bool active;
		public bool completed;
		public bool paused;
		public bool slowMoOn;
		public bool isWin;
		public EnemyAI[] enemies = new EnemyAI[0];
		public PlayerController[] players = new PlayerController[0];
		public int enemiesAlive;
		public UIPanel resultPanel;
		/// <summary>
		/// Kept inactive until the level ends; its own code then shows the result.
		/// </summary>
		public GameObject levelEndText;
		#endregion

		#region METHODS_MESSAGES_API
		void Start()
		{
			players = FindObjectsOfType<PlayerController>();
			enemies = FindObjectsOfType<EnemyAI>();
			// The endless scenes start empty and EnemiesSpawner counts its own enemies.
			enemiesAlive = enemies.Length;
			active = true;
		}

		void Update()
		{
			if (paused)
			{
				Time.timeScale = 0;
			}
			if (!active || completed)
			{
				return;
			}
			if (GameData.Instance.TwoPlayersMode && !GameData.Instance.EndlessMode)
			{
				// PvP: the first player down loses, so isWin means player 1 won.
				foreach (PlayerController player in players)
				{
					if (player.GetComponentInParent<StickMan>().dead)
					{
						EndLevel(player.secondPlayer);
						return;
					}
				}
			}
			else if (System.Array.TrueForAll(players, p => p.GetComponentInParent<StickMan>().dead))
			{
				EndLevel(false);
			}
			else if (!GameData.Instance.EndlessMode && enemiesAlive <= 0)
			{
				EndLevel(true);
			}
		}

		void OnDestroy()
		{
			Time.timeScale = 1;
		}

		private void EndLevel(bool win)
		{
			completed = true;
			active = false;
			isWin = win;
			if (win && !GameData.Instance.TwoPlayersMode && !GameData.Instance.EndlessMode && !GameData.Instance.MultiplayerMode)
			{
				UnlockNextLevel();
			}
			levelEndText.SetActive(true);
		}

		private void UnlockNextLevel()
		{
			int next = SceneManager.GetActiveScene().buildIndex - GameData.Instance.nonLevelScenes + 1;
			if (next < GameData.Instance.Levels.Length)
			{
				GameData.Instance.Levels[next].locked = false;
				if (players.Length > 1)
				{
					GameData.Instance.curTwoPlayersLevel = next;
				}
				else
				{
					GameData.Instance.curSoloLevel = next;
				}
				GameData.Instance.SaveGame();
			}
		}
		#endregion
	}
}
