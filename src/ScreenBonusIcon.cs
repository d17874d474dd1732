/*
 * Shows one bonus button with a count, lock, plus marker and optional progress bar, and keeps its
 * state in step with the profile's bonus item. Start chooses the locked, stocked or empty state
 * and subscribes to count changes. The resurrection bonus also follows tower-destroyed events,
 * which can disable it. Clicks are passed to the parent controller.
 */
using System;
using UnityEngine;

internal class ScreenBonusIcon : BaseBehaviour
{
    public BonusController parent;
    public BonusTypes bonusType;
    public tk2dSprite sprite;
    public tk2dTextMesh countLabel;
    public GameObject lockObject;
    public GameObject plusObject;
    public GameObject progressBarSprite;
    public ShaderBarController barController;
    public Vector3 selectionEffectOffset;
    
    public string normalIconName;
    public string grayIconName;
    public string disableIconName;
    
    public BonusItem bonusItem;
    
    public bool locked = false;
    
    public void Start (){
        
        bonusItem = ProfileService.instance.purchasesData.GetBonusItem(bonusType);
        // The bonus unlocks once completed levels reach its minLevels, or when it has been bought;
        // with 2 levels done and minLevels 3, it stays locked unless bought.
        if(ProfileService.instance.commonData.completedLevels >= GameService.instance.shopDescriptorCollection.GetBonusDescriptor(bonusType).minLevels || bonusItem.bought){
            lockObject.SetActive(false);
            SwitchToNormal();
            if(bonusItem.count == 0){
                plusObject.SetActive(true);
            }else{
                plusObject.SetActive(false);
                // A stocked resurrection starts disabled; it is enabled through
                // TowerDestroyedHandler.
                if(bonusType == BonusTypes.Ressurection){
                    DisableButton();
                }
            }
        }else{
            locked = true;
            SwitchToGray();
            lockObject.SetActive(true);
            plusObject.SetActive(false);
        }
        
        countLabel.text = bonusItem.count.ToString();
        EventDispatcher.instance.Subscribe(EventTypes.BonusItemCountChanged, BonusItemCountChangedHandler);
        parent.AddBonusIcon(this);
        if(bonusType == BonusTypes.Ressurection){
            CommonEvents.TowerDestroyed += TowerDestroyedHandler;
        }
	}
    
    void BonusItemCountChangedHandler(){
        // Buying a locked bonus unlocks it here and turns its collider back on.
        if(locked && bonusItem.bought){
            SwitchToNormal();
            locked = false;
            cachedCollider.enabled = true;
            lockObject.SetActive(false);
        }
        // When stock arrives on an empty slot, the plus marker goes. Resurrection is then disabled
        // if no tower has been destroyed in this level.
        if(plusObject.activeSelf && bonusItem.count > 0){
            plusObject.SetActive(false);
            if(bonusType == BonusTypes.Ressurection && ProfileService.instance.currentLevelData.destroyedTowers == 0){
                DisableButton();
            }
        }
        
        // Running out of stock on an unlocked bonus brings back the plus marker and the clickable
        // normal look.
        if(bonusItem.count == 0 && !locked){
            plusObject.SetActive(true);
            SwitchToNormal();
        }
        
        countLabel.text = bonusItem.count.ToString();
        
    }
    
    
    public void Click(){
        parent.BonusClick(bonusItem);
    }
    
    public void SwitchToGray(){
        sprite.SetSprite(grayIconName);
        countLabel.gameObject.SetActive(false);
        // A gray icon is not clickable, and its progress bar, if present, is set to full.
        cachedCollider.enabled = false;
        if(progressBarSprite != null){
            progressBarSprite.SetActive(true);
            barController.Value = 1;
        }
    }
    
    public void DisableButton(){
        // Unlike the gray look, a disabled button keeps its count visible.
        cachedCollider.enabled = false;
        countLabel.gameObject.SetActive(true);
        sprite.SetSprite(disableIconName);
    }
    
    public bool isGray(){
        // Returns true only when the sprite shows the disabled icon, not the gray one.
        return sprite.spriteId == sprite.GetSpriteIdByName(disableIconName);
    }
    
    public void SwitchToNormal(){
        sprite.SetSprite(normalIconName);
        countLabel.gameObject.SetActive(true);
        cachedCollider.enabled = true;
        if(progressBarSprite != null){
            progressBarSprite.SetActive(false);
        }
    }
    
    public void BonusUpdate(float _value){
            barController.Value = _value;
    }
    
    public void OnDestroy(){
        if(bonusType == BonusTypes.Ressurection){
            CommonEvents.TowerDestroyed -= TowerDestroyedHandler;
        }
    }
    
    private void TowerDestroyedHandler(int count){
        // A positive count restores the normal look unless locked; otherwise, any stock disables
        // the button.
        if(count > 0){
            if(!locked){
                SwitchToNormal();
            }
        }else{
            if(bonusItem.count != 0){
                DisableButton();
            }
        }
    }
    
}
