/*
 * Runs enemy waves. Each wave has Waves × EnemiesByWave enemies, spawned one at a time once
 * Interval passes CycleSpawn, with a random choice between the ground and air types.
 * TotalSpawnEnemies counts the spawns left, while TotalEnemiesByWave counts enemies not yet
 * destroyed and is decremented by EnemyController. When that count reaches zero, new speeds are
 * drawn, the next wave starts and its number is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts {
    class SpawnEnemyController : MonoBehaviour {
        public int Waves;
        public int EnemiesByWave = 2;
        public int TotalEnemiesByWave = 0;
        public int TotalSpawnEnemies = 0;
        public float IntervalSpawn = .2f;
        public float CycleSpawn = 3f;
        public float Interval = 0f;
        public float GroundEnemySpeed = 0f;
        public float GroundEnemySpeedC = .5f;
        public float GroundEnemySpeedMin = .2f;
        public float GroundEnemySpeedMax = .7f;
        public float GroundAirEnemySpeed = 0f;
        public float GroundAirEnemySpeedC = .1f;
        public float GroundAirEnemySpeedMin = 1f;
        public float GroundAirEnemySpeedMax = .5f;

        public GameObject GroundEnemy;
        public Transform SpawnPoint;
        public GameObject GroundAirEnemy;
        public Transform AirSpawnPoint;

        // Use this for initialization
        void Start() {
            Waves = 1;
            InitEnemys();
            ResetVelocity();
        }

        // Update is called once per frame
        void Update() {
            FrequencyEnemys();
        }

        /// <summary>
        /// Writes the stats onto the GroundEnemy template before cloning it, so the new enemy
        /// starts with these values and the current speed.
        /// </summary>
        void SpawnGroudEnemy() {
            GroundEnemy.GetComponent<EnemyController>().CanAttack = true;
            GroundEnemy.GetComponent<EnemyController>().MoveSpeed = GroundEnemySpeed;
            GroundEnemy.GetComponent<EnemyController>().AttackDamge = 1;
            GroundEnemy.GetComponent<EnemyController>().Hp = 3;
            Instantiate(GroundEnemy, SpawnPoint.position, SpawnPoint.rotation);
        }

        void SpawnGroudAirEnemy() {
            GroundAirEnemy.GetComponent<EnemyController>().CanAttack = true;
            GroundAirEnemy.GetComponent<EnemyController>().MoveSpeed = GroundAirEnemySpeed;
            GroundAirEnemy.GetComponent<EnemyController>().AttackDamge = 1;
            GroundAirEnemy.GetComponent<EnemyController>().Hp = 1;
            Instantiate(GroundAirEnemy, AirSpawnPoint.position, AirSpawnPoint.rotation);
        }
        void InitEnemys() {
            // Wave 3 with EnemiesByWave 2 gives 6 enemies. CycleSpawn drops by IntervalSpawn until
            // it is no longer above 0.6, so even the first wave uses 2.8 s.
            TotalEnemiesByWave = TotalSpawnEnemies = Waves * EnemiesByWave;
            if (CycleSpawn > .6f) CycleSpawn -= IntervalSpawn;
        }

        void FrequencyEnemys() {
            if (TotalEnemiesByWave > 0) {
                if (TotalSpawnEnemies > 0 && Interval > CycleSpawn) {
                    // Integer Random.Range excludes 10 and gives 1 to 9: the four even values pick
                    // the air enemy, and the five odd ones pick the ground enemy.
                    var rand = Random.Range(1, 10);
                    if (rand % 2 == 0)
                        SpawnGroudAirEnemy();
                    else
                        SpawnGroudEnemy();
                    Interval = 0;
                    TotalSpawnEnemies--;
                }
                Interval += Time.deltaTime;
            } else {
                // Runs before NextWave raises Waves, so the new speeds use the finished wave's
                // number.
                ResetVelocity();
                NextWave();
            }
        }

        void ResetVelocity() {
            // Speed grows with Waves plus a random part: at Waves 2, ground speed is 0.5 × 2 plus
            // 0.2 to 0.7, that is 1.2 to 1.7.
            GroundEnemySpeed = GroundEnemySpeedC * Waves + Random.Range(GroundEnemySpeedMin, GroundEnemySpeedMax);
            GroundAirEnemySpeed = GroundAirEnemySpeedC * Waves + Random.Range(GroundAirEnemySpeedMin, GroundAirEnemySpeedMax);
        }

        void NextWave() {
            Waves++;
            InitEnemys();
            var textComponent = GameObject.Find("Waves").GetComponent<Text>();
            textComponent.text = $"Wave: {Waves}";
        }
    }
}
