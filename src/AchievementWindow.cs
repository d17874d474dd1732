/*
 * Builds a vertical list of achievement rows in a scrollable window and decides where closing it
 * leads. Init destroys rows left from an earlier call, then takes either all achievements or only
 * the uncollected ones. It creates one row per entry, points its reward button at the window
 * camera, stacks rows downward and re-measures the scroll area. The uncollected-only flag is kept
 * so Close can open the upgrades shop first.
 */
using System;
using UnityEngine;

class AchievementWindow : MainWindowScript
{
    public GameObject Content;

    private bool afterLevel;

    public int distanceY = 100;

    public void Init(bool showOnlyUncolected=false){

        // Init can run again on the same window, so old rows are destroyed first; otherwise new
        // rows would overlap stale ones.
        AchievementWindowItem[] buttons = Content.GetComponentsInChildren<AchievementWindowItem>();
        foreach (var b in buttons)
        {
            Destroy(b.gameObject);
        }

        afterLevel = showOnlyUncolected;
        var cam = transform.Find("WindowCamera").GetComponent<Camera>();
        Vector2 pos = new Vector2(0, 0);
        var data = showOnlyUncolected ? MyAchievementSystem.Instance.GetUncollectedAchievements() : MyAchievementSystem.Instance.Achievements;
        // With an empty list the method returns after the old rows were destroyed, so the scroller
        // length is not re-measured.
        if (data.Count == 0)
        {
            Debug.LogError("no achievements");
            return;
        }
        foreach (var achievement in data)
        {
            var item = MyAchievementSystem.Instance.CreateItem(achievement.Type);
            item.ActivateButton(cam);
            item.transform.parent = Content.transform;
            item.transform.localPosition = pos;
            // Rows go downward from the origin: with distanceY 100, the third row sits at y =
            // -200.
            pos.y -= distanceY;
        }

        // recalculate scroll pane
        tk2dUIScrollableArea scroller = GetComponent<tk2dUIScrollableArea>();
        scroller.ContentLength = scroller.MeasureContentLength();
    }

    public void Close(){

        // Only an Init call with showOnlyUncolected true sets this, and the shop opens before this
        // window itself closes.
        if (afterLevel)
        {
            var shopWindow = WindowManager.instance.OpenWindow(WindowTypes.UpgradesShop);
            (shopWindow.mainWindowScript as Shop).InitAfterFinish();
        }
        windowController.Close();
    }
}

public class AchievementWindowItem:MonoBehaviour
{
    private MyAchievement _achievement;

    public tk2dSprite sprite;

    public tk2dTextMesh title;
    public tk2dTextMesh description;
    public tk2dButton getButton;
    public tk2dTextMesh stars;
    public tk2dTextMesh coins;
    public GameObject RewardItems;


    public void Awake() {

    }

    public void Init(MyAchievement achievement)
    {
        _achievement = achievement;
        bool complete = achievement.Completed;

        var picture = achievement.GetComponentInChildren<tk2dSprite>();
        
        sprite.SetSprite(picture.Collection,picture.spriteId);
        // Incomplete achievements reuse the achievement's own picture but are drawn in grayscale.
        Utils.SetGrayscale(sprite.renderer, !complete, "tk2d/BlendVertexColor");

        title.text = achievement.Title;
        title.Commit();

        description.text = achievement.Description;
        description.Commit();

        if (stars != null)
        {
            stars.text = achievement.TypeOfReward == MyAchievement.RewardType.Stars ? achievement.RewardAmount.ToString() : "0";
        }
        if (coins != null)
            coins.text = achievement.TypeOfReward == MyAchievement.RewardType.Coins ? achievement.RewardAmount.ToString() : "0";

        if (RewardItems != null)
        RewardItems.SetActive(!achievement.RewardGotten);
    }

    public void ActivateButton(Camera cam)
    {
        getButton.viewCamera = cam;
        // The claim button shows only for completed achievements whose reward is not yet taken;
        // this reads _achievement, so Init must have run first.
        getButton.gameObject.SetActive(_achievement.Completed && !_achievement.RewardGotten);
    }

    public void GetReward()
    {
        _achievement.GetReward();
        getButton.gameObject.SetActive(false);
        if (RewardItems != null)
            RewardItems.SetActive(false);
    }


}
