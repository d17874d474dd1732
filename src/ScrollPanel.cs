/*
 * Horizontal carousel: each added element is placed one `distance` further along the panel's local
 * x, a drag shifts the panel itself between the first and last element, and on release a coroutine
 * eases the panel until the chosen element sits at the parent's origin. Drag events come from the
 * panel's own receiver, subscribed in Awake, and from receivers passed to AddElement, which Clear
 * unsubscribes. Optional indicator points, one per element, mark the current element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ScrollPanel : BaseBehaviour 
{  
	public MouseEventReceiver mouseEventReceiver;
	public ScrollDirection direction;
	public float distance;
	public float slowlyDistance;
	public float timeToPoint;
	
	List<Transform> _elements;
	public List<Transform> elements 
	{
		get
		{
			if (_elements == null)
			{
				_elements = new List<Transform>();
			}
			return _elements;
		}
	}

	protected List<MouseEventReceiver> _additReceivers;
	public List<MouseEventReceiver> additReceivers 
	{
		get
		{
			if (_additReceivers == null)
			{
				_additReceivers = new List<MouseEventReceiver>();
			}
			return _additReceivers;
		}
	}

	public Camera camera;

	List<Transform> _points;
	public List<Transform> points 
	{
		get
		{
			if (_points == null)
			{
				_points = new List<Transform>();
			}
			return _points;
		}
	}
	
	List<MapPoint> _mapPoints;
	public List<MapPoint> mapPoints 
	{
		get
		{
			if (_mapPoints == null)
			{
				_mapPoints = new List<MapPoint>();
			}
			return _mapPoints;
		}
	}
	
	public string pointPrefabName;
	public Transform pointsParent;
	public float pointDistance;

	/// <summary>
	/// UpdatePoints moves the highlight only when the nearest element is closer than distance times
	/// this value; MouseUpHandler divides the distance of the last highlighted element by it when
	/// picking a snap target.
	/// </summary>
	public float percentToMove;

	private Vector3 startPoint;
	private Vector3 previousPoint;

	private bool holding = false;
	private bool moving= false;
	
	/// <summary>
	/// Stays -1 until UpdatePoints(int) runs, so no element is biased at the first release.
	/// </summary>
	private int lastIndex = -1;
	
	
	void Awake()
	{
		mouseEventReceiver.onHoldingBegin += HoldingBeginHandler;
		mouseEventReceiver.onHolding += HoldingHandler;
		mouseEventReceiver.onUp += MouseUpHandler;
	}
	
	public void AddElement(Transform element, List<MouseEventReceiver> receivers = null)
	{
		element.parent = this.cachedTransform;
		Vector3 nPosition = element.localPosition;
				
		switch (direction) 
		{
			case ScrollDirection.Horizontal:
				// Count is read before the add, so the new x is index times distance; the box
				// collider then spans (Count + 4) spacings and the full camera height, centred
				// halfway to the new element: the third element at distance 100 gives x 200, width
				// 600, centre 100.
				nPosition = new Vector3(elements.Count * distance, 0 , 0);
				(collider as BoxCollider).size = new Vector3((elements.Count + 4) * distance, camera.orthographicSize*2, 1);
				(collider as BoxCollider).center = new Vector3(nPosition.x/2, 0 , 0);
				if (pointsParent != null)
				{
						
					GameObject go = GameObject.Instantiate(Resources.Load(pointPrefabName)) as GameObject;
					go.transform.parent = pointsParent;
					points.Add(go.transform);
					mapPoints.Add(go.GetComponent<MapPoint>());
					
					// All points are re-placed so the row stays centred: three points 20 apart
					// land at -20, 0 and 20.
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
			// Kept in additReceivers so Clear can unsubscribe them from the shared drag handlers.
			foreach (MouseEventReceiver item in receivers) 
			{
				item.onHoldingBegin += HoldingBeginHandler;
				item.onHolding += HoldingHandler;
				item.onUp += MouseUpHandler;
			}
		}
	}
	
	
	public void Clear()
	{	
		elements.Clear();
		foreach (Transform point in points) 
		{
			GameObject.Destroy(point.gameObject);
		}
		points.Clear();
		// Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
		// visits every child.
		for (int i = 0; i < this.cachedTransform.childCount; i++) 
		{
			GameObject.Destroy(this.cachedTransform.GetChild(i).gameObject);
		}
		mapPoints.Clear();
		foreach (MouseEventReceiver item in additReceivers) 
		{
			item.onHoldingBegin -= HoldingBeginHandler;
			item.onHolding -= HoldingHandler;
			item.onUp -= MouseUpHandler;
		}
		additReceivers.Clear();
	}

	protected void HoldingBeginHandler(Vector3 pos)
	{
		startPoint = pos;
		previousPoint = pos;
		// Clearing moving ends a running MoveTo loop on its next frame, so a new press halts any
		// snap in progress.
		moving = false;
		holding = true;
	}
	
	protected void HoldingHandler(Vector3 pos)
	{
		if (elements.Count > 0 && holding && pos.x != previousPoint.x)
		{
			Vector3 position = this.cachedTransform.localPosition;
			// The panel x is clamped between minus the last element's x and the first element's x:
			// elements at 0, 100 and 200 allow -200 to 0.
			if(this.cachedTransform.localPosition.x + pos.x - previousPoint.x < -elements[elements.Count - 1].localPosition.x)
				position.x = -elements[elements.Count - 1].localPosition.x;
			else if(this.cachedTransform.localPosition.x + pos.x - previousPoint.x > elements[0].localPosition.x)
				position.x =  elements[0].localPosition.x;
			else
				position.x += pos.x - previousPoint.x;
			this.cachedTransform.localPosition = position;
			previousPoint = pos;	

		}
		UpdatePoints();
	}
	
	/// <summary>
	/// With no elements there is nothing to snap to.
	/// </summary>
	protected void MouseUpHandler(Vector3 pos)
	{
		holding = false;
		if (elements.Count == 0)
			return;
		float minDist = float.MaxValue;
		Transform newElement = null;
		int index = 0;
		
		// Past either end the target is that end element, the first-element check winning if both
		// hold; otherwise the nearest element is searched.
		if (elements[elements.Count - 1].localPosition.x < -this.cachedTransform.localPosition.x)
		{
			newElement = elements[elements.Count - 1];
			index = elements.Count - 1;
		}
		if(elements[0].localPosition.x > -this.cachedTransform.localPosition.x)
		{
			newElement = elements[0];
			index = 0;
		}
		if(newElement == null)
			for (int i = 0; i < elements.Count; i++) 
			{
				Transform element = elements[i];

				float dist = Math.Abs(element.localPosition.x + this.cachedTransform.localPosition.x);
				// With percentToMove 0.3 the last highlighted element, 20 units away, scores about
				// 67, so a neighbour 60 away wins and a short drag moves on; values above 1 make
				// it stickier instead.
				if( i == lastIndex)
					dist /= percentToMove; 
				if( dist < minDist)
				{
					newElement = element;
					index = i;
					minDist = dist; 
				}
			}
		if (newElement != null)
		{
			// The highlight jumps to the target at once, while the panel moves there over the
			// following frames.
			StartCoroutine( MoveTo(-newElement.localPosition.x));
			UpdatePoints(index);
		}
	}
	
	
	private System.Collections.IEnumerator MoveTo( float end)
	{
		// At full speed the move would take timeToPoint seconds; the slow-down zone starts at a
		// tenth of the distance, e.g. 0 to -200 over 0.5 s gives -400 per second and a 20-unit
		// zone.
		float distanceToMove = end - this.cachedTransform.localPosition.x;
		float speed = distanceToMove/timeToPoint;
		moving = true;
		
		float curSlowlyDistance = Math.Abs( distanceToMove * 0.1f);
		while (moving) 
		{
			float nextPosition = this.cachedTransform.localPosition.x + speed * Time.deltaTime;
			// Halving both speed and the slow-down zone each time the next step lands inside it
			// gives a stepwise slow-down; movement stops on the end once speed drops below 1 unit per second.
			while(Math.Abs(end - nextPosition) < curSlowlyDistance )
			{	
				speed /= 2;
				curSlowlyDistance /= 2;
			}
			this.cachedTransform.Translate(speed * Time.deltaTime, 0, 0);
			if(Math.Abs(speed) < 1)
			{
				moving = false;		
				Vector3 position = this.cachedTransform.localPosition;
				position.x = end;
				this.cachedTransform.localPosition = position;
			}
			UpdatePoints();
			yield return null;
		}	
	}
	
	public void UpdatePoints()
	{
		if (elements.Count == 0)
			return;
		float minDist = float.MaxValue;
		Transform newElement = null;
		int index = 0;
		if (elements[elements.Count - 1].localPosition.x < -this.cachedTransform.localPosition.x)
		{
			newElement = elements[elements.Count - 1];
			index = elements.Count - 1;
		}
		if(elements[0].localPosition.x > -this.cachedTransform.localPosition.x)
		{
			newElement = elements[0];
			index = 0;
		}
		
		
		for (int i = 0; i < elements.Count; i++) 
		{
			Transform element = elements[i];
			float dist = Math.Abs(element.localPosition.x + this.cachedTransform.localPosition.x);
			if( dist < minDist)
			{
				newElement = element;
				index = i;
				minDist = dist; 
			}
		}
		// With distance 100 and percentToMove 0.3 the highlight changes only once an element is
		// within 30 units.
		if(minDist < distance * percentToMove && newElement != null )
		{
			UpdatePoints(index);
		}
	}
	
	public void UpdatePoints(int index)
	{
		// Recorded for the snap bias in MouseUpHandler; points and elements share indices because
		// each horizontal AddElement with pointsParent adds one point.
		lastIndex = index;
		for (int i = 0; i < mapPoints.Count; i++) 
		{
			if(i == index)
			{
				mapPoints[i].Switch (true);
			}
			else
			{
				mapPoints[i].Switch (false);
			}
		}
	}
	
	public void GoToIndex(int index)
	{
		// Translate is relative, so the element is centred only when the panel starts at x 0;
		// there is no clamping or easing.
		this.cachedTransform.Translate(-elements[index].localPosition.x,0, 0);
		UpdatePoints(index);
	}
}
