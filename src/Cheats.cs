/*
 * Builds a cheat menu of buttons, one per message name, and lays them out in columns. One Cheats
 * component, taken from the cheats window controller, is created lazily by Instance, which
 * registers the built-in cheats through Add. Add and Remove keep the name-to-button dictionary and
 * call SortButtons to reposition every button. The cheat methods below change profile data, finish
 * the level or reload the level scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cheats : MonoBehaviour
{
    static Cheats s_instance;
    static Cheats Instance()
    {
        if (s_instance != null)
            return s_instance;

        var windowController = WindowManager.instance.GetWindowController(WindowTypes.Cheats);

        // s_instance and its dictionary are set before the Add calls below, so each Add's own
        // Instance() call returns at once instead of re-entering this setup.
        s_instance = windowController.GetComponent<Cheats>();
        s_instance._cheatButtons = new Dictionary<string, GameObject>();

        Add(s_instance.gameObject, "AddGameMoney");
        Add(s_instance.gameObject, "Add200Coins");
        Add(s_instance.gameObject, "Add20000Stars");
        Add(s_instance.gameObject, "FinishLevel");
        Add(s_instance.gameObject, "OpenAllLevels");
        Add(s_instance.gameObject, "RestartTheWave");
        Add(s_instance.gameObject, "ReloadLevelXML");
        Add(s_instance.gameObject, "Wait12hours");

        return s_instance;
    }

    public GameObject DefaultButton;

    public GameObject Container;

    //1. Новые кнопки должны автоматически добавляться в конец очереди
    public static void Add( GameObject target, string messageName)
    {
        var buttons = Instance()._cheatButtons;
        // A duplicate name is logged and ignored, leaving the existing button in place.
        if ( buttons.ContainsKey(messageName) )
        {
            Debug.LogError("cheat already exist");
            return;
        }

        GameObject buttonGO = Instantiate(s_instance.DefaultButton) as GameObject;
        buttonGO.name = messageName;

        var button = buttonGO.GetComponent<tk2dButton>();
        button.GetComponentInChildren<tk2dTextMesh>().text = messageName;

        // The button's target object and message name both come from the arguments, and the label
        // and GameObject name use that same message name.
        button.targetObject = target;
        button.messageName = messageName;

        buttons[messageName] = buttonGO;

        // Parenting happens before layout so that the localPosition set by SortButtons is relative
        // to Container.
        buttonGO.transform.parent = s_instance.Container.transform;

        s_instance.SortButtons();
    }

    //2. кнопки можно удалять (которые в методе 1 добавлял)
    public static void  Remove( string messageName)
    {
        var buttons = Instance()._cheatButtons;

        if (!buttons.ContainsKey(messageName))
        {
            Debug.LogError("cheat not exist");
            return;
        }

        // The button object is destroyed and its entry dropped, then the remaining buttons are
        // repositioned to close the gap.
        Destroy(buttons[messageName]);
        buttons.Remove(messageName);
        s_instance.SortButtons();
    }

    Dictionary<string, GameObject> _cheatButtons;
    
    public Vector2 ButtonDelta = new Vector2(400f, -75f);
    public int ButtonsInColumn = 5;
    public Vector2 StartPosition = new Vector2(-100f, -200f);

    public static void Open()
    {
        // Ensures the component and its buttons exist before the window is shown.
        Instance();

        //Открывать непосредственно меню
        WindowManager.instance.OpenWindow(WindowTypes.Cheats);
    }

    //Сортировка кнопок по столбцам
    private void SortButtons()
    {
        int i = 0;
        // Positions follow the dictionary's enumeration order. With 5 per column, index 7 goes to
        // column 1, row 2: x = -100 + 400 = 300, y = -200 + 2 * -75 = -350.
        foreach (var btn in _cheatButtons)
        {
            var localPos = StartPosition;
            localPos.x += (i / ButtonsInColumn) * ButtonDelta.x;
            localPos.y += (i % ButtonsInColumn) * ButtonDelta.y;
            btn.Value.transform.localPosition = localPos;
            i++;
        }
    }

    public void OnDestroy() 
    {
        // Only the cached instance clears the cache, so a later Instance call looks up the
        // window's component again.
        if (s_instance == this)
            s_instance = null;
    }

    public void AddGameMoney()
    {
        if (ProfileService.instance.currentLevelData != null)
			ProfileService.instance.currentLevelData.money += 1000;
    }

    public void Add200Coins()
    {
        if (ProfileService.instance.commonData != null)
			ProfileService.instance.commonData.gold += 200;
    }

    public void Add20000Stars()
    {
		if (ProfileService.instance.commonData != null)
			ProfileService.instance.commonData.stars += 20000;
    }

    public void FinishLevel()
    {
        GameService.instance.mainWorkflow.FinishLevel();
    }

    public void OpenAllLevels()
    {
        foreach (var world in ProfileService.instance.worlds )
            foreach (var level in world.Value.levels)
                level.opened = true;
    }

    public void Wait12hours()
    {
        // CheatCorrection grows by 43200 seconds, and CheckPlayTime then re-evaluates play time
        // with that shift.
        ProfileService.instance.everyDayManager.CheatCorrection += 43200;//adding 12 hours
        ProfileService.instance.everyDayManager.CheckPlayTime();
    }

    public static void RestartTheWave()
    {
        Debug.Log(ProfileService.instance.beetweenWavesData.nextWaveIndex);
        // Dispatcher listeners are cleared before the "Level" scene loads, and the logs show
        // nextWaveIndex before and after.
        EventDispatcher.instance.ClearAll();
        Debug.Log(ProfileService.instance.beetweenWavesData.nextWaveIndex);
        Application.LoadLevel("Level");
        Debug.Log(ProfileService.instance.beetweenWavesData.nextWaveIndex);
    }

    public static void ReloadLevelXML()
    {
        //Перезагрузка конфига мира и перезагрузка уровня
        var worldType = ProfileService.instance.currentLevelData.worldType;
        // This world's descriptor is replaced with a fresh read before the restart, so the
        // reloaded scene uses the new data.
        GameService.instance.worldDescriptorCollection.worlds[worldType] = LevelXMLReader.Read(worldType);
        RestartTheWave();
    }
}
