/*
 * Window controller for the tower-place menu: Awake hides it and registers it with WindowManager,
 * SetPlace moves it next to a place and keeps it on screen, and the close methods forget the
 * place.
 */
using System;
using UnityEngine;

class TargetTowerMenuPanelController : WindowPanelController 
{
	TowerTargetPlace place;

	public float[] borderDelta = new float[4];
	void Awake()
	{
		gameObject.SetActive(false);
		WindowManager.instance.InitWindow(WindowTypes.TowerTargetPlaceMenu, this);
		WindowPanelController window = WindowManager.instance.GetWindowController(WindowTypes.TowerTargetPlaceMenu);
	}
	
	public void SetPlace(TowerTargetPlace _place)
	{
		place = _place;
		float saveZ = cachedTransform.position.z;
		cachedTransform.position = place.cachedTransform.position + new Vector3(0, 2000, -2);
				
		// The visible area is taken as the camera's view centred on x 0 and y 2000; borderDelta
		// holds left, right, bottom and top margins, and z is restored afterwards.
		float k = Camera.main.orthographicSize * 2 / Screen.height; //units per pixel
		float height = k * Screen.height;
		float width = k * Screen.width;
		
		Vector3 position = cachedTransform.position;
		position.x = Math.Max(position.x, -width / 2 + borderDelta[0]);
		position.x = Math.Min(position.x, width / 2 - borderDelta[1]);

		position.y = Math.Max(position.y, -height / 2 + borderDelta[2] + 2000);
		position.y = Math.Min(position.y, height / 2 - borderDelta[3] + 2000);
		
		position.z = saveZ;
		
		cachedTransform.position = position;
			
	}
	
	public override void BeforeOpen()
	{
		if( place != null )
		{
			Close();
			place = null;
		}
	}
	public override void AfterOpen()
	{
	
	}
	public override void AfterClose()
	{
	}
	
	public void Close( TowerTargetPlace _place)
	{
		if( place == _place )
		{
			Close();
			place = null;
		}
	}
		
}
