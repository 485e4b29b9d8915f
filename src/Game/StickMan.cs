using UnityEngine;

namespace Game
{
	/// <summary>
	/// Health of a fighter, on its root. An enemy (an EnemyAI under it) that dies is taken off
	/// LevelManager's count of living enemies. A fighter that EnemiesSpawner made is removed as it
	/// dies (at the end of that frame, so the hit's blood, sound and text still come), so the next
	/// wave finds room to spawn.
	/// </summary>
	public class StickMan : MonoBehaviour
	{
		public bool dead;
		public float maxHP = 100;
		public float curhp;
		public bool spawned;

		void Awake()
		{
			curhp = maxHP;
		}

		public void Hit(float damage)
		{
			curhp -= damage;
			if (curhp <= 0 && !dead)
			{
				dead = true;
				if (GetComponentInChildren<EnemyAI>() != null)
					LevelManager.Instance.enemiesAlive--;
				if (spawned)
					Destroy(gameObject);
			}
		}
	}
}
