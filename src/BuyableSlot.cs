using UnityEngine;

/// <summary>
/// The lock on the extra hero slot; HeroTowerScreenButton enables it while that slot is not
/// bought.
/// </summary>
public class BuyableSlot : MonoBehaviour
{
}
