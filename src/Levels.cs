/*
 * Builds the two playable scenes in code and starts the console player on one of them. Main
 * registers ThroneRoom and Zombie as builders in Player.levels, then passes the first argument, or
 * ThroneRoom when there is none, to Player.run, which clears the scene and calls that builder. The
 * helpers add, sprites, camera, body and wall create named GameObjects through the stub
 * constructor, which appends each object to Player.objects as it is made. Creation order is
 * therefore the order in which the player sends messages to objects and prints them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start: registers the levels and runs the console player on the one named by the first argument.
/// ThroneRoom and Zombie build in code the objects, components and values that the scenes would hold.
/// Sprites and clips are blank placeholders with a name.
/// </summary>
public static class Levels {

	public static void Main(string[] args) {
		// Both builders must be registered before run, because load looks the name up in this
		// dictionary; an unregistered name throws KeyNotFoundException.
		Player.levels["ThroneRoom"] = ThroneRoom;
		Player.levels["Zombie"] = Zombie;
		Player.run(args.Length > 0 ? args[0] : "ThroneRoom", System.Console.In, System.Console.Out);
	}

	/// <summary>
	/// The position is local to parent, or world when parent is null; for example, the speech
	/// bubble at (0, 0.15) under the King at y 0.75 ends up at world y 0.9.
	/// </summary>
	static T add<T>(string name, float x, float y, Transform parent = null) where T : Component, new() {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, 0);
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Names carry the index after the given prefix, so sprites("guest ", 4) gives guest 0 to guest
	/// 3; a count of 0 gives an empty list.
	/// </summary>
	static List<Sprite> sprites(string name, int count) {
		List<Sprite> sprites = new List<Sprite>();
		for(int i = 0; i < count; i++) {
			sprites.Add(new Sprite { name = name + i });
		}
		return sprites;
	}

	static void camera(float size) {
		Camera camera = add<Camera>("Main Camera", 0, 0);
		// This moves the camera back from the z 0 that add gives it; the MainCamera tag is what
		// Camera.main looks for.
		camera.transform.localPosition = new Vector3(0, 0, -10);
		camera.gameObject.tag = "MainCamera";
		camera.orthographicSize = size;
	}

	/// <summary>An inactive blueprint that moves and is hit: Rigidbody2D, a square BoxCollider2D and a
	/// SpriteRenderer.</summary>
	static void body(Component blueprint, float size) {
		// Deactivating first keeps the blueprint out of send, physics and the screen print, which
		// all skip inactive objects.
		blueprint.gameObject.SetActive(false);
		blueprint.gameObject.AddComponent<Rigidbody2D>();
		blueprint.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		blueprint.gameObject.AddComponent<SpriteRenderer>();
	}

	/// <summary>A wall just outside the box the guests spawn in (x -1.2 to 1.2, y -0.87 to -0.15), leaving room
	/// for half a guest.</summary>
	static void wall(LevelBounds.Position position, float x, float y, float width, float height) {
		// Walls have no Rigidbody2D, so the physics step never pairs two walls; only a moving body
		// overlapping a wall raises OnTriggerEnter2D.
		LevelBounds wall = add<LevelBounds>("Wall " + position, x, y);
		wall.gameObject.tag = "LevelBound";
		wall.position = position;
		wall.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	}

	public static void ThroneRoom() {
		camera(1);
		GameController gameController = add<GameController>("Game Controller", 0, 0);
		gameController.audioSource = gameController.gameObject.AddComponent<AudioSource>();
		gameController.backgroundAudio = gameController.gameObject.AddComponent<AudioSource>();
		gameController.firstSong = new AudioClip { name = "first song" };
		gameController.secondSong = new AudioClip { name = "second song" };
		gameController.thirdSong = new AudioClip { name = "third song" };
		gameController.crowdTalking = new AudioClip { name = "crowd talking" };
		gameController.crowdScreaming = new AudioClip { name = "crowd screaming" };
		gameController.guiStyle = new GUISkin();
		gameController.redRenderer = add<MeshRenderer>("Red box", 0, 0);
		gameController.redBox = gameController.redRenderer.gameObject;
		gameController.redBox.SetActive(false);
		gameController.finalText = add<GUIText>("Final text", 0, 0).gameObject;
		gameController.finalText.GetComponent<GUIText>().text = "The End";
		gameController.finalText.SetActive(false);

		// The king has no collider, so nothing in the physics step can touch him.
		King king = add<King>("King", 0, 0.75f);
		king.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "king" };
		king.jumpHeight = 0.05f;
		king.gameController = gameController;
		king.speechBubble = add<GUIText>("Speech bubble", 0, 0.15f, king.transform);
		gameController.king = king.gameObject;

		Avatar avatar = add<Avatar>("Wizard", 0, 0.3f);
		avatar.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "wizard" };
		avatar.speed = 1;
		// The ball is a child of the wizard, so its world position is the wizard's position plus
		// the wizard's rotation applied to (0.08, 0).
		EnergyBall energyBall = add<EnergyBall>("Energy ball", 0.08f, 0, avatar.transform);
		energyBall.gameObject.tag = "Weapon";
		body(energyBall, 0.05f);
		energyBall.sprites = sprites("energy ball ", 3);
		energyBall.framesPerSecond = 10;
		energyBall.speed = 2;
		avatar.energyBallBluePrint = energyBall;
		gameController.avatar = avatar;

		BystanderManager bystanderManager = add<BystanderManager>("Bystander Manager", 0, 0);
		bystanderManager.numberOfSmallBystanders = 10;
		bystanderManager.gameController = gameController;
		// The guest blueprint sits at the origin; ThroneRoom never places it in the room, only
		// configures it.
		Bystander bystander = add<Bystander>("Guest", 0, 0);
		body(bystander, 0.1f);
		bystander.possibleSkins = sprites("guest ", 4);
		bystander.bloodSprites = sprites("blood ", 3);
		bystander.manager = bystanderManager;
		bystander.avatar = avatar;
		bystanderManager.smallBlueprint = bystander.gameObject;
		gameController.bystanderManager = bystanderManager;

		// The up wall spans y -0.1 to 0, so a guest centred at the spawn top of -0.15 reaches
		// exactly its lower face at -0.1.
		wall(LevelBounds.Position.up, 0, -0.05f, 2.7f, 0.1f);
		wall(LevelBounds.Position.down, 0, -0.97f, 2.7f, 0.1f);
		// The side walls span 1.25 to 1.35 from the centre; the spawn edge at 1.2 plus half a
		// guest is 1.25.
		wall(LevelBounds.Position.left, -1.3f, -0.51f, 0.1f, 1.02f);
		wall(LevelBounds.Position.right, 1.3f, -0.51f, 0.1f, 1.02f);
	}

	public static void Zombie() {
		// An orthographic size of 5 makes the screen 10 world units tall, so ScreenToWorldPoint
		// gives 10/768 units per pixel.
		camera(5);
		ZombieController zombie = add<ZombieController>("Zombie", 0, 0);
		zombie.moveSpeed = 1;
		zombie.turnSpeed = 2;
		zombie.gameObject.AddComponent<SpriteRenderer>();
		ZombieAnimator animator = zombie.gameObject.AddComponent<ZombieAnimator>();
		// The animator gets four frames, zombie 0 to zombie 3, as an array.
		animator.sprites = sprites("zombie ", 4).ToArray();
		animator.framesPerSecond = 8;
	}
}
