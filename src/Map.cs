/*
 * World and level map. Init fills the level panel with one card per campaign or tournament world
 * and one loaded world-map prefab for every other world type, then shows the levels region.
 * InitLevels builds pages of level cards for a chosen world, moving to a new page when the current
 * one is full. Escape, when no window is open, hides the levels, clears the panel and sends the
 * workflow back to the main menu. The remaining handlers open the shop, options and bank windows.
 */
using UnityEngine;

class Map : BaseBehaviour
{    
    public ScrollPanel worldPanel;
    public ScrollPanel levelPanel;
    public Camera levelsCamera;
    public GameObject worldsRegion;
    public GameObject levelsRegion;
    public ResourcesPanel resPanel;
    /// <summary>
    /// Resource names passed to Resources.Load when building panel elements.
    /// </summary>
    string worldElementPrefab = "ui.map.world.panel.element";
    string levelPagePrefab = "ui.map.level.page.element";
    string levelElementPrefab = "ui.map.level.element";
	/// <summary>
	/// Used with a one-based world index appended, so the first world loads "ui.map.world1".
	/// </summary>
	string worldMapPrefab = "ui.map.world";
    bool created = false;
    WorldDefinition currentWorld;
    
    /// <summary>
    /// Clears the panel first, so repeated calls do not duplicate elements. World order in
    /// mainWorkflow.worlds sets the panel order.
    /// </summary>
    public void Init()
    {
        GameObject new_element = null;
        levelPanel.Clear();
        for(int i = 0; i < GameService.instance.mainWorkflow.worlds.Count; ++i)
        {
            WorldDefinition world = GameService.instance.mainWorkflow.worlds[i];
			WorldCard worldCard;
            // Only campaign and tournament worlds get a generic card. Any other type must have its
            // own numbered map prefab.
            if(world.worldType == WorldTypes.Campain || world.worldType == WorldTypes.Tournament)
            {
                new_element = Instantiate(Resources.Load(worldElementPrefab)) as GameObject;     

                if (new_element != null)
                {
                    worldCard = new_element.GetComponent<WorldCard>();
                    levelPanel.AddElement(new_element.transform, new System.Collections.Generic.List<MouseEventReceiver>{worldCard.mouseEventReceiver});
                    worldCard.worldDefinition = world;       

                    worldCard.worldName.text = LanguageDispatcher.instance.GetString(world.worldName);
                    worldCard.worldName.Commit();

                    worldCard.sprite.SetSprite(world.spriteName);

                    // Example: 10 levels at 3 stars each shows the profile's earned stars over 30.
                    // Worlds without levels show no stats.
                    if(world.levelCount > 0)
                        worldCard.starsStat.text = ProfileService.instance.worlds[world.worldType].GetStars() + "/" + (world.levelCount * world.starsPerLevel) + "©";
                    else
                        worldCard.starsStat.text = string.Empty;

                    worldCard.starsStat.Commit();
                    worldCard.map = this;
                }
            }
            else
			{
				// The suffix is the world's position in the list plus one, not its type. A missing
				// prefab yields null and the world is skipped.
				new_element = Instantiate(Resources.Load(worldMapPrefab + (i + 1).ToString())) as GameObject;
				if(new_element != null)
				{
					WorldMapScript script = new_element.GetComponent<WorldMapScript>();
					script.Init(world, levelsCamera, this);
					levelPanel.AddElement(new_element.transform);
				}
			}
        }
        // Refreshes the panel's page indicators after all elements are added.
        levelPanel.UpdatePoints();

        levelsCamera.enabled = true;
        levelsRegion.SetActive(true);
        worldsRegion.SetActive(false);
        resPanel.Init(false, false, true, true);
    }
    
    /// <summary>
    /// Handled in LateUpdate and only when no window is on top.
    /// </summary>
    void LateUpdate()
    {
         if(Input.GetKeyUp(KeyCode.Escape) && WindowManager.instance.TopWindow == null)
         {
             FromLevelsToWorlds();
         }
    }
    
    /// <summary>
    /// Cards are numbered by counting i down from levelCount, so level index = levelCount - i. With
    /// 5 levels the cards get indices 0 to 4 in order.
    /// </summary>
    public void InitLevels(WorldDefinition worldDefinition)
    {
        Debug.Log("World Defenition " + (worldDefinition == null));
        currentWorld = worldDefinition;
        int i = worldDefinition.levelCount;
        GameObject new_element = null;
        bool reuseElement = false;
        while(i > 0)
        {
            GameObject new_page_obj = Instantiate(Resources.Load(levelPagePrefab)) as GameObject;
            LevelsPage levelPage = new_page_obj.GetComponent<LevelsPage>();
            for(; i > 0; --i)
            {
                if(!reuseElement)
                    new_element = Instantiate(Resources.Load(levelElementPrefab)) as GameObject;
                
                // A card rejected by a full page leaves i unchanged, so the same level index is
                // retried on the next page.
                new_element.GetComponent<LevelCard>().Init(worldDefinition, levelsCamera, (LevelTypes)(worldDefinition.levelCount - i), this);
                // A full page rejects the card; reuseElement keeps that card so it is reused on the next
                // page instead of creating another.
                if(!levelPage.AddLevelElement(new_element.transform))
                {
                    reuseElement = true;
                    break;
                }
                else
                {
                    reuseElement = false;
                }
            }
           
            levelPanel.AddElement(new_page_obj.transform);
        }        
        // Index 0 moves the panel's indicators back to the first page of the new level pages.
        levelPanel.UpdatePoints(0);
    }
    
   
    /// <summary>
    /// Hides the levels camera and region and empties the panel before handing control to the
    /// workflow.
    /// </summary>
    public void FromLevelsToWorlds()
    {
        levelsCamera.enabled = false;
		levelsRegion.SetActive(false);
        worldsRegion.SetActive(true);
        levelPanel.Clear();
        GameService.instance.mainWorkflow.FromMapToMainMenu();
    }
    
    public void ToWorld(WorldDefinition worldDefinition)
    {                
        levelsCamera.enabled = true;
		levelsRegion.SetActive(true);
        worldsRegion.SetActive(false);
        // Finds the world's index in the workflow list, which matches its element index from Init,
        // and scrolls the panel there.
        for(int i = 0; i < GameService.instance.mainWorkflow.worlds.Count; ++i)
        {
            if(GameService.instance.mainWorkflow.worlds[i].worldType == worldDefinition.worldType)
            {
                levelPanel.GoToIndex(i);
            }
        }
		// Tournament worlds also open the tournament window on top of the scrolled panel.
		if(worldDefinition.worldType == WorldTypes.Tournament)
        {
            WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.TournamentWindow);
            (window.mainWindowScript as TournamentWindow).Init();
        }
    }

    public void FromMapToMainMenu()
    {
    }

    
    /// <summary>
    /// Opens the upgrades shop only when no other window is on top, so repeated clicks cannot stack
    /// shops.
    /// </summary>
    public void ShopButtonClick()
    {
        WindowPanelController window = WindowManager.instance.TopWindow;
        if(window == null)
        {
           WindowPanelController shopWindow = WindowManager.instance.OpenWindow(WindowTypes.UpgradesShop);
           (shopWindow.mainWindowScript as Shop).Init();
        }
    }
    
    public void OptionsButtonClick()
    {
        WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.Options);
        (window.mainWindowScript as OptionsController).Init();
    }

    public void mCoinButtonClick()
    {
        WindowPanelController window = WindowManager.instance.OpenWindow(WindowTypes.BankMap);
        (window.mainWindowScript as BankController).Init(1);
    }
    /// <summary>
    /// Same top-window guard as ShopButtonClick, but opens the magic shop.
    /// </summary>
    public void MagicButtonClick()
    {
        WindowPanelController window = WindowManager.instance.TopWindow;
        if(window == null)
        {
            WindowPanelController shopWindow = WindowManager.instance.OpenWindow(WindowTypes.MagicShop);
            (shopWindow.mainWindowScript as Shop).Init();
        }
    }
}
