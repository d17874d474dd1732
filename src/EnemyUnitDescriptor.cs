/*
 * Holds per-type enemy stats, cannon data and troop-carrier data that EnemyUnit reads in Init,
 * plus two static switches mapping an enemy type to a coarse group and to a finer group.
 */
using System.Collections.Generic;

public class EnemyUnitDescriptor
{
    public EnemyType type;
    public float health;
    public int kind;
    public string iconName;
    public float damageToBase = 1;
    /// <summary>
    /// EnemyUnit casts this to int and uses it as a modulo on a per-type counter to decide which
    /// carried troops may shoot.
    /// </summary>
    public float shootPeriod = 1;
    public float money;
    public float[] healthDelta;
    public float selfRadius;
    public float speed;
    public float bonusChance;
    /// <summary>
    /// Zero lets the unit fire while moving; any other value makes it stop in Attack to shoot.
    /// </summary>
    public float timeStopBeforeShoot;
    public float trackDelta;

    /// <summary>
    /// Seconds a corpse stays before fading, then the seconds the fade lasts.
    /// </summary>
    public float bodyDisapearTime = 30;
    public float bodyDisapearAlphaTime = 3;

    /// <summary>
    /// EnemyUnit initializes its cannons from this list by index.
    /// </summary>
    public List<EnemyCannonDescriptor> cannons = new List<EnemyCannonDescriptor>();
    /// <summary>
    /// Null means the unit releases no troops on death.
    /// </summary>
    public EnemyTroopCarrierDescriptor troopCarrier;

    /// <summary>
    /// Types not listed fall back to Infantry.
    /// </summary>
    public static EnemyGroups GetEnemyGroup(EnemyType type)
    {
        switch(type)
        {
            case EnemyType.walker:
                return EnemyGroups.Infantry;
            case EnemyType.halfwalker:
			case EnemyType.dogwalker:
			case EnemyType.dog:
			case EnemyType.demoman:
			case EnemyType.toxic:
			case EnemyType.hulk:
			case EnemyType.phoenix:
                return EnemyGroups.Machine;
            case EnemyType.crows:
			case EnemyType.wings:
			case EnemyType.flyingfat:
                return EnemyGroups.Aero;
            default:
                return EnemyGroups.Infantry;
        }
    }

    /// <summary>
    /// Walker and halfwalker both map to Zombie, as does any unlisted type.
    /// </summary>
    public static EnemyGroups2 GetEnemyGroup2(EnemyType type)
   	{
		switch(type)
		{
			case EnemyType.walker:
			case EnemyType.halfwalker:
				return EnemyGroups2.Zombie;
                case EnemyType.dogwalker:
				return EnemyGroups2.Dogwalker;
			case EnemyType.dog:
				return EnemyGroups2.Dog;
			case EnemyType.demoman:
				return EnemyGroups2.Demoman;
			case EnemyType.toxic:
				return EnemyGroups2.Toxic;
			case EnemyType.hulk:
				return EnemyGroups2.Hulk;
			case EnemyType.phoenix:
				return EnemyGroups2.Phoenix;
			case EnemyType.crows:
				return EnemyGroups2.Crows;
			case EnemyType.wings:
				return EnemyGroups2.Wings;
			case EnemyType.flyingfat:
				return EnemyGroups2.Flyingfat;
            		default:
                		return EnemyGroups2.Zombie;
        	}
   	}
}

public class EnemyTroopCarrierDescriptor
{
    public EnemyType type;
    public int count;
    public float deltaTime;
}

public class EnemyCannonDescriptor
{
    public float attackRadius;
    public float attackSpeed = 1;
    public float rotationSpeed = 10;
    public string bulletName;
    public float bulletPower;
    public float bulletSpeed;
    public float bulletRange;
}
