/*
 * Keeps the list of tutorials and whether each is finished. A new instance builds a fixed list of
 * 24 tutorial objects, one per class; Reinit passes the call to each in list order, and
 * CheckTutorial reports the finished flag of the first tutorial with the requested type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

[System.Serializable]
[DataContract]
public class TutorialData
{
    [DataMember]
    public List<BaseTutorial> tutorials;
    public TutorialData()
    {
        tutorials = new List<BaseTutorial> {
            new BuyTowerTutorial(),
            new ClickPlayTutorial(),
            new RepairTowerTutorial(),
            new UpgradeTowerTutorial(),
            new FirstWaveCompletedTutorial(),
			new RearmTutorial(),
            new FirstShopTutorial(),
            new CommonUpgradesTutorial(),
			new AppearDogwalkerTutorial(),
			new AppearToxicTutorial(),
			new AppearDogTutorial(),
			new AppearDemomanTutorial(),
			new AppearCrowsTutorial(),
			new AppearHulkTutorial(),
			new AppearWingsTutorial(),
			new AppearPhoenixTutorial(),
			new AppearFlyingfatTutorial(),
			new ReanimationTutorial(),
			new MassHealTutorial(),
			new FreezeTutorial(),
			new BombingTutorial(),
			new BossesTutorial(),
			new SkipWaveTutorial(),
			new ShortWayTutorial()
        };
    }
    public void Reinit()
    {
        foreach(var tutorial in tutorials)
        {
            tutorial.Reinit();
        }
    }
    public bool CheckTutorial(TutorialType type)
    {
        // First throws InvalidOperationException when no tutorial in the list has the requested
        // type.
        return tutorials.AsEnumerable().First(a => a.type == type).finished;
    }
}
