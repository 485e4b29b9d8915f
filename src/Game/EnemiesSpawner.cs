/*
 * Spawns waves of pooled enemies whenever none are alive. CheckForSpawn polls every half second
 * and calls SpawnEnemies. SpawnEnemies picks random points clear of all fighters, spawns a regular
 * or boss prefab at each one and counts it in LevelManager.enemiesAlive. This class only ever
 * raises that count. The wave label is updated after each wave.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Game
{
public class EnemiesSpawner : MonoBehaviour {

	public GameObject[] enemiesPrefabs;
	public GameObject[] bossesPrefabs;

	private bool spawnInProcess = false;	
	private GameObject enemyObj;
	internal int curWave;
	public Text enemyNumText;

	private int qEnemies = 1;
	
	private Vector2 spawnPoint;

	void Start(){
		LevelManager.Instance.enemiesAlive = qEnemies;
		enemyNumText.text = LocalizationManager.instance.GetWord("Wave") + "1";
		LevelManager.Instance.enemiesAlive = 0;
		StartCoroutine ("CheckForSpawn");
	}

	private IEnumerator CheckForSpawn(){
		while (true) {
			if (LevelManager.Instance.enemiesAlive == 0 && LevelManager.Instance.active && !spawnInProcess)
				SpawnEnemies ();
			yield return new WaitForSeconds (0.5f);
		}
	}

	void Update(){
		
	}
	
	private void SpawnEnemies(){
		spawnInProcess = true;
		// The count uses curWave before the increment, so waves 1 to 10 get one enemy, waves 11 to
		// 20 get two, and so on.
		qEnemies = (curWave / 10) + 1;
		curWave++;
		// Retries random points until enough are at least 4.5 units from every fighter; after 1000
		// misses in a row the wave keeps the enemies that found room.
		int misses = 0;
		while (LevelManager.Instance.enemiesAlive < qEnemies && misses < 1000) {
			EnemyAI[] enems = FindObjectsOfType<EnemyAI>();
			PlayerController[] plys = FindObjectsOfType<PlayerController>();
			bool spawnEnem = true;
			spawnPoint = GenerateSpawnPos ();
			foreach (EnemyAI enem in enems) {
				if(Vector2.Distance(enem.transform.position, spawnPoint) < 4.5f) {
					spawnEnem = false;
				}
			}
			foreach (PlayerController ply in plys) {
				if(Vector2.Distance(ply.transform.position, spawnPoint) < 4.5f) {
					spawnEnem = false;
				}
			}
			misses = spawnEnem ? 0 : misses + 1;
			if(spawnEnem) {	
				// Every tenth wave (10, 20 and so on) spawns a boss; a pick that matches either
				// player's hero index falls back to index 0.
				if(curWave % 10 == 0) {
					int v = Random.Range (0,bossesPrefabs.Length);
					if (v == GameData.Instance.p1Hero || v == GameData.Instance.p2Hero) v = 0;
					enemyObj = SimplePool.Spawn (bossesPrefabs[v], spawnPoint, Quaternion.identity);
					// Refreshing the enemies list lets the camera and other users of
					// LevelManager.enemies see the new enemy at once.
					LevelManager.Instance.enemies = FindObjectsOfType<EnemyAI>();
					enemyObj.GetComponent<StickMan>().maxHP = 1f;
					enemyObj.GetComponent<StickMan>().curhp = 1f;
					enemyObj.GetComponent<StickMan>().spawned = true;
				}
				else {
					int v = Random.Range (0,enemiesPrefabs.Length);					
					enemyObj = SimplePool.Spawn (enemiesPrefabs[v], spawnPoint, Quaternion.identity);
					LevelManager.Instance.enemies = FindObjectsOfType<EnemyAI>();
					enemyObj.GetComponent<StickMan>().maxHP = 1f;
					enemyObj.GetComponent<StickMan>().curhp = 1f;
					enemyObj.GetComponent<StickMan>().spawned = true;
				}
				LevelManager.Instance.enemiesAlive++;			    
			}
		}

		enemyNumText.text = LocalizationManager.instance.GetWord("Wave") + curWave.ToString();
		spawnInProcess = false;
		
		
	}

	private Vector2 GenerateSpawnPos(){		
		Vector2 pos;
		// The int overload of Random.Range excludes its maximum, so x is a whole number from -10
		// to 9 and y a whole number from -1 to 7.
		pos.x = Random.Range (-10, 10);
		pos.y = Random.Range (-1, 8);		
		return pos;
	}
}
}
