/*
 * Turns six wheel objects about their local X axis each frame, by the speed of the
 * RCCCarControllerV2 on the same object.
 */
using UnityEngine;

public class tyreRotate : MonoBehaviour
{
	public GameObject Wfl2;
	public GameObject Wfr2;
	public GameObject Wrr2;
	public GameObject Wrl2;

	public GameObject Wrr3;
	public GameObject Wrl3;

	void Start()
	{
				
	}

	void Update()
	{
		
			
						// The speed is clamped to 0..50 degrees per frame, so a speed of 80 turns
						// the wheel 50 degrees and a negative speed turns it 0.
						Wfl2.transform.Rotate (Mathf.Clamp (GetComponent<RCCCarControllerV2> ().speed, 0, 50), 0.0f, 0);

						Wfr2.transform.Rotate (Mathf.Clamp (GetComponent<RCCCarControllerV2> ().speed, 0, 50), 0.0f, 0);

			Wrr2.transform.Rotate (Mathf.Clamp (GetComponent<RCCCarControllerV2> ().speed, 0, 50), 0.0f, 0);

			Wrl2.transform.Rotate (Mathf.Clamp (GetComponent<RCCCarControllerV2> ().speed, 0, 50), 0.0f, 0);

			Wrr3.transform.Rotate (Mathf.Clamp (GetComponent<RCCCarControllerV2> ().speed, 0, 50), 0.0f, 0);

			Wrl3.transform.Rotate (Mathf.Clamp (GetComponent<RCCCarControllerV2> ().speed, 0, 50), 0.0f, 0);
			
	}


}
