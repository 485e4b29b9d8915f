using UnityEngine;

namespace Game
{
	public class StickPart : MonoBehaviour
	{
	}
}
