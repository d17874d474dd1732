/*
 * Build-menu button for one tower type at the TowerTargetPlace given by SetPlace. Buying takes two
 * taps. The first hides any tower already on the place and spawns a preview showing its range, and
 * a mouse-up on any other receiver cancels through MissclickHandler. The second places the new
 * tower, replaces a live one and takes the price. ReInit works out the lock and price for the
 * place. Money changes switch between the enabled and disabled looks, and the okName sprite marks
 * a pending preview.
 */
#pragma warning disable

using UnityEngine;
using System.Collections;

class BuyTowerScreenButton : BaseBehaviour
{
	public UpgradeTypes towerType;
	public tk2dSprite sprite;
	public string enableName;
	public string disableName;
	public string okName;
	public string lockedName;
	public bool locked;
	public MouseEventReceiver mouseEventReceiver;
	public string prefabName;
	public tk2dTextMesh priceLabel;
	
	UpgradeDescriptor descriptor;
	
	/// <summary>
	/// True while the button shows as affordable. The money handler changes the look only when this
	/// flips.
	/// </summary>
	bool showButton;
	
	public Transform uiCamera;
	public Transform overUICamera;
	
	public TowerTargetPlace place;
	public GameObject go;
	public GameObject priceBlock;

	public Color enableColor;
	public Color disableColor;

	public tk2dFontData enableFont;

    /// <summary>
    /// Assigned only in ReInit, so it holds 0 until SetPlace runs.
    /// </summary>
    private int price;
	
	/// <summary>
	/// Share of each gamePrice in the current tower's upgrade chain taken off a replacement's
	/// price.
	/// </summary>
	public float decreaseCoef = 1f;
    /// <summary>
    /// Price divisor from the bought TowersCost castle upgrade: a value of 20 gives 1.2, so a price
    /// of 120 shows as 100.
    /// </summary>
    private float coef = 1f;
	
	
	void Start ()
	{
		CommonEvents.GameMoneyChanged += LevelMoneyCountChangedHandler;
		
		priceLabel.text = string.Empty;
		
		descriptor = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor (towerType, UpgradeLevels.Level_1);
		
		// Locking applies only in the FirstBlood world, when the tower unlocks at a later level
		// than the current one.
		locked = (descriptor.unlockLevel > (int)ProfileService.instance.currentLevelData.levelType) && (ProfileService.instance.currentLevelData.worldType == WorldTypes.FirstBlood);
		
        CastleDescriptor cd = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.TowersCost);
        if (cd != null)
        {
            coef = 1f + cd.value / 100f;
        }

		if (!locked) {
			priceBlock.SetActive (true);
			sprite.SetSprite (enableName);
            priceLabel.text = ((int)(descriptor.gamePrice/coef)).ToString();
			cachedCollider.enabled = true;
			
			priceLabel.font = enableFont;
			
		} else {
			priceBlock.SetActive (false);
			sprite.SetSprite (lockedName);
			cachedCollider.enabled = false;
		}
		
		showButton = true;
		LevelMoneyCountChangedHandler (ProfileService.instance.currentLevelData.money);
		mouseEventReceiver.onDown += ClickHandler;
	}
	
	void OnDestroy ()
	{
		CommonEvents.GameMoneyChanged -= LevelMoneyCountChangedHandler;
	}
	
	void ReInit ()
	{
        descriptor = GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(towerType, UpgradeLevels.Level_1);

        locked = (descriptor.unlockLevel > (int)ProfileService.instance.currentLevelData.levelType) && (ProfileService.instance.currentLevelData.worldType == WorldTypes.FirstBlood);

        CastleDescriptor cd = ProfileService.instance.purchasesData.GetBoughtCastleDescriptor(CastleUpgrades.TowersCost);
        if (cd != null)
        {
            coef = 1f + cd.value / 100f;
        }
        
		if (place.Tower != null) {
			// A place with a live tower of this same type also locks the button.
			locked =  locked || (place.Tower .type == towerType && place.Tower .state != TowerStates.Died);
		}
		
		if (!locked) {
			priceBlock.SetActive (true);
			cachedCollider.enabled = true;
			
			if (showButton) {
				sprite.SetSprite (enableName);
			} else {
				sprite.SetSprite (disableName);
			}

            price = 0;

			if (place.Tower != null && place.Tower .state != TowerStates.Died) {
				// Price = new price ÷ coef minus gamePrice × decreaseCoef for each descriptor in
				// the tower's chain, never below 0. A chain of 100 and 150 with coefficient 0.5
				// takes off 125, so a new price of 200 costs 75. An empty place or a dead tower
				// pays the full price.
				for (UpgradeDescriptor temp = place.Tower.descriptor; temp != null; temp = temp.previous) {
					price -= (int)(temp .gamePrice * decreaseCoef);
				}
				
				price += (int)(descriptor .gamePrice / coef);
				
				if (price<0){
					price = 0;
				}
			} else {
                price = (int)(descriptor.gamePrice / coef);
			}

            priceLabel.text = price.ToString();
			priceLabel.font = enableFont;
		} else {
			priceBlock.SetActive (false);
			sprite.SetSprite (lockedName);
			cachedCollider.enabled = false;
		}
		
		LevelMoneyCountChangedHandler (ProfileService.instance.currentLevelData.money);
	}
	
	public void SetPlace (TowerTargetPlace _place)
	{
		place = _place;
		ReInit ();
	}
	
	void LevelMoneyCountChangedHandler (int amount)
	{
		// No changes while a preview is pending or the button is locked.
		if ((sprite.spriteId == sprite.GetSpriteIdByName (okName)) || locked) {
			return;
		}

        if (amount >= price)
        {
            if (!showButton)
            {
                sprite.SetSprite(enableName);
                cachedCollider.enabled = true;
                showButton = true;
                priceLabel.color = enableColor;
                Debug.Log("Changed color to white");
            }
        }
        else {
						
			if (showButton) {
				sprite.SetSprite (disableName);
				showButton = false;
                priceLabel.color = disableColor;
                Debug.Log("Changed color to gray");
			}
		}
	}

	
	public void ClickHandler (Vector3 pos)
	{
		if (sprite.spriteId != sprite.GetSpriteIdByName (okName)) {

            // The first tap with less money than price does nothing.
            if (ProfileService.instance.currentLevelData.money < price)
                return;

			if (place.Tower != null) {
				place.Tower .gameObject.SetActive (false);
			}
			go = Instantiate (Resources.Load (prefabName)) as GameObject;
			sprite.SetSprite (okName);
			go.transform.position = place.transform.position;
			
			go.GetComponent<BaseTower>().radius.gameObject.SetActive (true);
			// Leaving the preview by a mouse-up on any other receiver cancels it.
			MouseDispatcher.instance.onMouseUp += MissclickHandler;
			EventDispatcher.instance.FireEvent (EventTypes.BuyTowerButtonPressed, towerType);
			
		} else {
            BaseTower towerComponent = go.GetComponent<BaseTower> ();
			towerComponent.radius.gameObject.SetActive (false);
			// Moves the whole confirmed tower hierarchy to layer 0.
			SetLayer (go.GetComponent<BaseTower>().transform, 0);
			towerComponent.cachedTransform.position = place.cachedTransform.position;
            Vector3 offset = ((BoxCollider)towerComponent.cachedCollider).center;
            offset.y = 15;
            ((BoxCollider)towerComponent.cachedCollider).size = new Vector3(80, 80, 1);
						
			// Only a live tower counts as replaced. A dead one instead lowers the destroyed-tower
			// count.
			bool isTowerBuilt = (place.Tower != null) && (place.Tower .state == TowerStates.Live);
			
			if ((place.Tower != null) && (place.Tower .state == TowerStates.Died)) {
				ProfileService.instance.currentLevelData .destroyedTowers --;
			}
			
			
			float tempExperience = 0;
			
			if (isTowerBuilt) {
				// The new tower keeps the larger of the old tower's reached and current
				// experience.
				tempExperience = Mathf.Max (place.Tower .reachedExperience, place.Tower.experience);
				Destroy (place.Tower.gameObject);
				place.Tower = null;
			}
			towerComponent .Set (place, false);
			towerComponent.reachedExperience = tempExperience;

			sprite.SetSprite (enableName);
            Debug.Log(ProfileService.instance.currentLevelData.money + " " + ((int)(descriptor.gamePrice / coef)));
            // Takes the price ReInit worked out, not the undiscounted one in the log line above.
            ProfileService.instance.currentLevelData.money -= price;
            Debug.Log(ProfileService.instance.currentLevelData.money);
			
			LevelMoneyCountChangedHandler (ProfileService.instance.currentLevelData .money);
			EventDispatcher.instance.FireEvent (EventTypes.BuyTowerButtonConfirmPressed, towerType);
			
			MouseDispatcher.instance.onMouseUp -= MissclickHandler;
			
			place.CloseMenu ();
			
			CommonEvents.TowerBuy (towerComponent, isTowerBuilt);
		}
	}
	
	/// <summary>
	/// Recurses through every descendant, not only direct children.
	/// </summary>
	public void SetLayer (Transform tr, int layer)
	{
		
		tr.gameObject .layer = layer;
		int count = tr.childCount;
		for (int i=0; i<count; i++) {
			SetLayer (tr.GetChild (i), layer);
		}
	}
	
	
	public void MissclickHandler (int but, Vector3 pos, MouseEventReceiver rec)
	{
        Debug.Log("Button Missclick handler");
		// Mouse-ups on this button's own receiver are ignored. Others destroy the preview, show
		// the old tower again, restore the sprite, resync the look with money and unsubscribe.
		if (rec != mouseEventReceiver) {
            Debug.Log("Destroy(go);");
            Destroy(go);
			
			if (place.Tower != null) {
				place .Tower .gameObject.SetActive (true);
			}
            Debug.Log("sprite.SetSprite (enableName);");
            if (sprite.spriteId == sprite.GetSpriteIdByName(okName))
            {
                sprite.SetSprite(enableName);
            }
            Debug.Log("LevelMoneyCountChangedHandler();");
            LevelMoneyCountChangedHandler(ProfileService.instance.currentLevelData.money);
            
            Debug.Log("CloseMenu();");
            CloseMenu();
            
		}
	}
	
	public void CloseMenu ()
	{
		MouseDispatcher.instance.onMouseUp -= MissclickHandler;
	}
    
	IEnumerator ChangeReceiver (MouseEventReceiver mer)
	{
		// WaitForSeconds uses scaled time, so the hand-over to the receiver follows the Unity time
		// scale.
		yield return new WaitForSeconds(0.02f);
		MouseDispatcher.instance.ChangeHoldingReceiver (mer);
	}
	
}
