/*
 * Moves an enemy left at MoveSpeed, lets it strike the object named Totem once on contact, and
 * removes it after a death countdown. Skill objects lower Hp from outside. When Hp reaches zero,
 * or after its single attack, Update plays the death sound once, starts the death animation and
 * runs WaitToDie down. On removal it decrements the spawner's TotalEnemiesByWave, which is how the
 * spawner learns that a wave is cleared.
 */
using UnityEngine;

namespace Assets._Scripts {
    class EnemyController : MonoBehaviour {
        public int Hp;
        public int AttackDamge = 1;
        public float WaitToAttack = 2f;
        public float WaitToDie = 2f;

        public float MoveSpeed;
        private Vector3 _velocity = Vector3.zero;
        private float _attackCd;

        public bool CanAttack;
        public bool CanDie;
        public AudioSource AudioSourceToPlay;
        public AudioClip DieSound;

        private Animator _anim;
        /// <summary>
        /// Limits the death sound to one play across both death paths below.
        /// </summary>
        private bool _playOnce;

        public bool CanTakeDamage;

        void Start() {
            // Objects on layer 8 no longer collide with one another.
            Physics2D.IgnoreLayerCollision(8, 8);

            _anim = this.gameObject.GetComponent<Animator>();
            AudioSourceToPlay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();

            CanAttack = true;
            CanTakeDamage = true;
        }

        void Update() {
            // Horizontal speed is rewritten every frame, so setting MoveSpeed to 0 halts the enemy
            // while its vertical velocity is kept.
            GetComponent<Rigidbody2D>().velocity = new Vector2(-1f * MoveSpeed, GetComponent<Rigidbody2D>().velocity.y);
            
            if (Hp  <= 0) {
                MoveSpeed = 0;
                if (!_playOnce) {
                    AudioSourceToPlay.PlayOneShot(DieSound);
                    _playOnce = true;
                }
                CanDie = true;
            }

            // An enemy killed before attacking plays its death animation and is removed WaitToDie
            // seconds later, 2 s by default.
            if (CanAttack && CanDie) {
                MoveSpeed = 0;
                _anim.SetBool("CanDie", true);
                WaitToDie -= Time.deltaTime;
            }
            
            // After attacking (CanAttack false, CanDie true) the enemy lingers: with the default 2
            // s WaitToAttack and 2 s WaitToDie it is destroyed about 4 s after the hit.
            if (!CanAttack && CanDie) {
                WaitToAttack -= Time.deltaTime;
            }

            if (WaitToAttack <= 0) {
                MoveSpeed = 0;
                if (!_playOnce){
                    AudioSourceToPlay.PlayOneShot(DieSound);
                    _playOnce = true;
                }
                _anim.SetBool("CanDie", true);
                WaitToDie -= Time.deltaTime;
            }
            
            if (WaitToDie <= 0) {
                GameObject.Find("SpawnController").GetComponent<SpawnEnemyController>().TotalEnemiesByWave--;
                Destroy(gameObject);
            }
        }

        void OnCollisionStay2D(Collision2D hit) {
            if (hit.gameObject.name == "Totem") {
                if (CanAttack) {
                    MoveSpeed = 0;
                    _anim.SetBool("CanAttack", true);
                    // Attacking makes the enemy immune to skills, since SkillController checks
                    // CanTakeDamage.
                    CanTakeDamage = false;
                    hit.gameObject.GetComponent<TotemController>().Hp -= AttackDamge;
                    hit.gameObject.transform.position = new Vector3(hit.gameObject.transform.position.x,
                        hit.gameObject.transform.position.y - .3f, hit.gameObject.transform.position.z);
                    // Clearing CanAttack limits each enemy to one hit; a 10-Hp totem hit with
                    // AttackDamge 1 falls after ten hits.
                    CanAttack = false;
                    CanDie = true;
                }
            }
        }
    }
}
