/*
 * Keeps its game object active only when the current build type appears in ActiveOnBuilds; an
 * empty array deactivates it in Awake.
 */
using Common;
using UnityEngine;

public class ActivateOnAppropriateBuild : MonoBehaviour
{
    public BuildVersions.Types[] ActiveOnBuilds;

    private void Awake()
    {
        var activate = false;
        foreach (var buildType in ActiveOnBuilds)
            if (BuildVersions.Instance.CurrentType == buildType)
                activate = true;

        gameObject.SetActive(activate);
    }
}
