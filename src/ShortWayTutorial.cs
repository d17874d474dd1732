/*
 * Points the player to the Level_7 card of the FirstBlood world when the between-levels shop opens
 * after that level is unlocked. The shop handler scans the world's level list and starts only if
 * Level_7 is marked opened. StartTutorial stops listening, finds the matching LevelCard in the
 * scene and attaches a tooltip to it. Closing that tooltip completes the tutorial.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[DataContract]
[Serializable]
public class ShortWayTutorial : BaseTutorial
{
    public ShortWayTutorial() { }

    protected override void Init()
    {
        base.Init();
        type = TutorialType.ShortWay;
        if (!ProfileService.instance.tutorialData.CheckTutorial(type))
        {
            EventDispatcher.instance.Subscribe(EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
        }
    }

    private void OpenShopBeetweenLevelsHandler()
    {
        bool doIt = false;

        Debug.Log("doIt = false");

        foreach (LevelData levelData in ProfileService.instance.worlds[WorldTypes.FirstBlood].levels)
        {
            Debug.Log(levelData.levelType.ToString()+" - "+levelData.opened.ToString());
            if (levelData.levelType == LevelTypes.Level_7 && levelData.opened)
            {
                doIt = true;
                break;
            }
        }
        if (doIt)
        {
            StartTutorial();
        }
    }

    protected override void StartTutorial()
    {
        // Unsubscribing before the card search means no later shop event calls this again; if no
        // card is found it returns without a tooltip and without completing.
        EventDispatcher.instance.Unsubscribe(EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
        GameObject card = null;
        foreach (LevelCard cardSript in UnityEngine.Object.FindObjectsOfType<LevelCard>())
            if (cardSript.worldDefinition.worldType == WorldTypes.FirstBlood && cardSript.level == LevelTypes.Level_7)
            {
                card = cardSript.gameObject;
                break;
            }
        if (card == null)
            return;
        Vector3 tempCardPos = card.transform.position;
        tooltip = Instantiate(Resources.Load("ui.tooltip")) as GameObject;
        // The tooltip and its direct children move to the WindowContent layer; deeper descendants
        // keep their own layer.
        tooltip.layer = LayerMask.NameToLayer("WindowContent");
        foreach (Transform child in tooltip.transform)
            child.gameObject.layer = tooltip.layer;

        tooltip.GetComponent<Tooltip>().Open(360, Tooltip.ArrowPos.BottomRight, Tooltip.TextType.ShortWayTutor, new Vector3(tempCardPos.x - 153, tempCardPos.y + 170, -10), this);
        // Setting the parent after Open keeps the tooltip's world position while making it follow
        // the card.
        tooltip.transform.parent = card.transform;
    }

    public override void CloseTip()
    {
        Debug.Log("CloseTip");
        if (!finished)
        {
            Debug.Log("Complete");
            Complete();
        }
    }

    protected override void Unsubscribe()
    {
        EventDispatcher.instance.Unsubscribe(EventTypes.OpenShopBeetweenLevels, OpenShopBeetweenLevelsHandler);
        base.Unsubscribe();
    }
}
