/*
 * Plain data for one effect: name, file, position, timing and flags.
 */
using UnityEngine;

class EffectDescriptor
{
	public string name;
	public bool loop = true;
	public string file;
    public Vector2 position = new Vector2(0,0);
	public float period;
	public bool random;
	public bool withoutAcceleration;
}
