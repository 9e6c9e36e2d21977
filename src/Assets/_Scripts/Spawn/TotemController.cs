/*
 * Tracks the totem's Hp, which enemies lower on contact. At zero it shows Game Over and stops the
 * enemy spawner, then loads the Main scene after _gameOver seconds, 2 by default.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Assets._Scripts {
    class TotemController : MonoBehaviour {
        public int Hp = 10;

        public float _gameOver = 2f;

        // Update is called once per frame
        void Update() {
            if (Hp <= 0) {
                var textComponent = GameObject.Find("Waves").GetComponent<Text>();
                textComponent.text = "Game Over!";
                var spawn = GameObject.Find("SpawnController").GetComponent<SpawnEnemyController>();
                // Disabling the spawner stops its Update, so no new wave overwrites the Game Over
                // text.
                spawn.enabled = false;
                _gameOver -= Time.deltaTime;
            }

            if (_gameOver <= 0) {
                SceneManager.LoadScene("Main");
            }
        }
    }
}
