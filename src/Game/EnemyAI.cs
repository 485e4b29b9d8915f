using UnityEngine;

namespace Game
{
	public class EnemyAI : MonoBehaviour
	{
	}
}
