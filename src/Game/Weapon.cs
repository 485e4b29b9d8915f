using UnityEngine;

namespace Game
{
	public class Weapon : MonoBehaviour
	{
	}
}
