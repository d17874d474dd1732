/*
 * Arranges the active children listed in allChildren into a column running down from nullPoint.y,
 * a row running right from nullPoint.x, or a row centred on x 0, spacing them by their half-sizes
 * plus distance. Half-sizes come from the child's own renderer or else its BoundsCalculater; a
 * child with neither is skipped, neither moved nor given space. Awake lays out once; call
 * Reposition again after children change.
 */
using System.Collections.Generic;
using UnityEngine;

class Table : BaseBehaviour {

	public Vector2 nullPoint = new Vector2();
	public float distance;
	public List<Transform> allChildren = new List<Transform>();
	private List<Transform> activeChildren = new List<Transform>();
	
	
	/// <summary>
	/// new Direction() is the first enum value, Up.
	/// </summary>
	public Direction direction = new Direction();
	public enum Direction
	{
		Up,
		Left,
		HorizMiddle
	}
	
	
	void Awake()
	{
		Reposition();
	}
	public void Reposition()
	{
		activeChildren.Clear();
		for (int i = 0; i < allChildren.Count; i++) 
		{
			if (allChildren[i].gameObject.activeSelf)
			{
				activeChildren.Add(allChildren[i]);
			}
		}
		
		switch (direction) 
		{
			case Direction.Up:
				RepositionUp();
				break;
			case Direction.Left:
				RepositionLeft();
				break;
			case Direction.HorizMiddle:
				RepositionHorizMiddle();
				break;
		}
	}
	private void RepositionUp()
	{
		float currentY = nullPoint.y;
		
		for (int i = 0; i < activeChildren.Count; i++) 
		{
			float childHeight;
			if (activeChildren[i].renderer != null)
			{
				childHeight = activeChildren[i].renderer.bounds.extents.y;
			}
			else
			{
				BoundsCalculater calc = activeChildren[i].GetComponent<BoundsCalculater>();
				if (calc != null)
				{
					childHeight = calc.GetBoundsY();
				}
				else 
					continue;

			}
			Vector3 curPos = activeChildren[i].localPosition;
			// Each child's centre sits one half-height below the running edge: half-heights 10 and
			// 5 with distance 4 put the first child at -10 and the second at -29.
			curPos.y = currentY - childHeight;
			activeChildren[i].localPosition = curPos;
			currentY -= childHeight * 2 + distance;
		}
	}
	
	private void RepositionLeft()
	{
		float currentX = nullPoint.x;
		
		for (int i = 0; i < activeChildren.Count; i++) 
		{
			float childWidth;
			if (activeChildren[i].renderer != null)
			{
				childWidth = activeChildren[i].renderer.bounds.extents.x;
			}
			else
			{
				BoundsCalculater calc = activeChildren[i].GetComponent<BoundsCalculater>();
				if (calc != null)
				{
					childWidth = calc.GetBoundsX();
				}
				else 
					continue;
				
			}
			Vector3 curPos = activeChildren[i].localPosition;
			curPos.x = currentX + childWidth;
			activeChildren[i].localPosition = curPos;
			currentX += childWidth * 2 + distance;
		}
	}
	
	private void RepositionHorizMiddle()
	{
		float tableWidth = 0f;
		foreach (Transform child in activeChildren) 
		{
			if (child.renderer != null)
			{
				tableWidth += child.renderer.bounds.extents.x * 2;
			}
			else
			{
				BoundsCalculater calc = child.GetComponent<BoundsCalculater>();
				if (calc != null)
				{
					tableWidth += calc.GetBoundsX() * 2;
				}
				else 
					continue;
				
			}
			
		}
		// Gaps are counted for every active child, including ones skipped above.
		tableWidth += (activeChildren.Count - 1) * distance;
		// nullPoint is overwritten, y included; e.g. half-widths 20 and 10 with distance 10 give
		// width 70, so the children land at x -15 and 25.
		nullPoint = new Vector2(-tableWidth/2, 0);
		float currentX = nullPoint.x;

		for (int i = 0; i < activeChildren.Count; i++) 
		{
			float childWidth;
			if (activeChildren[i].renderer != null)
			{
				childWidth = activeChildren[i].renderer.bounds.extents.x;
			}
			else
			{
				BoundsCalculater calc = activeChildren[i].GetComponent<BoundsCalculater>();
				if (calc != null)
				{
					childWidth = calc.GetBoundsX();
				}
				else 
					continue;
				
			}
			Vector3 curPos = activeChildren[i].localPosition;
			curPos.x = currentX + childWidth;
			activeChildren[i].localPosition = curPos;
			currentX += childWidth * 2 + distance;
		}
	}
}
