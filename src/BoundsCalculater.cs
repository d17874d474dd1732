/*
 * Reports the largest half-size along x or y among a list of renderers, which Table uses for
 * children without a renderer; the y query skips inactive or disabled renderers.
 */
using System.Collections.Generic;
using UnityEngine;


class BoundsCalculater : BaseBehaviour {
	
	public List<Renderer> elements = new List<Renderer>();

	public float GetBoundsX()
	{
		float max = 0;
		foreach (Renderer item in elements) 
		{
			float dist = item.bounds.extents.x;
			if( max < dist)
				max = dist; 
		}
		return max;
	}

	public float GetBoundsY()
	{
		float max = 0;
		foreach (Renderer item in elements) 
		{
			if(!item.gameObject.activeSelf || !item.enabled)
				continue;
			float dist = item.bounds.extents.y;
			if( max < dist)
				max = dist;
		}
		return max;
	}
}
