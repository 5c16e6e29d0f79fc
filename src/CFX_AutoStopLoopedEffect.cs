using UnityEngine;

//A simple script that turn off the particle effects after a few seconds and then disable their translation script

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	
	public float effectDuration = 2.5f;
	float t;

	void OnEnable()
	{
		// Each time the object is enabled, the countdown restarts.
		t = effectDuration;
	}

	void Update ()
	{
		if (t > 0)
		{
			t -= Time.deltaTime;
			if (t <= 0)
			{
				// The true argument stops child particle systems too. This runs once per enable,
				// because t is then no longer positive.
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate translateScript = gameObject.GetComponent<CFX_Demo_Translate>();
				if (translateScript != null)
					translateScript.enabled = false;
			}
		}
	}
}
