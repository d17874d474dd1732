/*
 * Purchase menu for a tower spot: Init shows the four buy buttons, hands each the chosen place,
 * registers this menu as the UI controller's purchase panel and fires BuyTowerMenuOpened.
 * MissclickHandler closes the menu on any mouse release outside those buttons, and CloseMenu
 * detaches that handler from MouseDispatcher's onMouseUp and closes the TowerTargetPlaceMenu
 * window.
 */
using UnityEngine;

class TargetTowerMenu : MainWindowScript 
{
	public GameObject riflemanButton;
	public GameObject flamethrowerButton;
	public GameObject cannonButton;
	public GameObject ackAckButton;

	TowerTargetPlace place;
	
	public void Init (TowerTargetPlace _place)
	{
		Debug.Log("TargetTowerMenu.init");
		place = _place;

		riflemanButton.SetActive(true);
		flamethrowerButton.SetActive(true);
		cannonButton.SetActive(true);
		ackAckButton.SetActive(true);

		riflemanButton.GetComponent<BuyTowerScreenButton>().SetPlace(_place);
		flamethrowerButton.GetComponent<BuyTowerScreenButton>().SetPlace(_place);
		cannonButton.GetComponent<BuyTowerScreenButton>().SetPlace(_place);
		ackAckButton.GetComponent<BuyTowerScreenButton>().SetPlace(_place);

		GameService.instance.screenUIController.purchasePanel = this;
		EventDispatcher.instance.FireEvent(EventTypes.BuyTowerMenuOpened, _place);
	}

	public void MissclickHandler(int but, Vector3 pos, MouseEventReceiver rec)
	{
		Debug.Log("Missclick handler targettowermenu");
		// The release counts as a miss only if its receiver belongs to none of the four buttons.
		if (ackAckButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != rec &&
			riflemanButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != rec &&
			cannonButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != rec &&
		    flamethrowerButton.gameObject.GetComponent<BuyTowerScreenButton>().mouseEventReceiver != rec)
		{
			CloseMenu();
		}
	}

	public void CloseMenu()
	{
		Debug.Log("-Missclick handler targettowermenu");
		MouseDispatcher.instance.onMouseUp -= MissclickHandler;
		WindowPanelController window = WindowManager.instance.GetWindowController(WindowTypes.TowerTargetPlaceMenu);
		window.Close();
	}
}
