/*
 * Describes shop entries for bonuses and castle upgrades that are saved with DataContract.
 * Changing a bonus count fires BonusItemCountChanged. Each item holds only its key, and
 * GetDescriptor looks up its static shop data in GameService's descriptor collection, by bonus
 * type or by castle upgrade and level.
 */
using System.Runtime.Serialization;

[System.Serializable]
[DataContract]
public class BonusItem
{
    [DataMember]
    public BonusTypes bonusType;

    [DataMember]
    public int _level;    

    [DataMember]
    public bool bought;

    /// <summary>
    /// Starts at one, so a new item already holds a single unit.
    /// </summary>
    [DataMember]
    public int _count = 1;

    public BonusItem() { }

    public int count
    {
        get { return _count; }
        set
        {
            _count = value;
            EventDispatcher.instance.FireEvent(EventTypes.BonusItemCountChanged);
        }
    }

    public BonusDescriptor GetDescriptor()
    {
        return GameService.instance.shopDescriptorCollection.GetBonusDescriptor(this.bonusType);
    }
}

[System.Serializable]
[DataContract]
public class CastleItem
{

    [DataMember]
    public CastleUpgrades type;

    [DataMember]
    public UpgradeLevels upgradeLevel;
    
    [DataMember]
    public bool bought;

    public CastleItem() { }

    public CastleDescriptor GetDescriptor()
    {
        return GameService.instance.shopDescriptorCollection.GetCastleDescriptor(this.type, this.upgradeLevel);
    }
}
