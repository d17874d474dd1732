/*
 * Game-over window: it shows the failed level's number and sends each button press to the main
 * workflow or to the upgrades shop.
 */
using UnityEngine;
using Random = UnityEngine.Random;

class GameOverWindow : MainWindowScript
{
    public tk2dTextMesh levelLabel;

    public void Init()
    {
      if (levelLabel != null)
      {
          // levelType is converted to an int and offset by one, so a value of 0 is displayed as
          // "1".
          levelLabel.text = "" + ( (int)ProfileService.instance.currentLevelData.levelType + 1 );
      }
    }

    public void RestartButtonClick()
    {
      GameService.instance.mainWorkflow.RestartLevel();
    }

    public void MainMenuButtonClick()
    {
      GameService.instance.mainWorkflow.FromLevelToMainMenu();
    }

    public void LevelMapButtonClick()
    {
      GameService.instance.mainWorkflow.FromLevelToMap();
    }

    public void OpenShopButtonClick()
    {
      var wpc = WindowManager.instance.OpenWindow( WindowTypes.UpgradesShop );
      ( wpc.mainWindowScript as Shop ).Init();
    }
}
