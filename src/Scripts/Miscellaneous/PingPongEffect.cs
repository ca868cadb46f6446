/*
 * Pulses uniform scale between 1 and 1 + strength/10 on unscaled time. Speed 10 and strength 2
 * give 1 to 1.2 and back every 0.4 s.
 */
using UnityEngine;

public class PingPongEffect : MonoBehaviour
{
	public float speed;

	public float strength;

	private void Update()
	{
		base.transform.localScale = Vector3.one + Vector3.one * Mathf.PingPong(Time.unscaledTime * this.speed / 10f, this.strength / 10f);
	}
}
