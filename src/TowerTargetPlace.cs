/*
 * Represents a build slot that holds at most one tower and opens a purchase menu when clicked.
 * Init hooks the slot's mouse receiver to ClickHandler; an empty slot then opens the menu and
 * listens to every global mouse-down. A click that lands on none of this slot, its tower or the
 * four buy buttons closes the menu and drops that listener.
 */
using UnityEngine;

//tower target place
public class TowerTargetPlace : BaseBehaviour
{
	
	public tk2dSprite sprite;

	private BaseTower _tower;
	
	public BaseTower Tower
	{
		get { return _tower;}
		set
		{
			// Null clears the slot without destroying the current tower's object.
			if (value == null)
			{
				_tower = value;
				return;
			}
			
			if (!Free)
			{
				Debug.LogError("slot is not free");
				return;
			}
			
			// Only a died tower can be here, since Free was checked, so its object is destroyed
			// before the new tower replaces it.
			if (_tower)
			{
				Destroy(_tower.gameObject);
			}
			
			_tower = value;
		}
	}
	
	public bool Free
	{
		// A died tower counts as free, so a new one can be placed over it.
		get { return Tower == null || Tower.state == TowerStates.Died;}
	}
	
	public bool inBuyMode = false;

	public MouseEventReceiver mouseEventReceiver;

	public void Init () 
	{
		sprite.collider.enabled = true;
		// Needs the collider on, or the receiver gets no clicks.
		mouseEventReceiver.onDown += ClickHandler;
	}

	public void ClickHandler(Vector3 pos)
	{
        if (ProfileService.instance.currentLevelData.finished)
		{
			return;
		}

        if (!Free)
        {
            return;
        }

        OpenBuyTowerMenu();
	}

    

    TargetTowerMenuPanelController targetTowerPanelController;

    public void OpenBuyTowerMenu()
    {
        // The window is kept so later clicks can check its buttons and CloseMenu can close it.
        targetTowerPanelController = WindowManager.instance.OpenWindow(WindowTypes.TowerTargetPlaceMenu) as TargetTowerMenuPanelController;
        targetTowerPanelController.SetPlace(this);
        (targetTowerPanelController.mainWindowScript as TargetTowerMenu).Init(this);

        // Removed again in CloseMenu; clicking the slot while the menu is open can add the same
        // handler once more.
        MouseDispatcher.instance.onMouseDown += MissclickHandler;
    }
    public void MissclickHandler(int but, Vector3 pos, MouseEventReceiver dec)
    {
        Debug.Log("step: MissclickHandler: Checking if we didn't click in buttons rec " + dec + " " + mouseEventReceiver);
        if (targetTowerPanelController == null)
        {
            targetTowerPanelController = WindowManager.instance.OpenWindow(WindowTypes.TowerTargetPlaceMenu) as TargetTowerMenuPanelController;
        }
        var mainWinDow = targetTowerPanelController.gameObject.GetComponent<TargetTowerMenu>();

        // Each flag is true when the clicked receiver is not that object; the menu closes only
        // when all are true.
        var missClickInThisTag = dec != mouseEventReceiver;
        var missClickInThisTower = true;
        // With no tower there is nothing to hit, so its flag stays true.
        if (Tower!=null)
        {
            missClickInThisTower = dec != Tower.mouseEventReceiver;
        }
        
        var missClickOnAckButton = mainWinDow.ackAckButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != dec;
        var missClickOnRifleButton = mainWinDow.riflemanButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != dec;
        var missClickOnCannonButton = mainWinDow.cannonButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != dec;
        var missClickOnFlameButton = mainWinDow.flamethrowerButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != dec;
Debug.Log(missClickInThisTag + " " + missClickOnAckButton + " " + missClickOnRifleButton + " " + missClickOnCannonButton + " " + missClickOnFlameButton);
        if (missClickInThisTower&&missClickInThisTag&&missClickOnAckButton&&missClickOnRifleButton&&missClickOnCannonButton&&missClickOnFlameButton)
            CloseMenu();
    }

    public void CloseMenu()
    {
        Debug.Log("step: MissclickHandler:");
        // Unsubscribing first stops later clicks from reaching a closed menu.
        MouseDispatcher.instance.onMouseDown -= MissclickHandler;

        targetTowerPanelController.Close(this);
    }
}
