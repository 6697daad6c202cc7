/*
 * Plays the game end to end through Levels.Main with typed console commands, then checks the scene
 * through Player.objects. start seeds the stub Random with 7 so crowds and king lines repeat,
 * redirects the console so the commands are fed in and the printed screens are caught, and runs
 * Main, which returns once the input runs out. Later play calls keep going in that same scene,
 * because Player keeps its state in statics. Parallel runs are turned off for the assembly, since
 * the console, the object list and Random are shared statics.
 */
using UnityEngine;
using Xunit;
using System.Collections.Generic;
using System.IO;
using System.Linq;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the player does, each starting its level through Levels.Main as the program does
/// and playing typed commands, then the rules those rest on.
/// </summary>
public class GameTests {
	/// <summary>
	/// Holds the screen printed after the first frame, plus one screen or one not understood line
	/// for each command.
	/// </summary>
	string output;

	/// <summary>
	/// With no args Main loads ThroneRoom; the commands are played before this returns.
	/// </summary>
	void start(string commands, params string[] args) {
		Random.seed = 7;
		System.Console.SetIn(new StringReader(commands));
		StringWriter writer = new StringWriter();
		System.Console.SetOut(writer);
		Levels.Main(args);
		output = writer.ToString();
	}

	/// <summary>
	/// This plays frames on the current scene without printing anything; it fails if the command
	/// was not understood.
	/// </summary>
	static void play(string command) {
		Assert.True(Player.play(command));
	}

	/// <summary>
	/// Only active objects count, so inactive blueprints such as the guest and ball templates are
	/// left out; find throws unless exactly one matches.
	/// </summary>
	static List<T> all<T>() where T : Component {
		return Player.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
	}

	static T find<T>() where T : Component {
		return all<T>().Single();
	}

	/// <summary>Puts living guests just in front of the wizard, standing still, and fires at them.</summary>
	static List<Bystander> shootGuests(int count) {
		// Every chosen guest is put on the same spot, 0.3 in front of the wizard when he faces
		// right.
		List<Bystander> guests = all<Bystander>().Where(b => b.alive).Take(count).ToList();
		foreach(Bystander guest in guests) {
			guest.transform.position = find<Avatar>().transform.position + new Vector3(0.3f, 0, 0);
			guest.rigidbody2D.velocity = Vector2.zero;
			guest.changeSpeedThreshold = 0;
		}
		// A ball 0.05 wide hits a guest 0.1 wide once their centres are within 0.075; moving 0.04
		// a frame from 0.08 ahead, it closes the 0.145 gap in four frames, within the 12 frames
		// played here.
		play("space");
		play("10");
		return guests;
	}

	void startRoundThree() {
		start("space");
		shootGuests(1);
		// 150 frames is 3 seconds at 0.02 s a frame, enough to reach the round's closing message
		// before space starts the next round.
		play("150");
		play("space");
		shootGuests(1);
		play("150");
		play("space 3");
	}

	[Fact]
	public void openingShowsTheIntroPlaysTheFirstSongAndHoldsTheWizard() {
		// D is held for 10 frames, yet the position checked at the end is unchanged, because the
		// intro holds the wizard.
		start("d 10");
		Assert.Contains("GUI Box \"There is a party at the kings place.\\n As the head wizard", output);
		Assert.Contains("GUI Box \"WASD or arrow keys to move, Space or Ctrl to attack\"", output);
		Assert.Contains("GUI Button \"Space or Ctrl to start\"", output);
		GameController game = find<GameController>();
		Assert.Same(game.firstSong, game.audioSource.clip);
		Assert.True(game.audioSource.isPlaying);
		Assert.Equal(" Party!!! \n Party!!! ", find<King>().speechBubble.text);
		Assert.Equal(new Vector3(0, 0.3f, 0), find<Avatar>().transform.position);
	}

	[Theory]
	[InlineData("space")]
	[InlineData("click Space or Ctrl to start")]
	public void aRoundStartsWithANewCrowdAndNoBall(string command) {
		start(command);
		GameController game = find<GameController>();
		Assert.Equal(GameController.State.firstTry, game.state);
		List<Bystander> guests = all<Bystander>();
		Assert.Equal(game.bystanderManager.numberOfSmallBystanders, guests.Count);
		Assert.All(guests, b => Assert.Contains(b.GetComponent<SpriteRenderer>().sprite, b.possibleSkins));
		// These bounds match the spawn box kept clear of the walls in Levels.wall.
		Assert.All(guests, b => Assert.InRange(b.transform.position.y, -0.87f, -0.15f));
		Assert.Same(game.crowdTalking, game.backgroundAudio.clip);
		Assert.True(game.backgroundAudio.loop && game.backgroundAudio.isPlaying);
		Assert.Empty(all<EnergyBall>());
	}

	[Fact]
	public void theWizardMovesInsideHisBoxAndFacesTheWayHeLastMoved() {
		// 100 frames at speed 1 is 2 units, more than the room's width, so ending near x 1.26
		// shows he was stopped at the edge.
		start("space\nd 100\nuparrow 100");
		Transform wizard = find<Avatar>().transform;
		Assert.InRange(wizard.position.x, 1.25f, 1.27f);
		Assert.InRange(wizard.position.y, 0.54f, 0.56f);
		play("leftarrow s 200");
		Assert.InRange(wizard.position.x, -1.27f, -1.25f);
		Assert.InRange(wizard.position.y, -0.86f, -0.84f);
		// Moving left turns him to 180 degrees about y; moving only up keeps that facing, and D
		// turns him back to 0.
		Assert.Equal(180, wizard.localEulerAngles.y);
		play("w 5");
		Assert.Equal(180, wizard.localEulerAngles.y);
		play("d");
		Assert.Equal(0, wizard.localEulerAngles.y);
	}

	[Fact]
	public void ballsFlyFromTheHandTheWayHeFacesOrHoldsAndGoAtTheEdge() {
		start("space\nspace");
		EnergyBall ball = find<EnergyBall>();
		// The velocity is speed 2 in the facing direction; x 0.12 is the 0.08 hand offset plus one
		// physics step of 2 × 0.02.
		Assert.Equal(new Vector2(2, 0), ball.rigidbody2D.velocity);
		Assert.Equal(0.12f, ball.transform.position.x, 3);
		Assert.Equal("energy ball 0", ball.GetComponent<SpriteRenderer>().sprite.name);
		play("5");
		// At 10 frames a second, 5 frames of 0.02 s move the animation on by one sprite.
		Assert.Equal("energy ball 1", ball.GetComponent<SpriteRenderer>().sprite.name);
		play("100");
		// 100 frames at 2 units a second is 4 units, far past the room, so the ball is gone by
		// then.
		Assert.Empty(all<EnergyBall>());
		play("a");
		play("space");
		Assert.Equal(new Vector2(-2, 0), find<EnergyBall>().rigidbody2D.velocity);
		play("100");
		play("w space");
		Assert.Equal(new Vector2(0, 2), find<EnergyBall>().rigidbody2D.velocity);
		play("100");
		play("s d space");
		// Holding two directions gives full speed on both axes, (2, -2), without normalising.
		Assert.Equal(new Vector2(2, -2), find<EnergyBall>().rigidbody2D.velocity);
	}

	[Fact]
	public void guestsWanderAndTurnAwayFromTheWallTheyHit() {
		start("space");
		List<Vector3> before = all<Bystander>().Select(b => b.transform.position).ToList();
		play("200");
		Assert.NotEqual(before, all<Bystander>().Select(b => b.transform.position).ToList());
		Bystander guest = all<Bystander>()[0];
		guest.stopSpeedThreshold = 0;
		Vector2[] ways = { new Vector2(0, 1), new Vector2(0, -1), new Vector2(-1, 0), new Vector2(1, 0) };
		foreach(Vector2 way in ways) {
			// Each start is a short run from one wall: for example, moving right from x 0.95, the
			// guest overlaps the right wall past x 1.2 after 13 frames; moving up from y -0.2, it
			// overlaps past y -0.15 after 3 frames, both within 20.
			guest.transform.position = new Vector3(-0.1f + way.x * 1.05f, -0.5f + way.y * 0.3f, 0);
			guest.rigidbody2D.velocity = way;
			guest.changeSpeedThreshold = 0;
			play("20");
			Assert.Equal(Vector2.zero, guest.rigidbody2D.velocity);
			guest.changeSpeedThreshold = 1;
			play("1");
			Vector2 velocity = guest.rigidbody2D.velocity;
			// A negative dot product with the wall's direction means the new velocity points away
			// from it.
			Assert.True(velocity.x * way.x + velocity.y * way.y < 0, "away from the wall");
		}
	}

	[Fact]
	public void aKillEndsRoundOneAndTheNextRoundsFollow() {
		start("space\ns 40");
		GameController game = find<GameController>();
		Bystander dead = shootGuests(1)[0];
		Assert.False(dead.alive);
		Assert.Contains(dead.GetComponent<SpriteRenderer>().sprite, dead.bloodSprites);
		Assert.Equal(Vector2.zero, dead.rigidbody2D.velocity);
		List<Bystander> fleeing = all<Bystander>().Where(b => b.alive).ToList();
		Assert.All(fleeing, b => Assert.True(b.rigidbody2D.velocity.magnitude > 0 && b.rigidbody2D.velocity.y <= 0));
		Assert.Contains(fleeing, b => b.transform.position.y > find<Avatar>().transform.position.y);
		Assert.Same(game.crowdScreaming, game.backgroundAudio.clip);
		// The clip setter in the stub resets time to 0, so this 0.22 must be set after the
		// screaming clip is assigned.
		Assert.Equal(0.22f, game.backgroundAudio.time);
		Assert.False(game.backgroundAudio.loop);
		Vector3 frozen = find<Avatar>().transform.position;
		play("d 130");
		Assert.Equal(frozen, find<Avatar>().transform.position);
		Assert.Equal(GameController.State.waitingForNextState, game.state);
		// The 150 frames after the kill make 3 seconds before the message shows, and the fleeing
		// guests keep moving meanwhile.
		play("20");
		Assert.Contains("GUI Box \"No weapons were found on the person you slew. \\n It seems you got the wrong guy.\"", Player.screen());
		Assert.All(fleeing, b => Assert.True(b.rigidbody2D.velocity.magnitude > 0));
		play("space");
		Assert.Equal(GameController.State.secondTry, game.state);
		Assert.Equal(new Vector3(0, 0.3f, 0), find<Avatar>().transform.position);
		Assert.Equal(10, all<Bystander>().Count(b => b.alive));
		Assert.Same(game.secondSong, game.audioSource.clip);
		Assert.Equal(1.1f, game.audioSource.pitch);
		shootGuests(1);
		play("150");
		play("space");
		Assert.Equal(GameController.State.thirdTry, game.state);
		Assert.Same(game.thirdSong, game.audioSource.clip);
	}

	[Fact]
	public void roundThreeFiresEveryFrameAndEndsWhenEveryGuestIsDead() {
		startRoundThree();
		GameController game = find<GameController>();
		Assert.Empty(all<EnergyBall>());
		play("space 3");
		Assert.Equal(4, all<EnergyBall>().Count);
		Bystander dead = shootGuests(1)[0];
		Sprite blood = dead.GetComponent<SpriteRenderer>().sprite;
		Assert.Equal(GameController.State.thirdTry, game.state);
		// Each kill in round three adds 0.003 to the 1.1 pitch: 1.103 after one, and 1.13 after
		// ten.
		Assert.Equal(1.103f, game.audioSource.pitch, 4);
		Assert.False(game.backgroundAudio.isPlaying);
		// Hitting a guest who is already dead changes neither the blood sprite nor the pitch, so
		// it is not counted again.
		play("space");
		play("10");
		Assert.Same(blood, dead.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(1.103f, game.audioSource.pitch, 4);
		shootGuests(9);
		// shootGuests takes only living guests, so nine more make ten kills.
		Assert.Equal(1.13f, game.audioSource.pitch, 4);
		Assert.Equal(GameController.State.waitingForNextState, game.state);
		play("125");
		// After 125 frames the black overlay is partly faded in, with alpha between 0.1 and 0.3.
		Assert.Matches("GUI Box \"\" RGBA\\(0.00, 0.00, 0.00, 0.[1-3]", Player.screen());
		play("40");
		Assert.Equal(GameController.State.done, game.state);
		Assert.True(game.finalText.activeSelf);
		Assert.False(game.redBox.activeSelf);
		string screen = Player.screen();
		Assert.Contains("GUI Button \"Restart\"", screen);
		Assert.Contains("GUI Label \" Code and Design by", screen);
		play("40");
		Assert.True(game.redBox.activeSelf);
		Assert.Empty(all<King>());
		Assert.DoesNotContain("RGBA", Player.screen());
	}

	[Fact]
	public void restartLoadsTheThroneRoomFromTheIntro() {
		startRoundThree();
		// The waits below let the fade and the end screen finish, so the Restart button is drawn.
		shootGuests(10);
		play("300");
		// A click plays two frames: the button is pressed in the first, and LoadLevel rebuilds
		// ThroneRoom at the end of that frame.
		play("click Restart");
		Assert.Equal(GameController.State.beforeFirstTry, find<GameController>().state);
		Assert.Contains("GUI Button \"Space or Ctrl to start\"", Player.screen());
		Assert.Empty(all<Bystander>());
		Assert.Single(all<King>());
		play("d 10");
		Assert.Equal(new Vector3(0, 0.3f, 0), find<Avatar>().transform.position);
	}

	[Fact]
	public void theKingSpeaksEveryFiveSecondsOnceTheIntroIsOverAndHops() {
		// 300 frames is 6 seconds; the intro keeps the king on his party line.
		start("300");
		King king = find<King>();
		Assert.Equal(" Party!!! \n Party!!! ", king.speechBubble.text);
		play("space");
		List<string> lines = new List<string>();
		float highest = 0;
		for(int i = 0; i < 1000; i++) {
			play("1");
			lines.Add(king.speechBubble.text);
			highest = System.Math.Max(highest, king.transform.position.y);
		}
		int[] changes = Enumerable.Range(1, lines.Count - 1).Where(i => lines[i] != lines[i - 1]).ToArray();
		// The first new line comes about 50 frames, or 1 second, after space, then one every 250
		// frames, or 5 seconds at 0.02 s a frame.
		Assert.InRange(changes[0], 45, 55);
		Assert.All(changes.Skip(1).Zip(changes, (later, earlier) => later - earlier), gap => Assert.InRange(gap, 245, 255));
		Assert.True(highest > 0.75f);
		Assert.Equal(0.75f, king.transform.position.y, 3);
	}

	[Fact]
	public void theQuitButtonEndsTheGame() {
		// Quit sets Player.quit, so run stops before reading the second line and never prints not
		// understood.
		start("click Quit\nno such command");
		Assert.DoesNotContain("not understood", output);
	}

	[Fact]
	public void theZombieWalksRightThenTowardTheMouseWhileFire1IsHeld() {
		start("50", "Zombie");
		Transform zombie = find<ZombieController>().transform;
		// Main plays one frame before the 50 commanded, and 51 frames × 0.02 s × moveSpeed 1 is
		// 1.02.
		Assert.Equal(1.02f, zombie.position.x, 2);
		Assert.Equal(0, zombie.position.y);
		// Mouse (512, 700) lies on the screen's centre column, 316 pixels above the middle; at
		// 10/768 units a pixel that is about 4.11.
		Vector3 target = new Vector3(0, 4.11f, 0);
		float distance = (target - zombie.position).magnitude;
		// Moving the mouse plays no frame.
		play("mouse 512 700");
		play("mouse0 10");
		// 0.22 is eleven frames of 0.02 s at moveSpeed 1: the ten held frames plus the release
		// frame that play adds.
		Assert.Equal(distance - 0.22f, (target - zombie.position).magnitude, 2);
		// rotation.z is the sine of half the turn about z, so it grows as the zombie swings round
		// toward the mouse.
		Assert.InRange(zombie.rotation.z, 0.2f, 0.6f);
		play("100");
		Assert.InRange(zombie.rotation.z, 0.7f, 0.8f);
	}

	[Fact]
	public void theZombieSpriteCyclesByTheTimeSinceTheLevelLoaded() {
		start("10", "Zombie");
		SpriteRenderer renderer = find<ZombieAnimator>().GetComponent<SpriteRenderer>();
		// The last Update ran at 10 × 0.02 = 0.2 s since the level loaded, because time advances
		// after Update; 0.2 × 8 frames a second is 1.6, giving zombie 1.
		Assert.Equal("zombie 1", renderer.sprite.name);
		play("5");
		// 15 frames make 0.3 s, which gives 2.4 and so zombie 2; below, 30 frames make 0.6 s,
		// which gives 4.8, and 4 wraps round to zombie 0.
		Assert.Equal("zombie 2", renderer.sprite.name);
		play("15");
		Assert.Equal("zombie 0", renderer.sprite.name);
	}

	[Fact]
	public void theKingFallsBackInTheSecondHalfOfTheJump() {
		// An empty input plays only the one frame run starts with.
		start("");
		King king = find<King>();
		king.jumpThreshold = 1;
		play("1");
		king.jumpThreshold = 0;
		play("7");
		Assert.Equal(0.77f, king.transform.position.y, 3);
		play("5");
		Assert.Equal(0.75f, king.transform.position.y, 3);
	}

	[Fact]
	public void everyBloodSpriteAndEveryKingLineCanCome() {
		start("");
		// This is set before space so that the crowd for the round is built with 30 guests.
		find<BystanderManager>().numberOfSmallBystanders = 30;
		play("space");
		List<Bystander> dead = shootGuests(30);
		Assert.Equal(3, dead.Select(b => b.GetComponent<SpriteRenderer>().sprite).Distinct().Count());
		King king = find<King>();
		HashSet<string> lines = new HashSet<string>();
		for(int i = 0; i < 200; i++) {
			// The private updateMessage is called straight through reflection, 200 times, to
			// gather each of the 11 lines, the empty one included.
			typeof(King).GetMethod("updateMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(king, null);
			lines.Add(king.speechBubble.text);
		}
		Assert.Equal(11, lines.Count);
		Assert.Contains(string.Empty, lines);
	}
}
