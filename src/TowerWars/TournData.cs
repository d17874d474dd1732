/*
 * Holds survival-mode tuning read by TournXMLReader: enemy count, frequency and health
 * adjustments, per-unit parameters and a health factor for each wave.
 */
using System.Collections.Generic;

using TowerWars.Enums;

namespace TowerWars
{
    class TournData
    {
        public float enemyFrequeceMultiplier;
        public float enemyHealthDelta;
        public int enemyCountDelta;
        /// <summary>
        /// Indexed by wave id, so ids 0 to 101 fit; waves not given in the XML stay at 0.
        /// </summary>
        public float[] waveFactorHealth = new float[102];
        public class UnitParam
        {
            public EnemyType type;
            public float deltaTime;
            public int count;
            public float factorHealth;
        }
        public List<UnitParam> unitParams = new List<UnitParam>();
    }
}
