/*
 * Drives the settings window. It mirrors the profile's music and sound volumes in two scrollbars,
 * shows the device id and build version, and offers restart, support mail, social links and
 * credits. Restart and credits open a second window, hide this one and show it again when that
 * window closes, using wpc and SubWindowClosed. Social button labels switch once the player is
 * known to either network, both in Init and through login events that are subscribed while the
 * window is enabled.
 */
using UnityEngine;

internal class OptionsController : MainWindowScript
{
	public tk2dUIScrollbar musicBar;
	public tk2dUIScrollbar soundBar;

  public tk2dTextMesh idText;
  public tk2dTextMesh versionText;
  WindowPanelController wpc;

  public tk2dTextMesh FbButtonText;
  public tk2dTextMesh TwButtonText;

	public void Init()
	{
		// Scrollbar changes are written straight back to the profile by OnMusicScroll and
		// OnSoundScroll.
		this.musicBar.Value = ProfileService.instance.options.musicVolume;
		this.soundBar.Value = ProfileService.instance.options.soundVolume;

    // Only free builds show an interstitial ad here.
    if (Common.SingletonMonoBehaviour<Common.BuildVersions>.Instance.IsFree) {
      Common.SingletonMonoBehaviour<Common.Marketing.Chartboost.ChartboostManager>.Instance.ShowInterstitial(ChartboostSDK.CBLocation.Settings);
    }

    // init version
    if (idText != null) {
      idText.text = "id: " + SystemInfo.deviceUniqueIdentifier;
    }

    if (versionText != null) {
      versionText.text = Common.SingletonMonoBehaviour<Common.BuildVersions>.Instance.GetSetting("version");
    }

    Common.Social.Facebook.FBManager fbm = Common.SingletonMonoBehaviour<Common.Social.Facebook.FBManager>.Instance;
    // trying to request about me
    if (fbm.GetMe(false) != null) {
      FbButtonText.text = "Like";
    }

    Common.Social.Twitter.TWManager twm = Common.SingletonMonoBehaviour<Common.Social.Twitter.TWManager>.Instance;
    // trying to request about me
    if (twm.GetMe(false) != null) {
      TwButtonText.text = "Tweet";
    }
	}
	
	public void OnMusicScroll()
	{
		ProfileService.instance.options.musicVolume = this.musicBar.Value;
	}
	
	public void OnSoundScroll()
	{
		ProfileService.instance.options.soundVolume = this.soundBar.Value;
	}
	
	public void RestartButtonClick()
	{
    wpc = WindowManager.instance.OpenWindow(WindowTypes.Dialog);
		if (null != wpc)
		{
      (wpc.mainWindowScript as Dialog).Init(CompleteRestart, null, DialogTextTypes.RestartAll, new string[] { });
			wpc.onChangeState += SubWindowClosed;
			// Deactivating this object also runs OnDisable, which drops the login handlers until
			// the window is shown again.
			this.gameObject.SetActive(false);
		}
	}
	
	public void SubWindowClosed(bool isOpened, bool isShown)
	{
    // wpc holds whichever sub window was opened last, and the handler unsubscribes itself once
    // that window reports it has closed.
    if (!isOpened) {
      gameObject.SetActive(true);
      wpc.onChangeState -= SubWindowClosed;
    }
	}
	
	private void CompleteRestart() {
    // Wipes the profile, closes this window and, if a map exists, sends it back from the level
    // view to the world list.
    ProfileService.instance.HardReset();
    windowController.Close();
    //рестартим карту
    GameObject mapObject = GameService.instance.mainWorkflow.GetMap();
    if (mapObject != null) {
      mapObject.GetComponent<Map>().FromLevelsToWorlds();
    }
	}
	
	public void SupportButtonClick()
	{
    if (Utils.TryShowNoInternetDialog()) return;
    string platform = string.Empty;
    // Each platform suffix keeps a leading space, and other build types leave it empty. For
    // version 1.2 on a paid Android build, the subject is the localized subject followed by "
    // v1.2. Android Full Id: " and the device id.
    switch (Common.SingletonMonoBehaviour<Common.BuildVersions>.Instance.CurrentType) {
      case Common.BuildVersions.Types.GoogleFree:
        platform = " Android Free";
        break;
      case Common.BuildVersions.Types.GooglePaid:
        platform = " Android Full";
        break;
      case Common.BuildVersions.Types.IosFree:
        platform = " iOS Free";
        break;
      case Common.BuildVersions.Types.IosPaid:
        platform = " iOS Full";
        break;
    }
		Utils.SendEmail(
			"support@games.example", 
			LanguageDispatcher.instance.GetString("SupportEmailSubject") + " v" + Common.SingletonMonoBehaviour<Common.BuildVersions>.Instance.GetSetting("version") + "." + platform + " Id: " + SystemInfo.deviceUniqueIdentifier, 
			LanguageDispatcher.instance.GetString("SupportEmailBody")
		);
	}

	public void TwitterButtonClick()
	{
    if (Utils.TryShowNoInternetDialog()) return;
    Common.Social.Twitter.TWManager twm = Common.SingletonMonoBehaviour<Common.Social.Twitter.TWManager>.Instance;
    // Each network button opens its group page only when GetMe(true) returns a player.
    if (twm.GetMe(true) != null) {
      Application.OpenURL(twm.GroupUrl);
    }

	}

  public void FacebookButtonClick()
  {
    if (Utils.TryShowNoInternetDialog()) return;
    Common.Social.Facebook.FBManager fbm = Common.SingletonMonoBehaviour<Common.Social.Facebook.FBManager>.Instance;
    if (fbm.GetMe(true) != null) {
      Application.OpenURL(fbm.GroupUrl);
    }
  }

  void OnEnable() {
    Common.Social.Facebook.Events.PlayerLogined += PlayerLogin;
    Common.Social.Twitter.Events.PlayerLogined += PlayerLogin;
  }

  void OnDisable() {
    Common.Social.Facebook.Events.PlayerLogined -= PlayerLogin;
    Common.Social.Twitter.Events.PlayerLogined -= PlayerLogin;
  }
  
  void PlayerLogin(Common.Social.User player) {
    if (player == null) return;

    if (player.Network == Common.Social.NetworkType.Facebook) {
      FbButtonText.text = "Like";
    }
    else
    if (player.Network == Common.Social.NetworkType.Twitter) {
      TwButtonText.text = "Tweet";
    }
  }

	public void FriendButtonClick()
	{
    if (Utils.TryShowNoInternetDialog()) return;
		Utils.SendEmail(
			string.Empty, 
      LanguageDispatcher.instance.GetString("TellFriendEmailSubject"),
      LanguageDispatcher.instance.GetString("TellFriendEmailBody")
		);
	}

	public void CreditsButtonClick()
	{
    // The credits achievement is marked completed before the window is opened, whether or not it
    // opens.
    MyAchievement a = Common.SingletonMonoBehaviour<MyAchievementSystem>.Instance.GetAchievement(AchievementTypes.WatchCredits);
    if (a != null) {
      a.Completed = true;
    }
    wpc = WindowManager.instance.OpenWindow(WindowTypes.Credits);
    if (null != wpc) {
      wpc.onChangeState += SubWindowClosed;
      this.gameObject.SetActive(false);
    }
	}
}
