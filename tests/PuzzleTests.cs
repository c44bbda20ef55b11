/*
 * Builds each puzzle from Game helpers, plays it through game.Use, then checks the master's solved
 * flag and indicator colour. A numeric argument to game.Use matches the x position where the
 * target was placed, and a call with no argument acts on the same target again, as the assertions
 * bear out. Gear sockets, fuseboxes, statues and valves each feed a master, and the gear master
 * also needs its lever pulled. A door linked to the gear master then opens with its key. The
 * word-block shelf works through a letter menu and opens a bookcase instead of solving a master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIScripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : HostTest
{
    private readonly Game game;

    public PuzzleTests()
    {
        game = new Game();
    }

    // a master with an audio child, its UnlockSource and an indicator light
    private static T Master<T>() where T : PuzzleBase
    {
        GameObject master = Game.Child(typeof(T).Name, null, typeof(T));
        Game.Child("Audio", master, typeof(AudioSource)).GetComponent<AudioSource>().clip = Game.Clip(1);
        Game.Child("UnlockSource", master, typeof(AudioSource)).GetComponent<AudioSource>().clip = Game.Clip(1);
        T puzzle = master.GetComponent<T>();
        puzzle.indicatorLight = Game.Child("Indicator", null, typeof(Light), typeof(IndicatorLight)).GetComponent<IndicatorLight>();
        return puzzle;
    }

    /// <summary>
    /// Solved means the flag is set and the indicator light is green, and unsolved means the flag
    /// is clear and the light is red.
    /// </summary>
    private static void AssertSolved(PuzzleBase puzzle, bool solved)
    {
        Assert.Equal(solved, puzzle.solved);
        Assert.Equal(solved ? Color.green : Color.red, puzzle.indicatorLight.GetComponent<Light>().color);
    }

    /// <summary>
    /// Puts one item per id into the inventory in order, named "Part 7" for id 7.
    /// </summary>
    private void Give(params int[] ids) => game.inventory.inventory.AddRange(ids.Select(id => Game.Item(id, "Part " + id)));

    [Fact]
    public void GearsPlacedInTheRightSocketsSolveThroughTheLever()
    {
        CogMaster master = Master<CogMaster>();
        InventoryItem[] gears = { Game.Item(6, "Large Gear"), Game.Item(7, "Medium Gear"), Game.Item(8, "Small Gears") };
        // Game.Usable adds its own first child, so LeverLight becomes child 1 of the stand, which
        // the colour checks read; using the stand pulls the lever.
        GameObject leverStand = Game.Usable("Lever", new Vector3(12, 1, 3), typeof(AudioSource));
        leverStand.GetComponent<AudioSource>().clip = Game.Clip(1);
        leverStand.transform.SetParent(master.transform);
        Game.Child("LeverLight", leverStand, typeof(Light));
        LeverController lever = Game.Child("Arm", leverStand, typeof(LeverController)).GetComponent<LeverController>();
        Game.Child("Base", lever.gameObject);
        Animator handle = Game.Child("Handle", lever.gameObject, typeof(Animator)).GetComponent<Animator>();
        leverStand.GetComponent<UsableBase>().interactEvent.AddListener(lever.PullLever);
        List<PortController> ports = new List<PortController>();
        // Sockets sit at x 0 and 6, and each gets hidden Large, Medium and Small models after the
        // Usable child, so GetChild(1) is Large and GetChild(3) is Small. Socket 0 needs the large
        // gear and socket 1 the medium one.
        for (int i = 0; i < 2; i++)
        {
            GameObject socket = Game.Usable("Socket", new Vector3(6 * i, 1, 3));
            socket.transform.SetParent(master.transform);
            foreach (string model in new[] { "Large", "Medium", "Small" })
            {
                Game.Child(model, socket, typeof(Animator)).SetActive(false);
            }
            PortController port = Game.Child("Port", socket, typeof(PortController)).GetComponent<PortController>();
            port.shouldContain = gears[i];
            socket.GetComponent<UsableBase>().interactEvent.AddListener(port.TryUseCogPort);
            ports.Add(port);
        }
        (master.cogPorts, master.lever, lever.ports) = (ports, lever, ports);
        CogUI cogUI = Game.Child("Canvas", null, typeof(CogUI)).GetComponent<CogUI>();
        (cogUI.largeCog, cogUI.mediumCog, cogUI.smallCogs) = (gears[0], gears[1], gears[2]);
        GameObject placer = Game.Child("CogPlacer", cogUI.gameObject);
        GameObject menu = Game.Child("Menu", placer);
        // The four placer buttons, in order, place the large, medium or small gear or cancel; the
        // placer starts hidden.
        Action[] choices = { cogUI.PlaceLargeCog, cogUI.PlaceMediumCog, cogUI.PlaceSmallCogs, cogUI.CancelPlace };
        Button[] buttons = new[] { "PlaceLarge", "PlaceMedium", "PlaceSmall", "Cancel" }.Select(n => Game.Child(n, menu, typeof(Button)).GetComponent<Button>()).ToArray();
        for (int i = 0; i < 4; i++)
        {
            buttons[i].onClick.AddListener(new UnityEngine.Events.UnityAction(choices[i]));
        }
        placer.SetActive(false);
        Door door = Game.MakeDoor(new Vector3(18, 1, 3));
        (door.isLocked, door.puzzle, door.key) = (true, master, Game.Item(3, "Key"));
        UnityHost.Frame();

        // An empty inventory gives a popup. With only the large gear held, using the socket opens
        // the placer, stops time and enables just the large button.
        game.Use(0);
        Assert.Contains("You don't have any gears.", game.Popups());
        game.inventory.inventory.Add(gears[0]);
        game.Use(0);
        Assert.True(placer.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { true, false, false }, buttons.Take(3).Select(b => b.enabled));
        // Placing the gear closes the placer, shows the Large model, takes the gear from the
        // inventory and changes the prompt. Using the socket again returns the gear and empties
        // the port, and the next two calls put it back.
        buttons[0].onClick.Invoke();
        UnityHost.Frame();
        Assert.False(placer.activeSelf);
        Assert.True(ports[0].transform.parent.GetChild(1).gameObject.activeSelf);
        Assert.DoesNotContain(gears[0], game.inventory.inventory);
        Assert.Equal("REMOVE GEAR", game.Prompt);
        game.Use();
        Assert.Contains(gears[0], game.inventory.inventory);
        Assert.Null(ports[0].contains);
        game.Use();
        buttons[0].onClick.Invoke();

        // At socket 1, cancelling leaves it empty, and then the wrong small gears go in. Pulling
        // the lever lights it red after 2 s, and the master is still unsolved 2.2 s later.
        game.inventory.inventory.Add(gears[2]);
        game.Use(6);
        buttons[3].onClick.Invoke();
        Assert.False(ports[1].containsCog);
        game.Use();
        buttons[2].onClick.Invoke();
        game.Use(12);
        UnityHost.Run(2f);
        Assert.Equal(Color.red, leverStand.transform.GetChild(1).GetComponent<Light>().color);
        Assert.True(handle.GetBool("pulled"));
        UnityHost.Run(2.2f);
        AssertSolved(master, false);

        // Using socket 1 takes the small gears out, the medium gear goes in, and the next pull
        // lights green and solves the master.
        game.Use(6);
        game.inventory.inventory.Add(gears[1]);
        game.Use();
        buttons[1].onClick.Invoke();
        game.Use(12);
        UnityHost.Run(2f);
        Assert.Equal(Color.green, leverStand.transform.GetChild(1).GetComponent<Light>().color);
        UnityHost.Run(2.2f);
        AssertSolved(master, true);
        // Once the master is solved, no socket and no lever stays usable, and the placed Large
        // model spins while the unused Small one does not; the unlock popup and sound also play.
        Assert.False(ports.Any(p => p.transform.parent.GetComponent<UsableBase>().canInteract) || leverStand.GetComponent<UsableBase>().canInteract);
        Assert.True(ports[0].transform.parent.GetChild(1).GetComponent<Animator>().GetBool("spin"));
        Assert.False(ports[0].transform.parent.GetChild(3).GetComponent<Animator>().GetBool("spin"));
        Assert.Contains("Somewhere, a door has unlocked...", game.Popups());
        Assert.True(master.transform.Find("UnlockSource").GetComponent<AudioSource>().isPlaying);

        // The door, linked to this master and locked with key id 3, opens once the key is held.
        game.inventory.inventory.Add(door.key);
        game.Use(18);
        Assert.False(door.isLocked);

        // a master that starts with every socket already holding its gear is solved at once
        CogMaster loaded = master.gameObject.AddComponent<CogMaster>();
        (loaded.cogPorts, loaded.lever, loaded.indicatorLight) = (ports, lever, master.indicatorLight);
        // One frame after it is added, the new master reads as solved.
        UnityHost.Frame();
        AssertSolved(loaded, true);
    }

    [Fact]
    public void FusesSolveWhenEveryBoxMatches()
    {
        FuseMaster master = Master<FuseMaster>();
        master.fuseBoxes = new List<FuseboxController>();
        for (int i = 0; i < 2; i++)
        {
            // Fuseboxes sit at x 0 and 6, each with a model holding Body, a hidden Lamp/RedLight
            // and a hidden Holder/Fuse; only box 0 should hold a fuse.
            GameObject box = Game.Usable("Fusebox", new Vector3(6 * i, 1, 3), typeof(AudioSource), typeof(FuseboxController));
            Transform model = box.transform.GetChild(0);
            Game.Child("Body", model.gameObject);
            Game.Child("RedLight", Game.Child("Lamp", model.gameObject)).SetActive(false);
            Game.Child("Fuse", Game.Child("Holder", model.gameObject)).SetActive(false);
            FuseboxController fusebox = box.GetComponent<FuseboxController>();
            fusebox.shouldContainFuse = i == 0;
            box.GetComponent<UsableBase>().interactEvent.AddListener(fusebox.UseFuseBox);
            master.fuseBoxes.Add(fusebox);
        }
        UnityHost.Frame();
        // After the first frame the red light is on only where a box's content does not match: box
        // 0 is empty but needs a fuse, while box 1 is empty and needs none.
        Assert.True(master.fuseBoxes[0].transform.GetChild(0).GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.False(master.fuseBoxes[1].transform.GetChild(0).GetChild(1).GetChild(0).gameObject.activeSelf);

        // Without fuses, box 1 gives a popup. With two fuses it takes one, shows the fuse model
        // and offers removal.
        game.Use(6);
        Assert.Contains("You don't have any fuses.", game.Popups());
        Assert.Equal("PLACE FUSE", game.Prompt);
        Give(1, 2);
        game.Use();
        Assert.Equal("REMOVE FUSE", game.Prompt);
        Assert.True(master.fuseBoxes[1].transform.GetChild(0).GetChild(2).GetChild(0).gameObject.activeSelf);
        // Filling box 0 uses the last fuse but leaves the master unsolved, because box 1 still
        // holds one; taking that fuse out returns it to the inventory and solves the puzzle.
        game.Use(0);
        AssertSolved(master, false);
        Assert.Empty(game.inventory.inventory);
        game.Use(6);
        Assert.Single(game.inventory.inventory);
        AssertSolved(master, true);
        Assert.Contains("Somewhere, a door has unlocked...", game.Popups());
    }

    [Fact]
    public void StatuesTurnInOrderAndSolveWhenAllFaceTheirWay()
    {
        StatueMaster master = Master<StatueMaster>();
        master.statues = new List<StatueController>();
        // Two statues start facing north and south, and both need to face south.
        foreach ((int x, FacingDirection facing) in new[] { (0, FacingDirection.North), (6, FacingDirection.South) })
        {
            GameObject statue = Game.Usable("Statue", new Vector3(x, 1, 3), typeof(AudioSource), typeof(StatueController));
            statue.transform.GetChild(0).gameObject.AddComponent<Animator>();
            StatueController controller = statue.GetComponent<StatueController>();
            (controller.isFacing, controller.shouldBeFacing) = (facing, FacingDirection.South);
            statue.GetComponent<UsableBase>().interactEvent.AddListener(controller.TurnStatue);
            master.statues.Add(controller);
        }
        UnityHost.Frame();
        // Facing maps to yaw at start, so north gives 270 and south gives 90.
        Assert.Equal(270f, master.statues[0].transform.eulerAngles.y);
        Assert.Equal(90f, master.statues[1].transform.eulerAngles.y);

        // One use turns statue 0 from north to east, sets the animator's facing to 1, and disables
        // the player controller until the 1.5 s turn ends. A second use brings it to south and
        // solves the puzzle.
        game.Use(0);
        Assert.Equal(FacingDirection.East, master.statues[0].isFacing);
        Assert.Equal(1, master.statues[0].GetComponentInChildren<Animator>().GetInteger("facing"));
        Assert.False(game.controller.enabled);
        UnityHost.Run(1.5f);
        Assert.True(game.controller.enabled);
        AssertSolved(master, false);
        game.Use();
        Assert.Equal(FacingDirection.South, master.statues[0].isFacing);
        UnityHost.Run(1.5f);
        AssertSolved(master, true);
        // Solving locks the statues, including statue 1, which was never touched.
        Assert.False(master.statues[1].GetComponent<UsableBase>().canInteract);
    }

    [Fact]
    public void ValvesSolveOnceEveryHandleIsAttachedAndTurned()
    {
        ValveMaster master = Master<ValveMaster>();
        GameObject valve = Game.Usable("Valve", new Vector3(0, 1, 3));
        ValvePortController port = Game.Child("Port", valve, typeof(ValvePortController), typeof(AudioSource)).GetComponent<ValvePortController>();
        GameObject handle = Game.Child("Handle", port.gameObject, typeof(Animator));
        handle.SetActive(false);
        valve.GetComponent<UsableBase>().interactEvent.AddListener(port.UseValve);
        master.valves = new List<ValvePortController> { port };
        UnityHost.Frame();

        // The valve first needs a handle, after which the prompt changes to TURN; the puzzle stays
        // unsolved until the handle is turned.
        game.Use(0);
        Assert.Contains("You don't have any handles.", game.Popups());
        Assert.Equal("PLACE HANDLE", game.Prompt);
        Give(7);
        game.Use();
        Assert.True(port.handleAttached && handle.activeSelf);
        Assert.Equal("TURN", game.Prompt);
        AssertSolved(master, false);
        game.Use();
        Assert.True(handle.GetComponent<Animator>().GetBool("turned"));
        // Turning sets the handle's turned animation and freezes the controller. The port reports
        // turned, and the master solves, only between 4.4 and 4.8 s later.
        UnityHost.Run(4.4f);
        Assert.False(port.turned || game.controller.enabled);
        UnityHost.Run(0.4f);
        Assert.True(port.turned && game.controller.enabled);
        AssertSolved(master, true);
    }

    [Fact]
    public void WordBlocksOpenTheBookcaseOnTheRightWord()
    {
        BlockController blocks = Game.Child("WordPuzzle", null, typeof(BlockController)).GetComponent<BlockController>();
        // The shelf gets five slots, each with hidden children A to Z, and the target word is
        // ZAAAB.
        blocks.CorrectWord = "ZAAAB";
        GameObject shelf = Game.Usable("BlockShelf", new Vector3(0, 1, 3));
        shelf.transform.SetParent(blocks.transform);
        foreach (string slot in new[] { "FirstLetter", "SecondLetter", "ThirdLetter", "FourthLetter", "FifthLetter" })
        {
            GameObject letters = Game.Child(slot, shelf);
            for (char c = 'A'; c <= 'Z'; c++)
            {
                Game.Child(c.ToString(), letters).SetActive(false);
            }
        }
        shelf.GetComponent<UsableBase>().interactEvent.AddListener(blocks.UseShelf);
        GameObject bookcase = Game.Child("Bookcase", blocks.gameObject, typeof(Animator), typeof(AudioSource));
        bookcase.GetComponent<AudioSource>().clip = Game.Clip(2);
        Button confirm = Game.Child("Confirm", game.wordMenu, typeof(Button)).GetComponent<Button>();
        confirm.onClick.AddListener(blocks.CheckEnteredWord);
        UnityHost.Frame();

        // Without blocks the shelf refuses. With one block it opens the word menu, stops time and
        // consumes the block.
        game.Use(0);
        Assert.Contains("You don't have any blocks to place.", game.Popups());
        Give(10);
        game.Use();
        Assert.True(game.wordMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(game.inventory.inventory);
        // Arrow reaches a button child of a letter selector in the word menu. Starting from A,
        // child 2 steps to Z and child 0 steps back to A, so the two buttons step in opposite
        // directions and wrap.
        Button Arrow(int letter, int child) => game.wordMenu.transform.GetChild(0).GetChild(letter).GetChild(child).GetComponent<Button>();
        Arrow(0, 2).onClick.Invoke();
        Assert.Equal("Z", game.wordMenu.transform.GetChild(0).GetChild(0).GetComponent<LetterSelector>().display.text);
        Arrow(0, 0).onClick.Invoke();
        Assert.Equal("A", game.wordMenu.transform.GetChild(0).GetChild(0).GetComponent<LetterSelector>().display.text);
        // Confirming AAAAA fails, closes the menu and shows the entered letters on the shelf.
        confirm.onClick.Invoke();
        Assert.Contains("Nothing happened.", game.Popups());
        Assert.False(game.wordMenu.activeSelf);
        Assert.True(shelf.transform.Find("FirstLetter").Find("A").gameObject.activeSelf);

        game.Use();
        Arrow(0, 2).onClick.Invoke();
        Arrow(4, 0).onClick.Invoke();
        // Escape closes the word menu without opening the pause layer and restores time. The
        // edited ZAAAB stays on the shelf.
        UnityHost.Press(KeyCode.Escape);
        UnityHost.Frame();
        Assert.False(game.wordMenu.activeSelf || game.pauseLayer.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(shelf.transform.Find("FifthLetter").Find("B").gameObject.activeSelf);
        Assert.False(shelf.transform.Find("FifthLetter").Find("A").gameObject.activeSelf);

        // Reopening keeps ZAAAB, so confirming at once opens the bookcase, plays its sound and
        // locks the shelf.
        game.Use();
        confirm.onClick.Invoke();
        UnityHost.Frame();
        Assert.True(bookcase.GetComponent<Animator>().GetBool("open") && bookcase.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("Something opens nearby...", game.Popups());
        Assert.True(shelf.transform.Find("FirstLetter").Find("Z").gameObject.activeSelf);
        Assert.False(shelf.GetComponent<UsableBase>().canInteract);
    }
}
