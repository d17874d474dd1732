/*
 * Victory screen shown after a level. The static InitStats grades the run from remaining lives,
 * pays the award, records the result, unlocks following levels and saves, leaving the previous and
 * new star counts in static fields. The instance reads those in Start and Update to reveal the
 * newly earned stars one by one, while Init fills the score texts. Buttons route to the main
 * workflow or post to social networks, and a login event repeats the matching post.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using Common.Social;
using Common.Social.Twitter;
using Common.Social.Facebook;

internal class VictoryWindow : MainWindowScript
{
	public tk2dSprite bronzeSprite;

	public tk2dSprite silverSprite;

	public tk2dSprite goldSprite;

	public tk2dTextMesh mission;

	public tk2dTextMesh world;

	public tk2dTextMesh award;

	public tk2dButton nextButton;

	public List<tk2dSprite> stars;

	public GameObject starsAppearsEffectPrefab;

	/// <summary>
	/// Static so that InitStats, which runs without an instance, can hand the star counts to the
	/// window's Start and Update.
	/// </summary>
	private static int starsToOpen = 0;

	private static int currOpenedStars = -1;

	public float nextStarAppearsTimeInterval = 0.5f;

	private float nextStarAppearsTimer = -1f;

	private List<ParticleSystem> starsAppearsEffects = new List<ParticleSystem>();
	private void Awake()
	{
		// Needs at least three stars; each gets a stopped particle effect parented to it, placed 1
		// toward negative z.
		for (int starCounter = 0; starCounter < 3; ++starCounter)
		{
			var inst = (UnityEngine.Object.Instantiate(starsAppearsEffectPrefab) as GameObject).GetComponent<ParticleSystem>();
			inst.transform.localScale = starsAppearsEffectPrefab.transform.localScale;
			inst.transform.position = stars[starCounter].gameObject.transform.position + new Vector3(0f, 0f, -1f);
			inst.transform.parent = stars[starCounter].gameObject.transform;
			inst.Stop();
			starsAppearsEffects.Add(inst);
		}
	}

	/// <summary>
	/// Stars already earned in earlier runs are shown at once without their effect; the reveal of the
	/// stars newly earned, if any, then starts almost immediately.
	/// </summary>
	private void Start()
	{
		nextStarAppearsTimer = currOpenedStars < starsToOpen ? 0.01f : -1f;

		for (int starCounter = 0; starCounter < currOpenedStars; ++starCounter)
		{
			stars[starCounter].gameObject.SetActive(true);
			starsAppearsEffects[starCounter].gameObject.SetActive(false);	
		}
	}

	public void Init()
	{
		StartCoroutine(InitCoroutine());
	}

	private IEnumerator InitCoroutine()
	{
		CurrentLevelData currentLevelData = ProfileService.instance.currentLevelData;
		int worldCounter = 0;

		
		GameService.instance.soundManager.PlaySound("next_mission_final_effect");
		while (worldCounter < ProfileService.instance.worlds[currentLevelData.worldType].score)
		{
			world.text = (worldCounter++).ToString();
			mission.text = ((worldCounter++)* (currentLevelData.score / ProfileService.instance.worlds[currentLevelData.worldType].score)).ToString();
		}

		// These final totals overwrite whatever the loop above left in the texts.
		mission.text = currentLevelData.score.ToString();
		award.text = currentLevelData.award.ToString();
		world.text = ProfileService.instance.worlds[currentLevelData.worldType].score.ToString();

		SaveLoader.Save();
		tk2dSpriteExtends.Blick(nextButton);
		yield return null;
	}
	
	private void UpdateStarsCount(LevelResult currentResult)
	{
		// Silver shows for gold results too, so a gold run displays both sprites; SetActive is
		// only called when the state changes.
		bool goldActive = currentResult == LevelResult.Gold;
		bool silverActive = currentResult == LevelResult.Gold || currentResult == LevelResult.Silver;
		if (goldSprite.gameObject.activeSelf != goldActive)
		{
			goldSprite.gameObject.SetActive(goldActive);
		}
		if (silverSprite.gameObject.activeSelf != silverActive)
		{
			silverSprite.gameObject.SetActive(silverActive);
		}
	}

	private void Update()
	{
		var currentLevel = ProfileService.instance.currentLevelData;

		if (nextStarAppearsTimer >= 0)
		{
			nextStarAppearsTimer += Time.deltaTime;
			// Each interval reveals the star at index currOpenedStars; e.g. previous 1 and new 3
			// reveal index 1 after about 0.5 s and index 2 about 0.5 s later, then the timer stops
			// at -1.
			if (nextStarAppearsTimer > nextStarAppearsTimeInterval)
			{
				ShowStar(currOpenedStars);
				currOpenedStars++;
				if (currOpenedStars >= starsToOpen)
				{
					nextStarAppearsTimer = -1f;
				} else
				{
					nextStarAppearsTimer = 0f;
				}
			}
		}
	}

	private void ShowStar(int order)
	{
		starsAppearsEffects[order].Play();
		stars[order].gameObject.SetActive(true);
	}

	public static void InitStats()
	{
		// Index into moneyFinishAwards: 0 gold, 1 silver, 2 when neither threshold is reached.
		int levelResult=2;



		CurrentLevelData currentLevelData = ProfileService.instance.currentLevelData;

		// Share of lives kept: 15 of 20 gives 0.75, checked against the gold threshold first.
		float pureResult = (float)currentLevelData.lives / (float)GameService.instance.levelManager.missionDescriptor.livesCount;
		if (pureResult >= GameService.instance.levelManager.missionDescriptor.goldMedalLivesCoefThresholt)
		{
			levelResult = 0;
		} else if (pureResult >= GameService.instance.levelManager.missionDescriptor.silverMedalLivesCoefThresholt)
		{
			levelResult = 1;
		}
		// First throws if the world has no entry for this level type.
		LevelData prevRes = ProfileService.instance.worlds[currentLevelData.worldType].levels.AsEnumerable().First((LevelData a) =>
		{
			return a.levelType == currentLevelData.levelType;
		});
		
		// Only the amount above the award already paid for this level is given, floored at 0, so a
		// replay pays just an improvement.
		currentLevelData.award = ((int)(GameService.instance.levelManager.missionDescriptor.moneyFinishAwards[levelResult]) - prevRes.award);
		if (currentLevelData.award < 0)
			currentLevelData.award = 0;

		// Maps index 0, 1, 2 to results 3, 2, 1; starsToOpen below takes this number.
		currentLevelData.result = (LevelResult)(3 - levelResult);


		CommonEvents.MissionCompleted.Invoke(currentLevelData);

		ProfileService.instance.commonData.stars += currentLevelData.award;

		// The previous result must be read before prevRes.Init receives this run's data.
		currOpenedStars = (int)prevRes._levelResult;
		starsToOpen = (int)currentLevelData.result;

		prevRes.Init(currentLevelData);

		int[] openedLevels = GameService.instance.worldDescriptorCollection.GetWorldDescriptor(currentLevelData.worldType).missions[(int)currentLevelData.levelType].openedLevels;
		// A non-final mission opens the levels its descriptor lists; a final one opens Level_1 of
		// the next world, if there is one.
		if (!GameService.instance.worldDescriptorCollection.GetWorldDescriptor(currentLevelData.worldType).missions[(int)currentLevelData.levelType].finishingLevel) {
			for (int i = 0; i<openedLevels.Length; i++) {

				LevelData desiredLevel = ProfileService.instance.worlds[currentLevelData.worldType].levels.AsEnumerable().First((LevelData a) =>
				{
					return (int)a.levelType == openedLevels[i];
				});
				desiredLevel.opened = true;
			}
		} else {
			WorldTypes nextWorld = GameService.instance.mainWorkflow.worlds.AsEnumerable ().First ((WorldDefinition a) => {
				return a.worldType == ProfileService.instance.currentLevelData.worldType;
			}).nextWorld;
			//opening first mission in new world, if available.
			if (nextWorld != WorldTypes.None) {
				LevelData desiredLevel = ProfileService.instance.worlds [nextWorld].levels.AsEnumerable ().First ((LevelData a) => {
					return a.levelType == LevelTypes.Level_1;
				});
				desiredLevel.opened = true;
			}
		}

		SaveLoader.Save();

		// Bonuses not yet bought become bought once completedLevels reaches their minLevels;
		// bought ones are never rechecked.
		foreach (var bonus in ProfileService.instance.purchasesData.bonuses) {
			if (!bonus.bought)
				bonus.bought = ProfileService.instance.commonData.completedLevels >= GameService.instance.shopDescriptorCollection.GetBonusDescriptor (bonus.bonusType).minLevels;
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

	public void TwitterButtonClick()
	{
		// Returns when the no-internet dialog is shown.
		if (Utils.TryShowNoInternetDialog()) {
			return;
		}

		TWManager twitterManager =  TWManager.Instance; 
		// Posts only when a user comes back; otherwise PlayerLogin repeats this click after a
		// login event.
		User twitterUser=twitterManager.GetMe (true);
		if (twitterUser != null) {
			String message = LanguageDispatcher.instance.GetString ("twitterVictoryPostMessage");
			twitterManager.Post (message);
		}
	}

	public void FacebookButtonClick()
	{
		if (Utils.TryShowNoInternetDialog()) {
			return;
		}

		FBManager facebookManager =  FBManager.Instance; 
		User facebookUser=facebookManager.GetMe (true);
		if (facebookUser != null) {
			String message = LanguageDispatcher.instance.GetString ("facebookVictoryPostMessage");
			facebookManager.PostMessage (message);
		}
	}

	void OnEnable()
	{
		// Subscribed while enabled and removed in OnDisable, so a disabled window doesn't post on
		// login.
		Common.Social.Facebook.Events.PlayerLogined += PlayerLogin;
		Common.Social.Twitter.Events.PlayerLogined += PlayerLogin;
	}


	void OnDisable(){
		Common.Social.Facebook.Events.PlayerLogined -= PlayerLogin;
		Common.Social.Twitter.Events.PlayerLogined -= PlayerLogin;
	}

	void PlayerLogin(User player){
		
		if (player == null) {
			return;
		}

		// Routes the login to the matching network's button handler; other networks are ignored.
		if (player.Network == NetworkType.Facebook) {
			FacebookButtonClick();
		} else 	if (player.Network == NetworkType.Twitter) {
			TwitterButtonClick();
		}
	}

	public void NextButtonClick()
	{
		GameService.instance.mainWorkflow.FromLevelToMapWithLevels();
		windowController.Close();
	}
}
