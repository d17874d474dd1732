/*
 * Shows an achievement reward popup. Init turns on only the stars or coins object that matches the
 * reward type and writes the amount into both labels. A coroutine then slides the chosen object
 * down to endPos, holds it for two seconds, and slides it back up to startPos.
 */
using UnityEngine;
using System.Collections;

internal class GetRewardNotification : MainWindowScript
{
    public GameObject Stars;
    public tk2dTextMesh StarsText;
    public GameObject Coins;
    public tk2dTextMesh CoinsText;

    Transform _content;

    float speed = 100;
    float startPos = 550;
    float endPos = 390;

    public void Init(MyAchievement achievement)
    {
        Stars.SetActive(achievement.TypeOfReward == MyAchievement.RewardType.Stars);
        Coins.SetActive(achievement.TypeOfReward == MyAchievement.RewardType.Coins);

        StarsText.text = achievement.RewardAmount.ToString();
        CoinsText.text = achievement.RewardAmount.ToString();
        _content = (achievement.TypeOfReward == MyAchievement.RewardType.Coins)? Coins.transform : Stars.transform;

        StartCoroutine("ShowCoroutine");
    }

    IEnumerator ShowCoroutine()
    {
        do
        {
            // Moves speed units per second; the do-while takes at least one step even if the
            // object already starts at or below endPos.
            _content.Translate(0, -speed * Time.deltaTime, 0);
            yield return null;
        }
        while (_content.localPosition.y > endPos);
        // Snaps to exactly endPos, since the last step usually overshoots it.
        _content.Translate(0, endPos - _content.localPosition.y, 0);
        yield return new WaitForSeconds(2);

        do
        {
            _content.Translate(0, speed * Time.deltaTime, 0);
            yield return null;
        }
        while (_content.localPosition.y < startPos);
        _content.Translate(0, startPos - _content.localPosition.y, 0);
    }

}
