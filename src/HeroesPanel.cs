/*
 * Holds the hero slot buttons and fills them in order from the profile's hero tower list. After a
 * level ends it shows every slot, lets live towers show themselves, and offers a finish button.
 * Finish writes the chosen heroes back to the profile by the same index, may show a newly unlocked
 * bonus, then opens the victory window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class HeroesPanel : BaseBehaviour
{
    public List<HeroTowerScreenButton> buttons;
    public Table buttonsTable;
    public GameObject finishButton;
    
    void Start(){
        int count = buttons.Count;
        for(int i = 0; i < count; i++){
            // Buttons and heroTowers are paired by index, so the list needs at least as many
            // entries as there are buttons.
            buttons[i].Init(ProfileService.instance.commonData.heroTowers[i]);
        }
        buttonsTable.Reposition();
        
        finishButton.SetActive(false);
        
    }
    
    public void UpdatePanel(){
        buttonsTable.Reposition();
        finishButton.SetActive(false);
    }
    
    public void ShowAll(){
        foreach(HeroTowerScreenButton btn in buttons){
            btn.gameObject.SetActive(true);
        }
        buttonsTable.Reposition();
        List<BaseTower> towerList = GameService.instance.levelManager.towers;
        foreach(BaseTower tower in towerList){
            if(tower.state == TowerStates.Live){
                tower.ShowAfterFinish();
            }
        }
        finishButton.SetActive(true);
        // Only towers in the Live state are told to show after the finish.
        finishButton.GetComponent<tk2dSprite>().Blick();
        
    }
    
    public void Finish(){
        StartCoroutine(FinishCoroutine());
    }
    
    IEnumerator<YieldInstruction> FinishCoroutine(){
        finishButton.SetActive(false);
        GameService.instance.screenUIController.heroesMovablePanel.Hide();
        int count = buttons.Count;
        for(int i = 0; i < count; i ++){
            // Empty slots store null here, because Reset clears towerDefinition.
            ProfileService.instance.commonData.heroTowers[i] = buttons[i].towerDefinition;
        }
        
        WindowPanelController npwPanel = null;
        foreach(BonusTypes bonusType in Enum.GetValues(typeof(BonusTypes))){
            BonusDescriptor bonusDescr = GameService.instance.shopDescriptorCollection.GetBonusDescriptor(bonusType);
            // A bonus whose minLevels equals the completed count was just unlocked, for example
            // minLevels 3 with 3 levels completed. The loop stops at the first match even if that
            // bonus is already bought.
            if(bonusDescr.minLevels == ProfileService.instance.commonData.completedLevels){
                if(!ProfileService.instance.purchasesData.GetBonusItem(bonusType).bought){
                    npwPanel = WindowManager.instance.OpenWindow(WindowTypes.NewPossibilities);
                    (npwPanel.mainWindowScript as NewPossibilitiesWindow).Init(bonusDescr);
                }
                break;
            }
        }
        
        // The victory window opens only after any new-possibilities window has been closed.
        while( npwPanel != null && npwPanel.IsOpened ){
            yield return null;
        }
        
        WindowPanelController wpc = WindowManager.instance.OpenWindow(WindowTypes.VictoryWindow);
        Debug.Log("( wpc.mainWindowScript as VictoryWindow).Init();");
        (wpc.mainWindowScript as VictoryWindow).Init();
    }
    
}
