// Stand-in for the car-controller asset: a behaviour whose speed (km/h) is set by whoever drives.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public float speed;
}
