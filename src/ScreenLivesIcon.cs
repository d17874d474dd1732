/*
 * Shows one to three stars for the medal that the remaining lives would earn, checked every frame.
 * Clicking it opens the bank window.
 */
using UnityEngine;

internal class ScreenLivesIcon : BaseBehaviour
{
    
    public GameObject thirdStar;
    public GameObject secondStar;
    public GameObject firstStar;
    
	public void Click(){
        WindowPanelController wpc = WindowManager.instance.OpenWindow(WindowTypes.Bank);
        (wpc.mainWindowScript as BankController).Init(2);
	}
    
    LevelResult GetCurrentMedal(){
        LevelResult medal = LevelResult.None;
        CurrentLevelData cld = ProfileService.instance.currentLevelData;
        // Lives as a fraction of the mission's total; 15 of 20 gives 0.75, which is Silver if the
        // gold threshold is 0.8 and silver is 0.5.
        float temporaryLivesCoef = cld.lives / (float) GameService.instance.levelManager.missionDescriptor.livesCount ; 
        if(temporaryLivesCoef >= GameService.instance.levelManager.missionDescriptor.goldMedalLivesCoefThresholt){
            medal = LevelResult.Gold;
        }else if(temporaryLivesCoef >= GameService.instance.levelManager.missionDescriptor.silverMedalLivesCoefThresholt){
            medal = LevelResult.Silver;
        }else if(temporaryLivesCoef > 0.001f){
            medal = LevelResult.Bronze;
        }
        
        return medal;
    }
    
    void UpdateStarsCount(){
        var medal = GetCurrentMedal();
        // Stars build up: Gold lights all three, Silver lights two, Bronze lights one.
        bool third = medal == LevelResult.Gold;
        bool second = medal == LevelResult.Gold || medal == LevelResult.Silver;
        bool first = medal == LevelResult.Gold || medal == LevelResult.Silver || medal == LevelResult.Bronze;
        
        // SetActive is called only when the state changes, since this runs every frame.
        if(thirdStar.activeSelf != third){
            thirdStar.SetActive(third);
        }
        
        if(secondStar.activeSelf != second){
            secondStar.SetActive(second);
        }
        
        if(firstStar.activeSelf != first){
            firstStar.SetActive(first);
        }
        
    }
    
    
    void Update (){
        UpdateStarsCount();
    }
}
