/*
 * Runs the title menu from the keyboard: Up and Down move a wrapping selection over three entries,
 * and Return or Space opens the selected one. A dictionary keeps one entry flagged true, and that
 * flag decides the action. CurrentIndex separately drives the highlight of the arrow images named
 * Arrow1 to Arrow3.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuSelectionController : MonoBehaviour {
    enum MenuItem {
        Start, Credits, Exit
    }

    private int lastMenuIndex = 0;
    public int CurrentIndex = 0;

    /// <summary>
    /// Start and each arrow key clear the flags and then set one, so a single value is true.
    /// </summary>
    IDictionary<MenuItem, bool> menus;

	// Use this for initialization
	void Start () {
        menus = new Dictionary<MenuItem, bool>();
        menus.Add(MenuItem.Start, false);
        menus.Add(MenuItem.Credits, false);
        menus.Add(MenuItem.Exit, false);
        menus[menus.Keys.ElementAt(InitialMenuIndex)] = true;
        // With three entries this is 2, the highest valid index.
        lastMenuIndex = menus.Keys.Count - 1;
    }

    public int InitialMenuIndex = 0;
	
	// Update is called once per frame
	void Update () {
        MenuItemChange();
	}

    private void MenuItemChange() {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
            // If no flag were true, FirstOrDefault would return a default pair whose Key is
            // MenuItem.Start, so the Game scene would load.
            var activeItem = menus.Where(_ => _.Value).FirstOrDefault();
            switch (activeItem.Key) {
                case MenuItem.Start:
                    SceneManager.LoadScene("Game");
                    break;
                case MenuItem.Credits:
                    SceneManager.LoadScene("Credits");
                    break;
                case MenuItem.Exit:
                    Application.Quit();
                    break;

            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            var menuItemList = menus.Keys.ToList();
            menuItemList.ForEach(i => menus[i] = false);
            // Wraps from the last entry to the first: at CurrentIndex 2, Down selects index 0.
            if (CurrentIndex + 1 > lastMenuIndex) {
                CurrentIndex = 0;
                menus[menus.Keys.ElementAt(0)] = true;
            } else {
                CurrentIndex++;
                menus[menus.Keys.ElementAt(CurrentIndex)] = true;
            }                
        }
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            var menuItemList = menus.Keys.ToList();
            menuItemList.ForEach(i => menus[i] = false);
            // Up from index 0 wraps to lastMenuIndex, which is 2.
            if (CurrentIndex - 1 < 0) {
                CurrentIndex = lastMenuIndex;
                menus[menus.Keys.ElementAt(lastMenuIndex)] = true;
            } else {
                CurrentIndex--;
                menus[menus.Keys.ElementAt(CurrentIndex)] = true;
            }
        }

        // The arrows are looked up by name every frame; index 0 maps to Arrow1, and only the arrow
        // at CurrentIndex is white.
        for (int i = 0; i <= lastMenuIndex; ++i) {
            var selector = GameObject.Find($"Arrow{i+1}").GetComponent<Image>();
            if (i == CurrentIndex)
                selector.color = Color.white;
            else
                selector.color = Color.black;
        }
    }
}
