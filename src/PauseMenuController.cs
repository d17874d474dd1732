/*
 * Runs the in-level pause window: volume sliders, confirmed exits, sub-shops and social links.
 * Init sets the sliders from the saved options, and the slider callbacks write their values
 * straight back. Main menu, restart and map each close this window, then open a confirmation
 * dialog; a Complete callback runs only on confirm, clearing currentLevelData before the workflow
 * changes scene. The shop buttons hide this object and keep the opened window in
 * newWindowController; SubWindowClosed shows it again and drops the handler. Social button labels
 * are set in Init for users already known, and later by the login events.
 */
using UnityEngine;

internal class PauseMenuController : MainWindowScript
{
	public tk2dTextMesh worldTitle;
	public tk2dTextMesh missionTitle;
	public string restartQuestion;
	public string quitQuestion;
	public tk2dButton closeButton;
	public string missionText;
	public tk2dUIScrollbar musicBar;
	public tk2dUIScrollbar soundBar;

    private WindowPanelController newWindowController;

    public tk2dTextMesh FbButtonText;
    public tk2dTextMesh TwButtonText;
    
    

	public void Init()
	{
	    // Sliders must be positioned from the profile before the player touches them, or
	    // OnMusicScroll/OnSoundScroll would write the prefab default back into the options.
	    musicBar.Value = ProfileService.instance.options.musicVolume;
	    soundBar.Value = ProfileService.instance.options.soundVolume;
        tk2dSpriteExtends.Blick(closeButton);

        // GetMe(false) only checks for an existing user; a login that happens while the window is
        // open is handled by PlayerLogin instead.
        if (Common.Social.Facebook.FBManager.Instance.GetMe(false) != null) FbButtonText.text = "Like";
        if (Common.Social.Twitter.TWManager.Instance.GetMe(false) != null) TwButtonText.text = "Tweet";
	}



	public void OnMusicScroll()
	{
	    ProfileService.instance.options.musicVolume = musicBar.Value;
	}

	public void OnSoundScroll()
	{
        ProfileService.instance.options.soundVolume = soundBar.Value;
	}
	
	
	
	public void MainMenuButtonClick ()
	{
		// The pause window is closed first so that only the dialog is on screen; cancelling the
		// dialog does not reopen it.
		windowController.Close();
	    WindowPanelController objecDialog = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
	    if (objecDialog)
	    {
	        Dialog dialog = objecDialog.mainWindowScript as Dialog;
	        if (dialog != null)
	            dialog.Init(CompleteMainMenu, null, DialogTextTypes.Quit);
	    }
	}
    
	void CompleteMainMenu ()
	{
		// Cleared before the transition so nothing downstream sees the finished or abandoned
		// level's data.
		ProfileService.instance.currentLevelData = null;
		GameService.instance.mainWorkflow.FromLevelToMainMenu();
	}
	
	
	public void RestartButtonClick ()
	{
		windowController.Close();
        WindowPanelController objecDialog = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
        if (objecDialog)
        {
            Dialog dialog = objecDialog.mainWindowScript as Dialog;
            if (dialog != null)
                dialog.Init(CompleteRestart, null, DialogTextTypes.Restart);
        }
	}

	void CompleteRestart ()
	{
        ProfileService.instance.currentLevelData = null;
		GameService.instance.mainWorkflow.RestartLevel();
	}
	

	public void MapButtonClick ()
	{
		windowController.Close();
        WindowPanelController objecDialog = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
        if (objecDialog)
        {
            Dialog dialog = objecDialog.mainWindowScript as Dialog;
            if (dialog != null)
                dialog.Init(CompleteMap, null, DialogTextTypes.Quit);
        }
	}

	void CompleteMap ()
	{
        ProfileService.instance.currentLevelData = null;
        GameService.instance.mainWorkflow.FromLevelToMap();
	}
	
	public void OptionsButtonClick()
	{
        // Unlike the other buttons, Options opens on top without closing or hiding the pause
        // window.
        WindowPanelController objecDialog = WindowManager.instance.OpenWindow(WindowTypes.Options);
        if (objecDialog)
        {
            OptionsController dialog = objecDialog.mainWindowScript as OptionsController;
            if (dialog != null)
                dialog.Init();
        }
	}

    public void TwitterButtonClick()
    {
        // Returns early when the no-internet dialog was shown in place of the link.
        if (Utils.TryShowNoInternetDialog())
        {
            return;
        }
        Common.Social.Twitter.TWManager twManager = Common.Social.Twitter.TWManager.Instance;
        // The group page opens only when GetMe(true) yields a user; a null result leaves the click
        // with no effect.
        if (twManager.GetMe(true) != null)
            Application.OpenURL(twManager.GroupUrl);
    }


    public void FacebookButtonClick()
    {
        if (Utils.TryShowNoInternetDialog())
        {
            return;
        }
        Common.Social.Facebook.FBManager fbManager = Common.Social.Facebook.FBManager.Instance;
        if (fbManager.GetMe(true) != null)
            Application.OpenURL(fbManager.GroupUrl);
    }


    void OnEnable()
    {
        // Because the shop buttons deactivate this object, OnDisable drops these handlers while a
        // shop is open and OnEnable adds them back on return.
        Common.Social.Facebook.Events.PlayerLogined += PlayerLogin;
        Common.Social.Twitter.Events.PlayerLogined += PlayerLogin;
    }

    void OnDisable()
    {
        Common.Social.Facebook.Events.PlayerLogined -= PlayerLogin;
        Common.Social.Twitter.Events.PlayerLogined -= PlayerLogin;
    }

    void PlayerLogin(Common.Social.User player)
    {
        if (player == null) return;
        if (player.Network == Common.Social.NetworkType.Facebook)
            FbButtonText.text = "Like";
        else if (player.Network == Common.Social.NetworkType.Twitter)
            TwButtonText.text = "Tweet";

    }
    public void ShopButtonClick()
    {
        // newWindowController is shared with MagicButtonClick, and SubWindowClosed detaches from
        // whichever window was stored last.
        newWindowController = WindowManager.instance.OpenWindow(WindowTypes.UpgradesShop);
        if (newWindowController)
        {
            Shop dialog = newWindowController.mainWindowScript as Shop;
            if (dialog != null)
                dialog.Init();
            newWindowController.onChangeState += SubWindowClosed;
            gameObject.SetActive(false);
        }
    }

    public void SubWindowClosed(bool isOpened, bool isShown)
    {
        // Fires on every state change of the sub-window, but only a change to not-opened restores
        // the pause menu.
        if (!isOpened)
        {
            gameObject.SetActive(true);
            newWindowController.onChangeState -= SubWindowClosed;
        }
    }

    public void MagicButtonClick()
    {
        newWindowController = WindowManager.instance.OpenWindow(WindowTypes.MagicShop);
        if (newWindowController)
        {
            Shop dialog = newWindowController.mainWindowScript as Shop;
            if (dialog != null)
                dialog.Init();
            newWindowController.onChangeState += SubWindowClosed;
            gameObject.SetActive(false);
        }
    }

    public void CompleteLevelButtonClick()
    {
        windowController.Close();
        // Ends the level at once, with no confirmation dialog.
        GameService.instance.mainWorkflow.FinishLevel();
    }
}
