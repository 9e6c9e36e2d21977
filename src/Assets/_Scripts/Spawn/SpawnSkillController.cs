/*
 * Lets the player cast two skills by double-tapping keys: Z places the ground skill and X places
 * the air skill, at the marker for the tile chosen in TileSelectController. Each skill counts key
 * presses inside a combo window. On the last required press it configures the skill template's
 * SkillController, clones it at TriggerMarkN or AirTriggerMarkN, and enters a cooldown shown in a
 * text object. Ground and GroundAir run the same logic each frame over separate fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets._Scripts {
    class SpawnSkillController : MonoBehaviour {
        /// <summary>
        /// Only MaxPressToUseGroundSkill gets 2 here; the press counter starts at 0.
        /// </summary>
        public int PressToUseGroundSkill, MaxPressToUseGroundSkill = 2;
        public float GroundSkillCountDown = 5;
        /// <summary>
        /// Full cooldown length, saved in Start so the countdown can be restored after each use.
        /// </summary>
        private float _groundSkillCountDown;
        public float ComboGroundSkill = 0f;
        public float ComboGroundSkillTimeOut = 2;

        public bool IsUsingGroudSkill;
        public GameObject GroundSkill;
        public int GroundSkillDamage = 2;
        public float GroundSkillDestroyTime = 3f;
        public float GroundSkillDamageTickSpeed = 1f;

        public bool IsComboGroundSkill;

        public AudioClip GroundSkillPrepareSound;

        public int PressToUseGroundAirSkill, MaxPressToUseGroundAirSkill = 2;
        public float GroundAirSkillCountDown = 5;
        private float _groundAirSkillCountDown;
        public float ComboAirSkill = 0f;
        public float ComboAirSkillTimeOut = 2;

        public bool IsUsingGroudAirSkill;
        public GameObject GroundAirSkill;
        public int GroundAirSkillDamage = 5;
        public float GroundAirSkillDestroyTime = 3f;
        public float GroundAirSkillDamageTickSpeed = 1f;

        public bool IsComboAirSkill;

        public AudioClip GroundAirSkillPrepareSound;

        public AudioSource AudioSourceToPlay;

        void Start() {
            AudioSourceToPlay = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
            _groundSkillCountDown = GroundSkillCountDown;
            _groundAirSkillCountDown = GroundAirSkillCountDown;
        }

        // Update is called once per frame
        void Update() {
            Ground();
            GroundAir();
        }

        private void Ground() {
            var uiSkillCountDown = GameObject.Find("CountCoolDown").GetComponent<Text>();
            // While the skill cools down, key presses are ignored. The rounded countdown is shown
            // and ends at 1 rather than 0, so the default 5 gives about 4 s.
            if (IsUsingGroudSkill) {
                GroundSkillCountDown -= Time.deltaTime;
                uiSkillCountDown.text = Mathf.Round(GroundSkillCountDown).ToString();


                // Both checks pass in the same frame once the value falls under 1, which hides the
                // text and ends the cooldown.
                if (GroundSkillCountDown < 1) {
                    uiSkillCountDown.text = "";
                    uiSkillCountDown.enabled = false;
                }
                if (GroundSkillCountDown <= 1) {
                    IsUsingGroudSkill = false;
                    GroundSkillCountDown = _groundSkillCountDown;
                }

            } else {
                // Re-enables the text that was hidden when the cooldown ended.
                uiSkillCountDown.enabled = true;
                if ((Input.GetKeyDown(KeyCode.Z))) {
                    if (PressToUseGroundSkill < MaxPressToUseGroundSkill) {
                        // The countdown is at full length whenever the skill is not cooling down,
                        // because the cooldown branch restores it.
                        if (GroundSkillCountDown >= _groundSkillCountDown) {
                            PressToUseGroundSkill++;                            
                            AudioSourceToPlay.PlayOneShot(GroundSkillPrepareSound);
                        }

                        // The first press opens the combo window; with the defaults, a second Z
                        // within about 2 s casts the skill.
                        if (!IsComboGroundSkill) {
                            IsComboGroundSkill = true;
                        }
                    }
                }
                // Procura ComboGroundSkill segundos para realizar outra combinação>
                if (ComboGroundSkillTimeOut < ComboGroundSkill) {
                    ComboGroundSkill = 0;
                    PressToUseGroundSkill = 0;
                    IsComboGroundSkill = false;
                }

                // The timeout check runs before the timer grows. Combo state is not cleared on
                // cast, so after a cooldown the timer resumes where it stopped.
                if (IsComboGroundSkill) {
                    ComboGroundSkill += Time.deltaTime;
                }

                if (PressToUseGroundSkill == MaxPressToUseGroundSkill) {
                    PressToUseGroundSkill = 0;
                    IsUsingGroudSkill = true;
                    // Sets fields on the GroundSkill template before cloning it, so the new skill
                    // area gets this damage, lifetime and tick.
                    GroundSkill.GetComponent<SkillController>().Damage = GroundSkillDamage;
                    GroundSkill.GetComponent<SkillController>().DestroyTime = GroundSkillDestroyTime;
                    GroundSkill.GetComponent<SkillController>().DamageTickSpeed = GroundSkillDamageTickSpeed;
                    // CurrentTile is zero-based, so tile 0 maps to TriggerMark1.
                    var curIndex = GameObject.Find("Player").GetComponent<TileSelectController>().CurrentTile + 1;
                    var triggerName = $"TriggerMark{curIndex}";
                    Instantiate(GroundSkill, GameObject.Find(triggerName).transform.position, GameObject.Find(triggerName).transform.rotation);
                }
            }
        }

        /// <summary>
        /// Mirrors Ground with the X key, the CountAirCoolDown text, the air fields and the
        /// AirTriggerMark objects; the default air damage is 5 instead of 2.
        /// </summary>
        private void GroundAir() {
            var uiSkillCountDown = GameObject.Find("CountAirCoolDown").GetComponent<Text>();
            if (IsUsingGroudAirSkill) {
                GroundAirSkillCountDown -= Time.deltaTime;
                uiSkillCountDown.text = Mathf.Round(GroundAirSkillCountDown).ToString();


                if (GroundAirSkillCountDown < 1) {
                    uiSkillCountDown.text = "";
                    uiSkillCountDown.enabled = false;
                }
                if (GroundAirSkillCountDown <= 1) {
                    IsUsingGroudAirSkill = false;
                    GroundAirSkillCountDown = _groundAirSkillCountDown;
                }

            } else {
                uiSkillCountDown.enabled = true;
                if ((Input.GetKeyDown(KeyCode.X))) {
                    if (PressToUseGroundAirSkill < MaxPressToUseGroundAirSkill) {
                        if (GroundAirSkillCountDown >= _groundAirSkillCountDown) {
                            PressToUseGroundAirSkill++;
                            AudioSourceToPlay.PlayOneShot(GroundAirSkillPrepareSound);
                        }

                        if (!IsComboAirSkill) {
                            IsComboAirSkill = true;
                        }
                    }
                }
                // Procura ComboAirSkill segundos para realizar outra combinação>
                if (ComboAirSkillTimeOut < ComboAirSkill) {
                    ComboAirSkill = 0;
                    PressToUseGroundAirSkill = 0;
                    IsComboAirSkill = false;
                }

                if (IsComboAirSkill) {
                    ComboAirSkill += Time.deltaTime;
                }

                // With the default of 2 presses, a second X within the window casts the skill and
                // starts the cooldown.
                if (PressToUseGroundAirSkill == MaxPressToUseGroundAirSkill) {
                    PressToUseGroundAirSkill = 0;
                    IsUsingGroudAirSkill = true;
                    GroundAirSkill.GetComponent<SkillController>().Damage = GroundAirSkillDamage;
                    GroundAirSkill.GetComponent<SkillController>().DestroyTime = GroundAirSkillDestroyTime;
                    GroundAirSkill.GetComponent<SkillController>().DamageTickSpeed = GroundAirSkillDamageTickSpeed;
                    // Uses the same tile index as the ground skill, so tile 0 maps to
                    // AirTriggerMark1.
                    var curIndex = GameObject.Find("Player").GetComponent<TileSelectController>().CurrentTile + 1;
                    var triggerName = $"AirTriggerMark{curIndex}";
                    // Writes the marker and template names to the Unity console.
                    print(triggerName);
                    print(GroundAirSkill.name);
                    Instantiate(GroundAirSkill, GameObject.Find(triggerName).transform.position, GameObject.Find(triggerName).transform.rotation);
                }
            }
        }

    }
}
