// Stand-in for the MegaFiers loft walker; not the real thing.
// There is no loft surface in this stand-in: it only holds the walk position MegaMovePlayerWalk sets.
using UnityEngine;

public class MegaWalkLoft : MonoBehaviour
{
	public MegaWalkMode mode;
	public float distance;
}
