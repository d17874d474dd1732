/*
 * Each frame, shows on screen the sum of live particles across every ParticleSystem found, and
 * keeps its own object alive across scene loads.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticlesInfo : MonoBehaviour
{
	ParticleSystem[] _systems;
	int _particlesCount = 0;
	
	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Update ()
	{
		_particlesCount = 0;
		
		_systems = (FindObjectsOfType(typeof(ParticleSystem)))as ParticleSystem[];
		
		if(_systems == null)
			return;
		
		foreach(ParticleSystem system in _systems)
		{
			_particlesCount += system.particleCount;
		}
	}
	
	void OnGUI () 
	{
		GUI.Label(new Rect(10, 10, 400, 20),"particleCount "+_particlesCount);
	}
}
