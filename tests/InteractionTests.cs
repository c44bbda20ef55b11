/*
 * Walks the player through usables, doors, pickups, notes, light switches, a machine, an animator
 * state sound and trigger zones, each placed so Game.Approach brings it into range and view. Each
 * test builds its objects and runs one frame so their start-up code runs first. It then moves the
 * player, turns the mouse or presses keys, and checks the prompt, handler lists, popups and
 * component state. Turn briefly sets a mouse delta to look away from a usable and back.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class InteractionTests : HostTest
{
    private readonly Game game;

    public InteractionTests()
    {
        game = new Game();
        // Sensitivity is fixed at 1 so a Turn of 3 and then −3 rotates the view away and back by
        // the same amount.
        PlayerPrefs.SetFloat("lookSensitivity", 1);
    }

    private string Prompt => game.Prompt;

    private void Approach() => game.Approach();

    private void Use() => game.Use();

    /// <summary>
    /// The delta lasts one frame and is then zeroed, so the rotation is applied once rather than
    /// every frame.
    /// </summary>
    private void Turn(float mouseX)
    {
        UnityHost.SetMouse(mouseX, 0);
        UnityHost.Frame();
        UnityHost.SetMouse(0, 0);
        UnityHost.Frame();
    }

    [Fact]
    public void UsableShowsPromptAndInvokesEventWhenLookedAtInRange()
    {
        UsableBase usable = Game.Usable("Crate", new Vector3(0, 1, 3)).GetComponent<UsableBase>();
        usable.interactText = "USE";
        int used = 0;
        usable.interactEvent.AddListener(() => used++);
        UnityHost.Frame();
        // The player starts at z = 0, outside the crate's trigger (z 1 to 5), so no prompt shows.
        Assert.Null(Prompt);

        Approach();
        Assert.Equal("USE", Prompt);
        Use();
        Assert.Equal(1, used);
        // Turning away hides the prompt even inside the trigger; turning back shows it again.
        Turn(3);
        Assert.Null(Prompt);
        Turn(-3);
        Assert.Equal("USE", Prompt);
        // z = −2 is outside the trigger, so the prompt goes even though the view has not changed.
        game.player.transform.position = new Vector3(0, 1, -2);
        UnityHost.Frame();
        Assert.Null(Prompt);
    }

    [Fact]
    public void UsableRequirementsAndTriggerSetup()
    {
        UsableBase usable = Game.Usable("Crate", new Vector3(0, 1, 3)).GetComponent<UsableBase>();
        usable.interactText = "USE";
        usable.ReqItem = Game.Item(1, "Crowbar");
        usable.ReqObjective = Game.Goal(1);
        // A usable whose box is not a trigger logs exactly this one error on its first frame and
        // disables itself; the error is cleared so the disposal check passes.
        GameObject solid = Game.Usable("Solid", new Vector3(0, 1, -6));
        solid.GetComponent<BoxCollider>().isTrigger = false;
        UnityHost.Frame();
        Assert.Equal("Please set the sphere collider to be a trigger.", Assert.Single(UnityHost.Errors));
        Assert.False(solid.GetComponent<UsableBase>().enabled);
        UnityHost.Errors.Clear();

        Approach();
        Assert.Null(Prompt);
        // Holding the required objective alone is enough for the prompt to appear.
        game.objectives.AddObjective(usable.ReqObjective);
        UnityHost.Frame();
        Assert.Equal("USE", Prompt);
        game.objectives.objectives.Clear();
        game.inventory.inventory.Add(usable.ReqItem);
        // With the item held, the prompt is hidden while canInteract is false and comes back on
        // the next frame once it is true again.
        game.interactText.SetActive(false);
        usable.canInteract = false;
        UnityHost.Frame();
        Assert.Null(Prompt);
        usable.canInteract = true;
        UnityHost.Frame();
        Assert.Equal("USE", Prompt);
    }

    [Fact]
    public void DoorOpensClosesAndUnlocksWithKeyAndSolvedPuzzle()
    {
        Door door = Game.MakeDoor(new Vector3(0, 1, 3));
        GameObject doorObject = door.gameObject;
        Animator animator = doorObject.GetComponentInChildren<Animator>();
        UnityHost.Frame();

        Approach();
        Use();
        // The first use opens the door from the front and switches the prompt to CLOSE.
        Assert.True(animator.GetBool("isOpen") && animator.GetBool("inFront"));
        Assert.Equal("CLOSE", Prompt);
        Use();
        Assert.False(animator.GetBool("isOpen"));
        Assert.Equal("OPEN", Prompt);
        // Turning the door 180° puts the player behind it, so the next open sets inFront false.
        doorObject.transform.eulerAngles = new Vector3(0, 180, 0);
        Use();
        Assert.False(animator.GetBool("inFront"));
        // The door is closed again before the lock setup, so the locked attempts start from a shut
        // door.
        Use();

        door.isLocked = true;
        door.key = Game.Item(3, "Key");
        door.lockedObjective = Game.Goal(1, "Find the key");
        door.unlockObjective = Game.Goal(2, "Open the door");
        door.lockIcon = Game.Child("LockIcon", null);
        door.isChainedDoor = true;
        door.chainObject = Game.Child("Chain", null);
        GameObject puzzle = Game.Child("StatueMaster", null, typeof(StatueMaster));
        Game.Child("UnlockSource", puzzle, typeof(AudioSource));
        door.puzzle = puzzle.GetComponent<StatueMaster>();
        Use();
        Use();
        // After the locked attempts the prompt reads LOCKED, LockedIcon shows, EIcon hides,
        // lockedObjective is the only objective and the rattle plays.
        Assert.Equal("LOCKED", Prompt);
        Assert.True(game.interactText.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(game.interactText.transform.GetChild(0).gameObject.activeSelf);
        Assert.Single(game.objectives.objectives, door.lockedObjective);
        Assert.True(doorObject.GetComponent<AudioSource>().isPlaying);
        Turn(3);
        // Looking away and back resets the prompt to OPEN and brings back the E icon.
        Turn(-3);
        Assert.Equal("OPEN", Prompt);
        Assert.True(game.interactText.transform.GetChild(0).gameObject.activeSelf);

        game.inventory.AddInventoryItem(door.key);
        game.objectives.AddObjective(door.unlockObjective);
        // Key and unlock objective alone leave it locked while the puzzle is unsolved; once
        // solved, one use unlocks it, hides the icon and chain, completes the objective and opens
        // it.
        Use();
        Assert.True(door.isLocked);
        door.puzzle.solved = true;
        Use();
        Assert.False(door.isLocked || door.lockIcon.activeSelf || door.chainObject.activeSelf);
        Assert.True(door.unlockObjective.completed && animator.GetBool("isOpen"));
    }

    [Fact]
    public void PickupAddsItemAppliesObjectivesAndFadesAway()
    {
        GameObject key = Game.Usable("Key", new Vector3(0, 1, 3), typeof(PickupObject));
        // The model needs a renderer with a material, since the pickup fades that material's
        // alpha.
        key.transform.GetChild(0).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Brass" };
        PickupObject pickup = key.GetComponent<PickupObject>();
        pickup.item = Game.Item(3, "Key");
        pickup.fadeSpeed = 2;
        Objective found = Game.Goal(1, "Find the key");
        Objective open = Game.Goal(2, "Open the door");
        pickup.objectivesToAdd = new List<Objective> { open };
        pickup.objectivesToRemove = new List<Objective> { found };
        pickup.objectiveToHint = open;
        pickup.hintToAdd = "It fits the cellar";
        UsableBase usable = key.GetComponent<UsableBase>();
        usable.interactEvent.AddListener(pickup.Pickup);
        game.objectives.objectives.Add(found);
        UnityHost.Frame();

        Approach();
        Use();
        // After pickup the usable stops offering interaction, the item and its popup appear, found
        // is completed and open gets the hint.
        Assert.False(usable.canInteract || game.interactText.activeSelf);
        Assert.Contains(pickup.item, game.inventory.inventory);
        Assert.Contains("New Item: Key", game.Popups());
        Assert.True(found.completed);
        Assert.Equal(new[] { "It fits the cellar" }, open.hints);
        // The object stays active while fading; with fadeSpeed 2 it is transparent and inactive
        // within one second.
        Assert.True(key.activeSelf);
        UnityHost.Run(1f);
        Assert.False(key.activeSelf);
        Assert.True(key.transform.GetChild(0).GetComponent<Renderer>().material.color.a <= 0);
    }

    [Fact]
    public void NoteOpensPausedAndClosesIntoTheNotes()
    {
        GameObject letter = Game.Usable("Letter", new Vector3(0, 1, 3), typeof(Readable));
        Readable readable = letter.GetComponent<Readable>();
        readable.toRead = Game.Paper(1, "Letter");
        readable.objectivesToAdd = new List<Objective> { Game.Goal(1) };
        readable.objectivesToRemove = new List<Objective>();
        letter.GetComponent<UsableBase>().interactEvent.AddListener(readable.OpenNoteUI);
        UnityHost.Frame();

        Approach();
        Use();
        Assert.True(game.readableLayer.activeSelf);
        // The readable layer shows the note's title, then its body.
        Assert.Equal(new[] { "Letter", "Letter body" }, game.readableLayer.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.crossHair.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Q closes the note: it joins the notes list, the letter object is disabled, time resumes
        // and the crosshair returns.
        UnityHost.Press(KeyCode.Q);
        UnityHost.Frame();
        Assert.False(game.readableLayer.activeSelf || letter.activeSelf);
        Assert.Contains(readable.toRead, game.notes.notes);
        // One objective was added and none removed, so exactly one remains.
        Assert.Single(game.objectives.objectives);
        Assert.True(game.crossHair.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The note popup appears only after one more frame.
        UnityHost.Frame();
        Assert.Contains("New Note: Letter", game.Popups());
    }

    [Fact]
    public void SwitchTogglesLightsModelsAndFixtureEvenWithoutFixture()
    {
        Material off = new Material { name = "Off" };
        Material on = new Material { name = "On" };
        // the switch starts first, so its lights are already off when the fixture looks for them
        GameObject switchObject = Game.Child("Switch", null, typeof(AudioSource), typeof(LightSwitch));
        switchObject.GetComponent<AudioSource>().clip = Game.Clip(0.2f);
        Game.Child("Plate", switchObject);
        GameObject offModel = Game.Child("Off", switchObject);
        GameObject onModel = Game.Child("On", switchObject);
        GameObject lamp = Game.Child("Lamp", null, typeof(LightMaterial));
        GameObject bulb = Game.Child("Bulb", lamp, typeof(Light));
        GameObject shade = Game.Child("Shade", lamp, typeof(MeshRenderer));
        // Slot 1 of the shade starts on the "on" material; the fixture must set it to off at
        // start-up, since the switch has already turned the lights off.
        shade.GetComponent<MeshRenderer>().materials = new[] { new Material(), on };
        LightMaterial fixture = lamp.GetComponent<LightMaterial>();
        fixture.materialSources = new List<GameObject> { shade };
        fixture.materialIndex = 1;
        (fixture.onMaterial, fixture.offMaterial) = (on, off);
        // A bulb with no LightMaterial is switched just like the one with a fixture.
        GameObject bare = Game.Child("BareBulb", null, typeof(Light));
        LightSwitch lightSwitch = switchObject.GetComponent<LightSwitch>();
        lightSwitch.lights = new List<GameObject> { bulb, bare };
        UnityHost.Frame();
        Assert.False(bulb.activeSelf || bare.activeSelf);
        Assert.Same(off, shade.GetComponent<MeshRenderer>().materials[1]);

        // Switching on activates both lights and the On model, hides Off, swaps the shade to the
        // on material and plays the click.
        lightSwitch.DoSwitchAction();
        Assert.True(bulb.activeSelf && bare.activeSelf && onModel.activeSelf && switchObject.GetComponent<AudioSource>().isPlaying);
        Assert.False(offModel.activeSelf);
        Assert.Same(on, shade.GetComponent<MeshRenderer>().materials[1]);
        lightSwitch.DoSwitchAction();
        Assert.False(bulb.activeSelf || onModel.activeSelf);
        Assert.Same(off, shade.GetComponent<MeshRenderer>().materials[1]);
    }

    [Theory]
    [InlineData(1, "Machine used successfully", 10)]
    [InlineData(2, "Machine used unsuccessfully", 11)]
    [InlineData(0, "You don't have anything for the machine.", 0)]
    public void MachineSwapsItemsAfterItsSound(int held, string message, int given)
    {
        GameObject machineObject = Game.Usable("Machine", new Vector3(0, 1, 3), typeof(AudioSource), typeof(MachineController));
        MachineController machine = machineObject.GetComponent<MachineController>();
        // Slot 0 is null so that `held` indexes the array directly: 1 is the accepted fuel, 2 the
        // rejected water, 0 nothing held.
        InventoryItem[] items = { null, Game.Item(1, "Fuel"), Game.Item(2, "Water") };
        (machine.machineAccepts, machine.machineRejects) = (items[1], new List<InventoryItem> { items[2] });
        (machine.machineGivesOnAccept, machine.machineGivesOnReject) = (Game.Item(10, "Power"), Game.Item(11, "Steam"));
        machine.machineSound = Game.Clip(1);
        if (held > 0)
        {
            game.inventory.inventory.Add(items[held]);
        }
        UnityHost.Frame();

        machine.TryUseMachine();
        // While the one-second sound plays the controller is disabled; with nothing held it is
        // never disabled.
        Assert.Equal(held == 0, game.controller.enabled);
        UnityHost.Run(0.8f);
        Assert.Equal(held == 0, game.controller.enabled);
        // At 0.8 s the controller is still locked; by 1.2 s it is back, with the popup shown.
        UnityHost.Run(0.4f);
        Assert.True(game.controller.enabled);
        Assert.Contains(message, game.Popups());
        // Only the given item remains: 10 on accept, 11 on reject, and SingleOrDefault gives 0 for
        // an empty inventory.
        Assert.Equal(given, game.inventory.inventory.Select(i => i.id).SingleOrDefault());
    }

    [Fact]
    public void AnimatorStateEnterPlaysTheObjectsSound()
    {
        GameObject bookcase = Game.Child("Bookcase", null, typeof(Animator), typeof(AudioSource));
        bookcase.GetComponent<AudioSource>().clip = Game.Clip(1);
        // The state behaviour is attached directly, and setting a bool enters a state whose enter
        // callback plays the clip without waiting for a frame.
        UnityHost.AddStateBehaviour(bookcase.GetComponent<Animator>(), ScriptableObject.CreateInstance<PlayAnimationSound>());
        bookcase.GetComponent<Animator>().SetBool("open", true);
        Assert.True(bookcase.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WalkingThroughTriggerZones()
    {
        // Zones lie ahead of the player along +z at 3, 5 and 8; the asserts show holding W passes
        // the first by 3 s, the second by 6 s and the third by 8 s.
        TutorialTrigger tutorial = Zone(3, typeof(TutorialTrigger)).GetComponent<TutorialTrigger>();
        tutorial.textToSet = "Press E to use";
        ObjectiveTrigger goals = Zone(5, typeof(ObjectiveTrigger)).GetComponent<ObjectiveTrigger>();
        Objective done = Game.Goal(1, "Wake up");
        Objective next = Game.Goal(2, "Leave the house");
        (goals.objectivesToAdd, goals.objectivesToRemove) = (new List<Objective> { next }, new List<Objective> { done });
        (goals.objectiveToHint, goals.hintToAdd) = (next, "Find the door");
        game.objectives.objectives.Add(done);
        MapTrigger map = Zone(8, typeof(MapTrigger)).GetComponent<MapTrigger>();
        GameObject kitchen = Game.Child("Kitchen", game.floors[0]);
        GameObject marker = Game.Child("Person Marker", kitchen);
        (map.UIToActivate, map.ContainingFloor, map.otherFloors) = (kitchen, game.floors[0], new List<GameObject> { game.floors[1] });
        map.floorText = game.mapLayer.transform.Find("FloorText").GetComponent<TextMeshProUGUI>();
        // The room and the marker start hidden, so the asserts show MapTrigger turning them on.
        kitchen.SetActive(false);
        marker.SetActive(false);
        UnityHost.Frame();

        UnityHost.Hold(KeyCode.W);
        UnityHost.Run(3f);
        Assert.Single(game.Popups(), "Press E to use");
        UnityHost.Run(3f);
        Assert.True(done.completed);
        Assert.Equal(new[] { "Find the door" }, next.hints);
        Assert.Equal(2, game.objectives.objectives.Count);
        UnityHost.Run(2f);
        Assert.True(kitchen.activeSelf && game.floors[0].activeSelf && marker.activeSelf);
        Assert.False(game.floors[1].activeSelf);
        Assert.Equal("Ground Floor", map.floorText.text);
        // Two seconds after entering the map zone the marker is hidden again while the room stays
        // visible.
        UnityHost.Run(2f);
        Assert.False(marker.activeSelf);

        // Walking back through the zones does not repeat the tutorial text or add the hint a
        // second time.
        UnityHost.Release(KeyCode.W);
        UnityHost.Hold(KeyCode.S);
        UnityHost.Run(7f);
        Assert.DoesNotContain("Press E to use", game.Popups());
        Assert.Single(next.hints);
        // With hideTutorials set to 1, a new zone behind the start at z = −3 shows nothing when
        // crossed.
        PlayerPrefs.SetInt("hideTutorials", 1);
        Zone(-3, typeof(TutorialTrigger)).GetComponent<TutorialTrigger>().textToSet = "Hidden";
        UnityHost.Run(6f);
        Assert.DoesNotContain("Hidden", game.Popups());
    }

    private static GameObject Zone(float z, System.Type type)
    {
        // Trigger 2×2×1 at (0, 1, z), named after its component type, so it spans z ± 0.5 along
        // the walking line.
        GameObject zone = Game.Child(type.Name, null, typeof(BoxCollider), type);
        zone.transform.position = new Vector3(0, 1, z);
        zone.GetComponent<BoxCollider>().isTrigger = true;
        zone.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        return zone;
    }
}
