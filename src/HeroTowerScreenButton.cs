/*
 * Drives one hero slot button on the game screen: it shows a hero's portrait, price, icon and
 * strap, and lets the player drag that hero onto the field. Init fills the slot from a stored
 * definition and either locks it behind the extra-slot purchase or subscribes to hold events.
 * TempInit shows a hero, and Reset empties the slot. When a hold begins, the existing tower, or a
 * new one loaded from resources, is moved under the pointer. After a short delay, the mouse
 * dispatcher hands the drag to that tower.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroTowerScreenButton : BaseBehaviour
{
    public tk2dSprite sprite;
    public GameObject heroBlock;
    public tk2dSprite heroSprite;
    public tk2dTextMesh heroPrice;
    public tk2dSprite strap;
    public tk2dSprite upgrSprite;
    public MouseEventReceiver mouseEventReceiver;
    public BuyableSlot buyableSlot;
    
    /// <summary>
    /// Set only through TempInit(BaseTower) or by the hold handler, so a definition-only slot has
    /// no tower until the first drag creates one.
    /// </summary>
    BaseTower tower = null;
    public BaseTowerDefinition towerDefinition = null;
    public bool buyable = false;
    public string openedSlotSpriteName;
    public string closedSlotSpriteName;
    
    string[] spriteNames = new string[]{
        "infobar_14",
        "infobar_15",
        "infobar_16",
        "infobar_17",
        "infobar_18",
        "infobar_19",
		"infobar_20",
		"infobar_21"};
    
    /// <summary>
    /// Displayed price is the root upgrade's gamePrice times this; a gamePrice of 100 shows "70".
    /// </summary>
    public static float heroPriceCoef = 0.7f;
    
    // Use this for initialization
    public void Init (BaseTowerDefinition _towerDef)
    {
        towerDefinition = _towerDef;
        if(towerDefinition != null){
            TempInit(towerDefinition);
        }
        
        // A buyable slot stays locked until the extra slot is bought; once it is, the flag is
        // cleared so the slot acts as an ordinary one below.
        if(buyable){
            if(!ProfileService.instance.purchasesData.boughtAdditionalSlot){
                sprite.SetSprite(closedSlotSpriteName);
                enabled = false;
                buyableSlot.enabled = true;
            }else{
                buyable = false;
                sprite.SetSprite(openedSlotSpriteName);
            }
        }
        
        // Only unlocked slots listen for holds, so a locked slot cannot start a drag.
        if(!buyable){
            mouseEventReceiver.onHoldingBegin += HoldingBeginHandler;
        }
        // Empty slots are hidden unless the current level exists and is finished.
        if(towerDefinition == null && (ProfileService.instance.currentLevelData == null || !ProfileService.instance.currentLevelData.finished)){
            heroBlock.SetActive(false);
            gameObject.SetActive(false);
        }else{
            gameObject.SetActive(true);
        }
    }
    
    public void TutorInit(BaseTower _tower){
        // Reinitialises only when a different tower instance is passed, so repeated calls with the
        // same tower leave the display untouched.
        if(tower != _tower){
            TempInit(_tower);
        }
    }
    
    public void TempInit(BaseTower _tower){
        tower = _tower;
        TempInit(new BaseTowerDefinition(_tower));
    }
    
    public void TempInit(BaseTowerDefinition _towerDef){
        // Showing the hero block and hiding the base slot sprite swaps the empty-slot look for the
        // hero look; Reset reverses both.
        heroBlock.SetActive(true);
        sprite.enabled = false;
        towerDefinition = _towerDef;
        
        
        UpgradeDescriptor upr = _towerDef.root;
        switch (upr.type){
        case UpgradeTypes.shooter:
            heroSprite.SetSprite(spriteNames[0]);
            break;
        case UpgradeTypes.flamethrower:
            heroSprite.SetSprite(spriteNames[2]);
            break;
        case UpgradeTypes.rocketman:
            heroSprite.SetSprite(spriteNames[4]);
            break;
        case UpgradeTypes.sniper:
            heroSprite.SetSprite(spriteNames[6]);
            break;
        }
        heroPrice.text = ((upr.gamePrice) * heroPriceCoef).ToString();
        // The upgrade icon is shown only when the descriptor's icon name differs from this
        // literal, otherwise it is hidden.
        if(towerDefinition.descriptor.heroIconName != "icons_hero_"){
            upgrSprite.gameObject.SetActive(true);
            upgrSprite.SetSprite(towerDefinition.descriptor.heroIconName);
        }else{
            upgrSprite.gameObject.SetActive(false);
        }
        strap.SetSprite(towerDefinition.descriptor.heroStrapName);
        
    }
    
    public void Reset(){
        heroBlock.SetActive(false);
        sprite.enabled = true;
        tower = null;
        towerDefinition = null;
    }
    
    public void HoldingBeginHandler(Vector3 pos){
        if(tower != null){
            // Places the tower 100 units above the pointer and 5 units nearer on z, matching the
            // offset used for a newly created tower.
            tower.cachedTransform.position = pos + new Vector3(0, 100, -5);
            StartCoroutine(ChangeReceiver(tower.mouseEventReceiver));
            GameService.instance.screenUIController.heroesMovablePanel.Hide();
        }else if(towerDefinition != null){
            string towerName = string.Empty;
			switch (towerDefinition.root.type){
            case UpgradeTypes.shooter:
				towerName ="Rifleman";
				break;
            case UpgradeTypes.flamethrower:
				towerName ="Flamethrower";
				break;
            case UpgradeTypes.rocketman:
				towerName = "Cannon";
				break;
            case UpgradeTypes.sniper:
				towerName = "Ack_Ack";
				break;
            }
            
            
            // The prefab is loaded by the name chosen from the root upgrade type; the new tower is
            // marked BuyHero and kept, so later holds move it instead of creating another.
            GameObject towerGP = Instantiate(Resources.Load(towerName)) as GameObject;
            towerGP.transform.position = pos + new Vector3(0, 100, -5);
            StartCoroutine(ChangeReceiver(towerGP.GetComponent<MouseEventReceiver>()));
            GameService.instance.screenUIController.heroesMovablePanel.Hide();
            BaseTower bt = towerGP.GetComponent<BaseTower>();
            bt.state = TowerStates.BuyHero;
            tower = bt;
        }
    }
    
    IEnumerator<YieldInstruction> ChangeReceiver(MouseEventReceiver mer){
        // The hand-off waits 0.02 seconds of scaled time before the dispatcher switches the held
        // receiver.
        yield return new WaitForSeconds(0.02f);
        MouseDispatcher.instance.ChangeHoldingReceiver(mer);
    }
    
    
}
