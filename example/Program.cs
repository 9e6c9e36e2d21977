// The host's part: loads "Main" and runs one frame a line of standard input, with the names of the keys
// pressed in it (KeyCode names), or N frames with no key for a number N; then prints what the player sees.
using System;
using System.Linq;
using Assets._Scripts;
using UnityEngine;
using UnityEngine.UI;

// Each load runs the builder again, so a scene always starts from fresh objects.
Scenes.Register();
Engine.Load("Main");
string line;
while (!Engine.Quit && (line = Console.ReadLine()) != null) {
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A lone number runs that many frames with no key. An empty line has no words and runs one
    // frame with no key.
    if (words.Length == 1 && int.TryParse(words[0], out var frames)) {
        for (int i = 0; i < frames && !Engine.Quit; i++) Engine.Frame();
    } else {
        // A line with any name that is not a KeyCode runs no frame and prints no view.
        var unknown = words.FirstOrDefault(w => !Enum.GetNames<KeyCode>().Contains(w));
        if (unknown != null) {
            Console.Error.WriteLine($"unknown key: {unknown}");
            continue;
        }
        Engine.Frame(words.Select(Enum.Parse<KeyCode>).ToArray());
    }
    Console.WriteLine(Show());
}

static string Show() {
    string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    switch (Engine.Scene) {
        case "Main":
            // The selected arrow is the white one; if none is white, First throws.
            var arrow = Enumerable.Range(1, 3).First(i => GameObject.Find($"Arrow{i}").GetComponent<Image>().color == Color.white);
            return $"Main: arrow {arrow}";
        case "Game":
            var things = Engine.Objects.Where(o => o.GetComponent<EnemyController>() != null || o.GetComponent<SkillController>() != null)
                .Select(o => $"{o.name} x={o.transform.position.x:0.00}" + (o.GetComponent<EnemyController>() is { } e ? $" Hp={e.Hp}" : ""));
            return $"Game: {Text("Waves")} | cool-down '{Text("CountCoolDown")}' air '{Text("CountAirCoolDown")}'"
                + $" | tile {GameObject.Find("Player").GetComponent<TileSelectController>().CurrentTile}"
                + $" | totem Hp {GameObject.Find("Totem").GetComponent<TotemController>().Hp} | " + string.Join(", ", things);
        default:
            return Engine.Scene;
    }
}
