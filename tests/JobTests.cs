/*
 * Drives the game's scripts through the static stub level and checks positions, light and collider
 * states and UI flags after set spans of game time. The constructor clears the level and builds a
 * shared set of objects: a character with body and controller, a camera whose seven views lie 10
 * units apart along x (so camera x 20 means view 2), the UI, and an emergency light. Each test
 * adds its own terminals, doors, beams or triggers, then alternates Level.Run with MoveTo jumps.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, then the rules they rest on; each builds the few objects it needs. The level is
// static, so these run one at a time.
public class JobTests {
	private readonly GameObject character;
	private readonly CameraMotion cameraMotion;
	private readonly UIController ui;
	private readonly PulsingLight emergency;

	public JobTests() {
		// Clearing first matters because objects, input, clock and the quit flag live in statics
		// and would otherwise carry over from the previous test.
		Level.Clear();
		character = Obj("MainCharacter", 0, true);
		character.AddComponent<Rigidbody2D>();
		character.AddComponent<MainCharacterController>();
		GameObject camera = Obj("MainCamera");
		camera.AddComponent<Camera>();
		cameraMotion = camera.AddComponent<CameraMotion>();
		cameraMotion.views = Enumerable.Range(0, 7).Select(i => new Vector3(10 * i, 0, -10)).ToArray();
		ui = Obj("Canvas").AddComponent<UIController>();
		ui.bubbleObj = Obj("Bubble");
		ui.bubbleText = ui.bubbleObj.AddComponent<Text>();
		ui.progressSlider = Obj("ProgressBar").AddComponent<Slider>();
		ui.finalCredits = Obj("Credits").AddComponent<Text>();
		ui.exitButton = Obj("ExitButton");
		GameObject light = Obj("EmergencyLight");
		light.AddComponent<Light>();
		emergency = light.AddComponent<PulsingLight>();
		emergency.pulsing = false;
	}

	[Fact]
	public void Walk() {
		// One second is 50 steps of 0.02 s; with vertical velocity 1 and full right input, the
		// test expects y at 1 and x just under 4.
		character.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);
		Input.SetAxis("Horizontal", 1);
		Level.Run(1);
		Assert.InRange(character.transform.position.x, 3.9f, 4);
		Assert.Equal(1, character.transform.position.y, 0.01f);

		// At height 31 the same held input is expected to leave x near 0.
		MoveTo(0, 31);
		Level.Run(1);
		Assert.InRange(character.transform.position.x, 0, 0.1f);
	}

	[Fact]
	public void EmergencyLightPulsesFromTheStartClampedToEight() {
		Level.Run(1);
		// Although pulsing was set false, intensity is expected to follow 1 + 0.5 sin(t), about
		// 1.42 at t = 1; an amplitude of 20 is expected to pin it at 8.
		Assert.Equal(1 + 0.5f * MathF.Sin(1), emergency.GetComponent<Light>().intensity, 0.001f);
		emergency.amplitude = 20;
		Level.Run(0.1f);
		Assert.Equal(8, emergency.GetComponent<Light>().intensity);
	}

	[Fact]
	public void BeamLiftsAndSwitches() {
		Beam beam = MakeBeam("Beam", 0, true), inactive = MakeBeam("Inactive", 50, false);
		Input.SetAxis("Horizontal", 1);
		Level.Run(1);
		// The 2 x 10 beam box at x 0 overlaps the character, which is expected to rise close to 3
		// while still reaching close to 4 along x.
		Assert.InRange(character.transform.position.y, 2.8f, 3);
		Assert.InRange(character.transform.position.x, 3.8f, 4);
		AssertOn(false, inactive);
		inactive.TurnOn();
		AssertOn(true, inactive);
		beam.TurnOff();
		AssertOn(false, beam);
	}

	[Fact]
	public void TerminalActivatesThenDeactivates() {
		MakeTerminal(out Door door, out Lamp lamp, out Beam beam);
		// After 1 s on the terminal the bar is expected at half, so activation takes about 2 s,
		// and the run to 2.1 s completes it.
		Level.Run(1);
		Assert.True(ui.progressSlider.gameObject.activeSelf);
		Assert.Equal(0.5f, ui.progressSlider.value, 0.02f);
		Level.Run(1.1f);
		Assert.False(ui.progressSlider.gameObject.activeSelf);
		Assert.False(door.GetComponent<BoxCollider2D>().enabled);
		Assert.True(lamp.GetComponent<Light>().enabled);
		AssertOn(true, beam);
		Level.Run(4);
		Assert.Equal(20, cameraMotion.transform.position.x, 0.01f);
		Assert.Equal(5, door.transform.position.z, 0.01f);

		// Stepping off for a few steps and back starts a second hold on the terminal, which is
		// expected to close the door and turn off the beam, while the lamp stays lit and the
		// camera stays put.
		MoveTo(50);
		Level.Run(0.1f);
		MoveTo(0);
		Level.Run(2.1f);
		Assert.True(door.GetComponent<BoxCollider2D>().enabled);
		Assert.True(lamp.GetComponent<Light>().enabled);
		AssertOn(false, beam);
		Level.Run(2);
		Assert.Equal(0, door.transform.position.z, 0.01f);
		Assert.Equal(20, cameraMotion.transform.position.x, 0.01f);
	}

	[Fact]
	public void LeavingATerminalEarlyCancels() {
		// Leaving after 1 s of the 2 s hold is expected to hide the bar and leave the door closed.
		MakeTerminal(out Door door, out _, out _);
		Level.Run(1);
		MoveTo(50);
		Level.Run(2);
		Assert.False(ui.progressSlider.gameObject.activeSelf);
		Assert.True(door.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void DoorSlidesOpenAndClosedAndIgnoresOpenWhileOpen() {
		Door door = MakeDoor();
		Level.Run(0.1f);
		door.Open();
		Assert.False(door.GetComponent<BoxCollider2D>().enabled);
		// About 0.76 s after Open the door is expected halfway, at z 2.5; a second Open while it
		// is open must not restart the slide.
		Level.Run(0.76f);
		Assert.Equal(2.5f, door.transform.position.z, 0.1f);
		Level.Run(1);
		door.Open();
		Level.Run(2);
		Assert.Equal(5, door.transform.position.z, 0.01f);
		door.Close();
		Assert.True(door.GetComponent<BoxCollider2D>().enabled);
		Level.Run(2);
		Assert.Equal(0, door.transform.position.z, 0.01f);
	}

	[Fact]
	public void CameraPansOnlyToAHigherView() {
		Level.Run(0);
		Assert.Equal(-10, cameraMotion.transform.position.z);
		cameraMotion.SetView(3);
		Level.Run(2);
		// After 2 s the pan to view 3 (x 30) is expected halfway, at x 15; asking for view 3
		// again, or for the lower view 1, leaves the camera at 30.
		Assert.Equal(15, cameraMotion.transform.position.x, 0.1f);
		Level.Run(2.1f);
		Assert.Equal(30, cameraMotion.transform.position.x);
		cameraMotion.SetView(3);
		cameraMotion.SetView(1);
		Level.Run(1);
		Assert.Equal(30, cameraMotion.transform.position.x);
	}

	[Fact]
	public void HintShowsOnceAndFollowsTheCharacter() {
		MessageTrigger sign = Obj("Sign", 0, true).AddComponent<MessageTrigger>();
		sign.messageText = "hello";
		sign.delay = 1;
		GameObject tutorial = Obj("Tutorial");
		Obj("Magic", 20, true).AddComponent<MessageTrigger>().messageText = "magic";
		Level.Run(0.5f);
		Assert.True(ui.bubbleObj.activeSelf);
		Assert.Equal("hello", ui.bubbleText.text);
		// With the camera at (0, 0, -10), one unit above the character maps to 300 + 60 = 360 with
		// z 0 - (-10) = 10; the bar sits one unit below, at 240.
		Assert.Equal(new Vector3(400, 360, 10), ui.bubbleObj.transform.position);
		Assert.Equal(new Vector3(400, 240, 10), ui.progressSlider.transform.position);
		// With a delay of 1, the bubble is expected gone 1.1 s in, while the tutorial stays active
		// until the magic message shows.
		Level.Run(0.6f);
		Assert.False(ui.bubbleObj.activeSelf);
		Assert.True(tutorial.activeSelf);

		MoveTo(20);
		Level.Run(0.1f);
		Assert.Equal("magic", ui.bubbleText.text);
		Assert.False(tutorial.activeSelf);
		MoveTo(0);
		Level.Run(0.1f);
		// Returning onto the sign is expected to keep the magic text, since the hint shows only
		// once.
		Assert.Equal("magic", ui.bubbleText.text);
	}

	[Fact]
	public void FinalLightsTheSceneAndRollsTheCredits() {
		GameObject bigLight = Obj("BigLight");
		bigLight.AddComponent<Light>();
		Obj("Final", 20, true).AddComponent<Final>();
		PulsingLight[] trees = Enumerable.Range(0, 2).Select(i => Obj("Tree")).Select(tree => {
			tree.tag = "TreeLight";
			tree.AddComponent<Light>().enabled = false;
			PulsingLight pulse = tree.AddComponent<PulsingLight>();
			pulse.pulsing = false;
			return pulse;
		}).ToArray();
		Level.Run(0.1f);
		Assert.False(bigLight.GetComponent<Light>().enabled);

		MoveTo(20);
		Level.Run(4);
		Assert.True(bigLight.GetComponent<Light>().enabled);
		Assert.All(trees, tree => Assert.True(tree.pulsing && tree.GetComponent<Light>().enabled && tree.amplitude == 4));
		Assert.True(ui.finalCredits.enabled);
		Assert.True(ui.exitButton.activeSelf);
		// Camera x 30 means view 3, and the later 60 means view 6.
		Assert.Equal(30, cameraMotion.transform.position.x, 0.2f);
		Level.Run(4.1f);
		Assert.Equal(60, cameraMotion.transform.position.x);
	}

	[Fact]
	public void EscapeQuits() {
		Level.Run(0.1f);
		Assert.False(Application.quit);
		Input.PressKey(KeyCode.Escape);
		// A run of 0.02 s is exactly one step, and the level clears pressed keys at the end of it.
		Level.Run(0.02f);
		Assert.True(Application.quit);
	}

	/// <summary>
	/// Boxes default to 1 x 1, so a boxed object at x 0 overlaps the character standing at x 0.
	/// </summary>
	private static GameObject Obj(string name, float x = 0, bool box = false) {
		var obj = new GameObject(name);
		obj.transform.position = new Vector3(x, 0, 0);
		if (box) obj.AddComponent<BoxCollider2D>();
		return obj;
	}

	private void MoveTo(float x, float y = 0) => character.transform.position = new Vector3(x, y, 0);

	private static Beam MakeBeam(string name, float x, bool activated) {
		GameObject obj = Obj(name, x, true);
		obj.GetComponent<BoxCollider2D>().size = new Vector2(2, 10);
		obj.AddComponent<Light>();
		Beam beam = obj.AddComponent<Beam>();
		beam.lightObj = obj;
		beam.activated = activated;
		return beam;
	}

	/// <summary>
	/// A beam counts as on only when its box and its light are both enabled, and as off only when
	/// both are disabled.
	/// </summary>
	private static void AssertOn(bool on, Beam beam) {
		Assert.Equal(on, beam.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(on, beam.GetComponent<Light>().enabled);
	}

	private static Door MakeDoor() => Obj("Door", 30, true).AddComponent<Door>();

	// A terminal under the character that opens a door, lights a lamp (off until then), turns on an
	// inactive beam and pans to view 2.
	private static void MakeTerminal(out Door door, out Lamp lamp, out Beam beam) {
		Terminal terminal = Obj("Terminal", 0, true).AddComponent<Terminal>();
		door = MakeDoor();
		GameObject lampObj = Obj("Lamp");
		lampObj.AddComponent<Light>();
		lamp = lampObj.AddComponent<Lamp>();
		lamp.activated = false;
		beam = MakeBeam("Beam", 40, false);
		(terminal.openDoor, terminal.closeDoor, terminal.lightOn, terminal.beamOn, terminal.beamOff, terminal.setView) =
			(new[] { door.gameObject }, new GameObject[0], new[] { lampObj }, new[] { beam.gameObject }, new GameObject[0], 2);
	}
}
