/*
 * Scroll panel variant that lays horizontal elements out in a grid of `rows` rows; AddElement
 * hides rather than overrides the base method, so the grid applies only when called through a
 * reference of this type, and the box collider is not resized here.
 */
using System.Collections.Generic;
using UnityEngine;

class ModifiedScrollPanel : ScrollPanel {

	public float distanceY;
	public int rows = 1;
	public new void AddElement (Transform element, List<MouseEventReceiver> receivers = null)
	{
		Debug.Log("Modified method");
		element.parent = this.cachedTransform;
		Vector3 nPosition = element.localPosition;
		switch (direction) 
		{
			case ScrollDirection.Horizontal:
				// Column is Count / rows and row is Count % rows: with rows 2, the fourth element
				// (Count 3) goes to x distance, y distanceY; rows 0 throws on the division.
				nPosition = new Vector3(elements.Count/rows * distance, distanceY *(elements.Count%rows), 0);
				if (pointsParent != null)
				{
					
					GameObject go = GameObject.Instantiate(Resources.Load(pointPrefabName)) as GameObject;
					go.transform.parent = pointsParent;
					points.Add(go.transform);
					mapPoints.Add(go.GetComponent<MapPoint>());
					
					for (int i = 0; i < points.Count; i++) 
					{
						Vector3 position = points[i].localPosition;
						position = new Vector3(-(points.Count -1) * pointDistance/2 + pointDistance*i , 0 , 0);
						points[i].localPosition = position;
					}
				}
				break;
		}
		element.localPosition = nPosition;
		elements.Add(element);
		if(receivers != null)
		{
			if(additReceivers != null)
				additReceivers.AddRange(receivers);
			foreach (MouseEventReceiver item in receivers) 
			{
				item.onHoldingBegin += HoldingBeginHandler;
				item.onHolding += HoldingHandler;
				item.onUp += MouseUpHandler;
			}
		}
	}
}
