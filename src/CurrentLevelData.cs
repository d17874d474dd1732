/*
 * Holds the running state of one level: which world and level it is, lives, money, counters and
 * bonus usage, with DataContract serialization for saving. Setters for lives, money, killed, built
 * and destroyedTowers raise events so listeners follow each change. Money spending also feeds the
 * spent counter, and score combines the counters. The copy constructor rebuilds a level from a
 * saved instance without raising events, so GenerateEvents must be called afterwards to push lives
 * and money to listeners.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.XorMembers;
using UnityEngine;

[System.Serializable]
[DataContract]
public class CurrentLevelData
{
    [DataMember]
    public WorldTypes worldType;

    [DataMember]
    public LevelTypes levelType;

    [DataMember]
    public XorInt _lives = new XorInt(100, 20203);

    [DataMember]
    public XorInt _money = new XorInt(0, 20203);

    [DataMember]
    public int _killed;

    [DataMember]
    public int _built;

    [DataMember]
    public int _spent;

    [DataMember]
    public bool _finished;

    [DataMember]
    public int _award;

    [DataMember]
    public int _destroyedTowers;

    /// <summary>
    /// Can be null after construction or loading; read it through SupplyUsage, which fills it on
    /// first use.
    /// </summary>
    [DataMember]
    public Dictionary<BonusTypes, int> _supplyUsage;

    /// <summary>
    /// Not a DataMember, so it is never saved; both constructors reset it to false.
    /// </summary>
    public bool _isSlowOn;

    [DataMember]
    public LevelResult result
    {
        get; set;
    }

    public CurrentLevelData(WorldTypes wt, LevelTypes lt)
    {
        this.worldType = wt;
        this.levelType = lt;
        _isSlowOn = false;
    }

    /// <summary>
    /// Writes the fields directly, so no clamp runs and no events fire during the copy. The
    /// dictionary is copied so the two instances never share usage counts.
    /// </summary>
    public CurrentLevelData(CurrentLevelData crd)
    {
        this.worldType = crd.worldType;
        this.levelType = crd.levelType;
        this._lives.Value = crd.lives;
        this._money.Value = crd.money;
        this._killed = crd.killed;
        this._built = crd.built;
        this._spent = crd.spent;
        this._finished = crd.finished;
        this._award = crd.award;
        // destroyedTowers is left out: restoring a saved dead tower kills it again and counts it.
        this._supplyUsage = new Dictionary<BonusTypes, int>(crd.SupplyUsage);
        result = crd.result;
        _isSlowOn = false;
    }

    public Dictionary<BonusTypes, int> SupplyUsage {
        get {
            // Creates the four bonus entries at zero when nothing was set, so callers can index
            // them without checking for missing keys.
            return _supplyUsage ?? (_supplyUsage = new Dictionary<BonusTypes, int>() {
                { BonusTypes.Repair, 0 },
                { BonusTypes.Ressurection, 0 },
                { BonusTypes.Freeze, 0 },
                { BonusTypes.Meteor, 0 }
            });
        }
        set {
            _supplyUsage = value;
        }
    }

    public int lives {
        get {
            return _lives.Value;
        }
        set {
            _lives.Value = value;

            // Lives never drop below zero: with 5 lives, setting -3 stores 0, and the event
            // reports 0.
            if (_lives.Value < 0)
                _lives.Value = 0;

            CommonEvents.BaseHealthChanged.Invoke(_lives.Value);
        }
    }

    public int destroyedTowers {
        set {
            Debug.Log(value);
            _destroyedTowers = value;
            CommonEvents.TowerDestroyed.Invoke(_destroyedTowers);
        }
        get {
            return _destroyedTowers;
        }
    }

    public int money {
        get {
            return _money.Value;
        }
        set {
            // A positive delta means money went down. Going from 150 to 100 gives 50, which is
            // added to spent; income gives a negative delta and leaves spent alone.
            int delta = _money.Value - value;
            _money.Value = value;
            if (delta> 0)
            {
                //money spent
                spent = spent + delta;
            }

            CommonEvents.GameMoneyChanged.Invoke(value);
        }
    }

    public int killed {
        get {
            return _killed;
        }
        set {
            _killed = value;
            EventDispatcher.instance.FireEvent(EventTypes.KilledCountChanged);
        }
    }

    public int built {
        get {
            return _built;
        }
        set {
            _built = value;
            EventDispatcher.instance.FireEvent(EventTypes.BuiltCountChanged);
        }
    }

    public int spent {
        get {
            return _spent;
        }
        set {
            _spent = value;
        }
    }

    public int award {
        get {
            return _award;
        }
        set {
            _award = value;
        }
    }

    public int score {
        get {
            // Money still held counts toward the score alongside kills, builds and spending.
            return killed + built + spent + money;
        }
    }

    public bool finished {
        get {
            return _finished;
        }
        set {
            _finished = value;
        }
    }

    /// <summary>
    /// Rebroadcasts current lives and money, for example after the copy constructor, which sets
    /// them silently.
    /// </summary>
    public void GenerateEvents()
    {
        CommonEvents.BaseHealthChanged.Invoke(lives);
        CommonEvents.GameMoneyChanged.Invoke(money);
    }
}
