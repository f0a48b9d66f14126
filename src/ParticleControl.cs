using UnityEngine;

/// <summary>
/// Starts every particle system on this object and below it.
/// </summary>
public class ParticleControl : MonoBehaviour
{
	public void play()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.Stop();
			ps.Play();
		}
	}
}
