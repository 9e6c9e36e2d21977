/*
 * Hurts enemies inside a skill area's trigger and removes the area after DestroyTime seconds. One
 * hit lands first. DamageTickSpeed then counts down once per physics step and re-arms the damage
 * when it reaches zero, restoring the value saved in Start.
 */
using UnityEngine;

namespace Assets._Scripts {
    class SkillController : MonoBehaviour {
        public int Damage;
        public float DestroyTime;
        public float DamageTickSpeed = 1f;

        private float _damageTickSpeed;
        private float _lastTickTime;

        public bool CanAaplyDamage;

        void Start() {
            _damageTickSpeed = DamageTickSpeed;
            CanAaplyDamage = true;
        }

        // Update is called once per frame
        public void Update() {
            DestroyTime -= Time.deltaTime;
            if (DestroyTime <= 0) {
                Destroy(gameObject);
            }
        }

        public void OnTriggerStay2D(Collider2D hit) {
            if (hit.gameObject.tag == "Enemy") {
                if (CanAaplyDamage) {
                    // Damage lands only while the tick value is at least 1; with a 1 s tick and
                    // Damage 2, a 3-Hp enemy needs two hits about a second apart.
                    if (DamageTickSpeed >= 1) {
                        var enemy = hit.GetComponent<EnemyController>();
                        if (enemy.CanTakeDamage) {                           
                            enemy.Hp -= Damage;
                            // CanAaplyDamage is shared by every enemy in the trigger, so each tick
                            // hurts one enemy.
                            CanAaplyDamage = false;
                        }
                    }
                }

                // OnTriggerStay2D fires once for each overlapping collider, so the fixedTime check
                // keeps several enemies from speeding up the countdown.
                if (!CanAaplyDamage && _lastTickTime != Time.fixedTime) {
                    _lastTickTime = Time.fixedTime;
                    DamageTickSpeed -= Time.deltaTime;
                }

                if (DamageTickSpeed <= 0) {
                    DamageTickSpeed = _damageTickSpeed;
                    CanAaplyDamage = true;                    
                }
            }
        }
    }
}
