/*
 * Records one upgrade type and level and whether it is bought; GetDescriptor looks up its shop
 * descriptor on each call.
 */
using System.Runtime.Serialization;

[System.Serializable]
[DataContract]
public class PurchaseItem
{
    #region Datamembers
    [DataMember]
    public UpgradeTypes type;
    [DataMember]
    public UpgradeLevels upgradeLevel;
    [DataMember]
    public bool bought;
    #endregion
    #region Methods

    public UpgradeDescriptor GetDescriptor()
    {
        return GameService.instance.shopDescriptorCollection.GetUpgradeDescriptor(type, upgradeLevel);
    }
    #endregion
}
