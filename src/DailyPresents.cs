/*
 * Grants the day's gift rewards to the player's stored bonus counts. It shows only the bonus types
 * with a positive reward and spaces their icons evenly around the center.
 */
using System.Collections.Generic;
using UnityEngine;

internal class DailyPresents : MainWindowScript
{
    public tk2dTextMesh repairText;
    public tk2dTextMesh resurectText;
    public tk2dTextMesh meteorText;
    public tk2dTextMesh freezeText;

    public GameObject repairGO;
    public GameObject resurectGO;
    public GameObject freezeGO;
    public GameObject meteorGO;

    public float distance;

    /// <summary>
    /// The reward array is read by position: 0 Repair, 1 Ressurection, 2 Freeze, 3 Meteor. Counts
    /// are added to the profile here, while the window is being set up.
    /// </summary>
    public void Init()
    {
        var rewards = ProfileService.instance.dailyGifts.GetReward();
        var buttons = new List<GameObject>();

        if (rewards[0] > 0)
        {
            repairText.text = rewards[0].ToString();
            ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Repair).count += rewards[0];  
            repairGO.SetActive(true);
            buttons.Add(repairGO);
        }
        if (rewards[1] > 0)
        {
            resurectText.text = rewards[1].ToString();
			ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Ressurection).count += rewards[1];  
            resurectGO.SetActive(true);
            buttons.Add(resurectGO);
        }
        if (rewards[2] > 0)
        {
            freezeText.text = rewards[2].ToString();
            ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Freeze).count += rewards[2];  
            freezeGO.SetActive(true);
            buttons.Add(freezeGO);
        }
        if (rewards[3] > 0)
        {
            meteorText.text = rewards[3].ToString();
            ProfileService.instance.purchasesData.GetBonusItem(BonusTypes.Meteor).count += rewards[3];  
            meteorGO.SetActive(true);
            buttons.Add(meteorGO);
        }

        // With nothing to give, the window closes and no layout is done.
        if (buttons.Count == 0)
        {
            windowController.Close();
            return;
        }


        var i = 0;

        foreach (var button in buttons)
        {
            // Centers the row on x = 0: with three buttons and distance 2, i = 0, 1, 2 gives x =
            // -2, 0, 2; a single button sits at 0.
            button.transform.localPosition = new Vector3((i - (buttons.Count - 1.0f)/2.0f)*distance, 0, 0);
            i++;
        }
    }
}
