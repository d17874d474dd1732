/*
 * Adds one to the sibling achievement's progress each time a post is reported on the network
 * chosen in Type. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using Common.Social;
using UnityEngine;

[RequireComponent(typeof (MyAchievement))]
public class PostSomewhereAchievement : MonoBehaviour
{
    private MyAchievement _achievement;
    public NetworkType Type;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        Events.PostDone += OnPostDone;
    }

    private void OnPostDone(NetworkType where)
    {
        if (!_achievement.Completed && Type == where)
        {
            _achievement.CurrentValue++;
        }
    }

    private void OnDestroy()
    {
        Events.PostDone -= OnPostDone;
    }
}
