/*
 * Main menu behaviour. On Awake it starts the menu's visual effects, places one button effect over
 * each of the play and tournament buttons, and shows the logo that matches the current language.
 * Each frame, Escape opens a quit dialog, but only when no window is already open. The remaining
 * public methods are button handlers that open windows, hand control to the main workflow or start
 * a load.
 */
using UnityEngine;
using DialogCallback = Dialog.Handler;

class MainMenu : BaseBehaviour
{

    public Transform playButton;
    public Transform tournButton;
    
    public GameObject RussianLogo;
    public GameObject EnglishLogo;
    
    void Awake()
    {
        GameService.instance.effectManager.PlayEffect("main_menu_sparkles");
        GameService.instance.effectManager.PlayEffect("main_menu_back_sparkles");
        GameService.instance.effectManager.PlayEffect("main_menu_fire_1");
        GameService.instance.effectManager.PlayEffect("main_menu_fire_2");

        // PlayEffect can return null, so the position is set only when an object came back. The
        // -0.5 z offset puts the effect in front of the button.
        GameObject button_fx = GameService.instance.effectManager.PlayEffect("main_menu_button");
        if (button_fx != null)
        {
            button_fx.transform.position = playButton.position + new Vector3(0, 0, -0.5f);
        }
        
        button_fx = GameService.instance.effectManager.PlayEffect("main_menu_button");
        if (button_fx != null)
        {
            button_fx.transform.position = tournButton.position + new Vector3(0, 0, -0.5f);
        }
		
		GameService.instance.effectManager.PlayEffect("main_menu_explosions");
		GameService.instance.effectManager.PlayEffect("main_menu_flare");
		
		// Exactly one logo is active: the Russian one for Russian, the English one for every other
		// language.
		RussianLogo.SetActive(LanguageParser.CurrentTranslition() == SystemLanguage.Russian);
		EnglishLogo.SetActive(LanguageParser.CurrentTranslition() != SystemLanguage.Russian);
    }
    
    void Update()
    {
        // The TopWindow check keeps Escape from stacking a quit dialog over a window that is
        // already open.
        if(Input.GetKeyUp(KeyCode.Escape) && (WindowManager.instance.TopWindow == null))
        {
            WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
            (window.mainWindowScript as Dialog).Init(Application.Quit, null, DialogTextTypes.Quit) ;           
        }
    }
    
    public void PlayButtonClick()
    {
        // The menu object is disabled after the workflow switches to the map.
        GameService.instance.mainWorkflow.FromMainMenuToMap();
        gameObject.SetActive(false);

    }
    public void TournamentButtonClick()
    {
        WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.TournamentWindow);
        (window.mainWindowScript as TournamentWindow).Init();
    }
    public void AchievButtonClick()
    {
        WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.Achievements);
        (window.mainWindowScript as AchievementWindow).Init(false);
    }
    public void SettingsButtonClick()
    {
        WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.Options);
        (window.mainWindowScript as OptionsController).Init();
    }
    public void MoreGamesButtonClick()
    {
        // Opens the store page in the platform's browser.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Ralnotra+Games");
    }
    public void MessageCenterButtonClick() 
	{ 
		MessageCenter.Instance.OpenMessageCenter(); 
	}
    public void LoadButtonClick()
    {
        SaveLoader.Load();
    }

    public void RSSButtonClick()
    {
    }
}
