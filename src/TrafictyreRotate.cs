/*
 * Spins four wheel objects about their local X axis every frame.
 */
using UnityEngine;

public class TrafictyreRotate : MonoBehaviour
{
	public GameObject Wfl2;
	public GameObject Wfr2;
	public GameObject Wrr2;
	public GameObject Wrl2;

	void Start()
	{
				
	}

	void Update()
	{	
						// Clamping 1 into 0..20 always yields 1, so each wheel turns one degree
						// per frame, tied to frame rate.
						Wfl2.transform.Rotate (Mathf.Clamp (1, 0, 20), 0.0f, 0);

						Wfr2.transform.Rotate (Mathf.Clamp (1, 0, 20), 0.0f, 0);

			Wrr2.transform.Rotate (Mathf.Clamp (1, 0, 20), 0.0f, 0);

			Wrl2.transform.Rotate (Mathf.Clamp (1, 0, 20), 0.0f, 0);
				
			
	}


}
