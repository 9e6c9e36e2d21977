/*
 * Keeps a selected tile index from 0 to MaxDisplayTile − 1, moved by the Left and Right arrows,
 * and shows only the matching child sprite of TilesContainer. SpawnSkillController reads
 * CurrentTile to place skills.
 */
using UnityEngine;

namespace Assets._Scripts {
    public class TileSelectController : MonoBehaviour {

        public GameObject TilesContainer;
        public int CurrentTile;
        public int MaxDisplayTile = 4;

        private SpriteRenderer[] _tilesRender;

        // Use this for initialization
        void Start() {
            _tilesRender = TilesContainer.GetComponentsInChildren<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update() {
            SelectTile();
        }

        private void SelectTile() {
            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                // Clamps at the ends: with MaxDisplayTile 4, Right at tile 3 does nothing.
                if (CurrentTile < MaxDisplayTile - 1) {
                    CurrentTile++;
                }
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                if (CurrentTile > 0) {
                    CurrentTile--;
                }
            }

            for (int i = 0; i < _tilesRender.Length; i++) {
                // Renderers are matched by their order in the GetComponentsInChildren result.
                _tilesRender[i].enabled = i == CurrentTile;
            }
        }

    }
}
