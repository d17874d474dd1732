/*
 * Tournament lobby window. Init shows the first map preview and the login block. EnterButtonClick
 * swaps to the entered block, enables the battle button and plays a highlight effect at the
 * button's position. BattleButtonClick then loads the tournament level for the selected map. The
 * remaining handlers close the window or open the upgrades shop.
 */
using Common.Helpers;
using UnityEngine;
using System.Collections.Generic;

internal class TournamentWindow : MainWindowScript {
    public GameObject loginBlock;
    public GameObject enteredBlock;

    public tk2dSprite battleButton;
    public string enableButtonSpriteName;
    public tk2dSprite mapSprite;

    public string firstGameStarsBonus;
    public string starsBonus;

    public List<TournamentEndLine> playerlist = new List<TournamentEndLine>();

    private string[] maps = new string[] { "lev_1_2", "lev_1_3", "lev_1_4", "lev_1_8", "lev_2_2", "lev_2_4", "lev_2_7", "lev_3_7", "lev_3_9" };
    /// <summary>
    /// One-based index into maps; it is -1 until Init sets it to 1.
    /// </summary>
    private int mapId = -1;

    public void Init() {
        mapId = 1;
        mapSprite.SetSprite(maps[mapId - 1]);
        loginBlock.SetActive(true);
        enteredBlock.SetActive(false);
    }

    public void FromTournToMainMenu() {
        windowController.Close();
    }

    public void ShopButtonClick() {
        WindowPanelController win = WindowManager.instance.OpenWindow(WindowTypes.UpgradesShop);
        (win.mainWindowScript as Shop).Init();
    }

    public void EnterButtonClick() {
        loginBlock.SetActive(false);
        enteredBlock.SetActive(true);
        battleButton.SetSprite(enableButtonSpriteName);
        GameObject light = GameService.instance.effectManager.PlayEffect("main_menu_button");
        
        // PlayEffect may return null, so the effect is positioned only when one was created.
        if(light != null) {
            light.transform.position = battleButton.transform.position;
        }
    }

    void InviteButtonClick() {
    }
    
    void GiftButtonClick() {
    }

    void BattleButtonClick() {
        // Subtracting one matches the maps index used in Init, so mapId 1 becomes LevelTypes value
        // 0.
        GameService.instance.mainWorkflow.ToLevel(WorldTypes.Tournament, (LevelTypes)(mapId - 1));
    }
}
