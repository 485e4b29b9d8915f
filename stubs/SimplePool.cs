// Stand-in for the SimplePool object pool: each Spawn is a new instance of the prefab.
using UnityEngine;

public static class SimplePool
{
    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Object.Instantiate(prefab, pos, rot);
}
