/*
 * Completes the sibling achievement when the WatchCredits event fires, and stops listening in
 * OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(MyAchievement))]
public class WatchCreditsAchievement : MonoBehaviour
{
    private MyAchievement _achievement;

    private void Awake()
    {
        _achievement = GetComponent<MyAchievement>();
        CommonEvents.WatchCredits += OnCreditsWatched;
    }

    private void OnCreditsWatched()
    {
        // No Completed check is needed here, because the setter ignores repeated completion.
        _achievement.Completed = true;
    }

    private void OnDestroy()
    {
        CommonEvents.WatchCredits -= OnCreditsWatched;
    }
}
