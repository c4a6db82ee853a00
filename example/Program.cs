// The start: builds the level in code, as its scene would hold it, and plays it from typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Invariant culture makes every number Screen prints use a dot, and makes float.TryParse read
// typed seconds such as "1.5" the same way on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Its Rigidbody2D makes the character the one object here whose box overlaps are reported, because
// the level only pairs boxes where at least one side has a body.
GameObject character = Obj("MainCharacter", 0, 0, 1, 1);
character.AddComponent<Rigidbody2D>();
character.AddComponent<MainCharacterController>();

GameObject camera = Obj("MainCamera");
camera.AddComponent<Camera>();
// Terminals pick views by index into this array, so setView 2 means (4, 0, -10) and setView 1
// means (-4, 0, -10).
camera.AddComponent<CameraMotion>().views = new[] {
	new Vector3(0, 0, -10), new Vector3(-4, 0, -10), new Vector3(4, 0, -10), new Vector3(4, 10, -10),
	new Vector3(8, 10, -10), new Vector3(8, 20, -10), new Vector3(8, 30, -10) };

UIController ui = Obj("Canvas").AddComponent<UIController>();
ui.bubbleObj = Obj("Bubble");
ui.bubbleText = ui.bubbleObj.AddComponent<Text>();
ui.progressSlider = Obj("ProgressBar").AddComponent<Slider>();
ui.finalCredits = Obj("Credits").AddComponent<Text>();
ui.finalCredits.text = "Thanks for playing";
ui.exitButton = Obj("ExitButton");

GameObject tutorial = Obj("Tutorial");
Message("Hint", 2, "Stand on a terminal to use it");
Message("Magic", -2, "Light shows the way");

GameObject door = Obj("Door1", 6, 0, 1, 4);
door.AddComponent<Door>();
// Zero width gives these lamps no trigger box, so they are only lights.
GameObject lamp1 = Lit("Lamp1", 4, 3, 0, 0), lamp2 = Lit("Lamp2", -4, 3, 0, 0);
lamp1.AddComponent<Lamp>().activated = lamp2.AddComponent<Lamp>().activated = false;
// Beam2 is 2 wide and 80 tall, centred at (8, 20), so its box spans y -20 to 60.
GameObject beam1 = Lit("Beam1", -8, 0, 2, 4), beam2 = Lit("Beam2", 8, 20, 2, 80);
beam1.AddComponent<Beam>().lightObj = beam1;
Beam lift = beam2.AddComponent<Beam>();
lift.lightObj = beam2;
lift.activated = false;

// Terminal1 at x 4 opens Door1, lights Lamp1, turns on Beam2 and picks view 2; Terminal2 at x -4
// closes Door1, lights Lamp2, turns off Beam1 and picks view 1.
Terminal first = Obj("Terminal1", 4, 0, 1, 1).AddComponent<Terminal>();
(first.openDoor, first.closeDoor, first.lightOn, first.beamOn, first.beamOff, first.setView) = (new[] { door }, new GameObject[0], new[] { lamp1 }, new[] { beam2 }, new GameObject[0], 2);
Terminal second = Obj("Terminal2", -4, 0, 1, 1).AddComponent<Terminal>();
(second.openDoor, second.closeDoor, second.lightOn, second.beamOn, second.beamOff, second.setView) = (new GameObject[0], new[] { door }, new[] { lamp2 }, new GameObject[0], new[] { beam1 }, 1);

Obj("Final", 8, 32, 4, 4).AddComponent<Final>();
// Order matters here: index 0 is the emergency light that gets a pulse, and everything after the
// first six is a tree light.
GameObject[] lights = { Lit("EmergencyLight", -2, 4, 0, 0), Lit("BigLight", 0, 20, 0, 0), lamp1, lamp2, beam1, beam2,
	Lit("TreeLight1", 6, 30, 0, 0), Lit("TreeLight2", 10, 30, 0, 0) };
lights[0].AddComponent<PulsingLight>();
foreach (GameObject tree in lights.Skip(6)) {
	tree.tag = "TreeLight";
	tree.GetComponent<Light>().enabled = false;
	tree.AddComponent<PulsingLight>().pulsing = false;
}

// Running zero seconds sends Awake and Start without a single step, so the first printed line
// shows the level as it begins.
Level.Run(0);
Console.WriteLine(Screen());
string command;
while (!Application.quit && (command = Console.ReadLine()) != null) {
	string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float seconds = 0;
	// A timed command needs exactly two words with a number second; Level.Run rounds the seconds
	// to 0.02 s steps, so "right 1.5" plays 75 steps.
	bool timed = words.Length == 2 && float.TryParse(words[1], out seconds);
	switch (words.FirstOrDefault()) {
		case "left" when timed: Hold(-1, seconds); break;
		case "right" when timed: Hold(1, seconds); break;
		case "wait" when timed: Hold(0, seconds); break;
		// The press lasts only for the next step, so exactly one 0.02 s step is run, with the axis
		// released.
		case "escape": Input.PressKey(KeyCode.Escape); Hold(0, 0.02f); break;
		case "exit": if (ui.exitButton.activeSelf) ui.GameExit(); break;
		// Continue skips printing the screen after an unknown or malformed command.
		default: Console.WriteLine("commands: left S, right S, wait S (S seconds), escape, exit"); continue;
	}
	Console.WriteLine(Screen());
}
Console.WriteLine(Application.quit ? "The game quit." : "End of input.");

// The axis stays held after the run ends, but every timed command sets it again first.
void Hold(float axis, float seconds) {
	Input.SetAxis("Horizontal", axis);
	Level.Run(seconds);
}

// One line of what the screen shows.
string Screen() {
	string line = $"t {Time.time:0.00} | character {At(character)} | camera {At(camera)}";
	if (ui.bubbleObj.activeSelf) line += $" | bubble \"{ui.bubbleText.text}\"";
	if (ui.progressSlider.gameObject.activeSelf) line += $" | bar {ui.progressSlider.value:0.00}";
	// Door1's z is shown because the door moves along z; only enabled lights are listed.
	line += $" | Door1 z {door.transform.position.z:0.00} | lit "
		+ string.Join(", ", lights.Select(o => o.GetComponent<Light>()).Where(l => l.enabled).Select(l => $"{l.gameObject.name} {l.intensity:0.00}"));
	if (tutorial.activeSelf) line += " | tutorial";
	if (ui.finalCredits.enabled) line += $" | credits \"{ui.finalCredits.text}\"";
	if (ui.exitButton.activeSelf) line += " | exit button";
	return line;
}

string At(GameObject obj) => $"({obj.transform.position.x:0.00}, {obj.transform.position.y:0.00})";

// An object at x, y; a width above zero gives it a trigger box of that size.
GameObject Obj(string name, float x = 0, float y = 0, float width = 0, float height = 0) {
	var obj = new GameObject(name);
	obj.transform.position = new Vector3(x, y, 0);
	if (width > 0) obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	return obj;
}

GameObject Lit(string name, float x, float y, float width, float height) {
	GameObject obj = Obj(name, x, y, width, height);
	obj.AddComponent<Light>();
	return obj;
}

void Message(string name, float x, string text) {
	MessageTrigger trigger = Obj(name, x, 0, 1, 1).AddComponent<MessageTrigger>();
	trigger.messageText = text;
}
