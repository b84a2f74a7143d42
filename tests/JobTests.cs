/*
 * Runs the example game from a fresh start in each test and drives it only through text command
 * lines, button clicks and timed key presses, then checks the active scene, object positions,
 * block and bubble properties, sprite names and which objects are active. Menu and Level restart
 * the game and pass each line to Program.Command in turn, so a line may change the scene before
 * the next one runs. The helpers look objects up by name, and optionally by exact position, in
 * Host.Objects each time they are called, so after a reload or respawn they return the new
 * objects. Positions are compared with Vector3 equality and z set to 0.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, then the rules the jobs rest on. Each test starts the
/// example anew and drives its scenes with the example's own commands.
/// </summary>
public class JobTests
{
    const string Right = "move right";

    // Carries the bubble from (0,1) round to (5,0), below the player at (5,1).
    static readonly string[] BubbleBelowThePlayer = { "move up", "pick", "move down", Right, Right, Right, Right, Right, "drop",
        "move left", "move up", "move up", Right, "move down", "pick" };

    /// <summary>
    /// Restarts the game with Program.Start(false), which every test but PrototypeController uses,
    /// and then runs the given lines.
    /// </summary>
    static void Menu(params string[] lines)
    {
        Program.Start(false);
        Run(lines);
    }

    /// <summary>
    /// The 1.2 second wait lets the level's first bubble appear. BubbleSpawner shows that it is
    /// still absent at 0.9 seconds and sits at (0,1) by 1.2 seconds, so the given lines can start
    /// by picking it up.
    /// </summary>
    static void Level(params string[] lines) => Menu(new[] { "click ButtonPlayLevel1", "wait 1.2" }.Concat(lines).ToArray());

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line);
        }
    }

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Returns the first object with that exact name, or null if there is none.
    /// </summary>
    static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Matches name and position together, because levels hold several objects named Block or
    /// Plant. For example, At(2f, 2f, "Plant") finds only the plant at (2,2).
    /// </summary>
    static GameObject At(float x, float y, string name) => Host.Objects.FirstOrDefault(o => o.name == name && o.transform.position == new Vector3(x, y, 0f));

    static bool IsAt(GameObject go, float x, float y) => go.transform.position == new Vector3(x, y, 0f);

    /// <summary>
    /// Looked up again on each use, so it reaches the current player after one has been destroyed
    /// and replaced.
    /// </summary>
    static MovementC Player => Find("Player").GetComponent<MovementC>();

    static (string, string) Look(GameObject go)
    {
        // Reads the property from a BlockScript if the object has one, otherwise from its
        // BubbleScript, so the object must carry one of the two.
        string property = go.GetComponent<BlockScript>()?.GetPropertys() ?? go.GetComponent<BubbleScript>().GetStolenProperty();
        // Pairs the property with the sprite name, such as ("Fire", "fireBlock"), so one assertion
        // checks both the rule state and the picture.
        return (property, go.GetComponent<SpriteRenderer>().sprite.name);
    }

    /// <summary>
    /// Returns activeInHierarchy in the order the names are given, and each name must exist.
    /// </summary>
    static bool[] Active(params string[] names) => names.Select(n => Find(n).activeInHierarchy).ToArray();

    [Fact]
    public void MenuPanels()
    {
        Menu();
        var panels = new[] { ("ButtonSelectLevel", "ButtonReturnFromLevelSelector", "PanelLevels"),
            ("ButtonHowToPlay", "ButtonReturnFromHowTo", "PanelHowToPlay"), ("ButtonCredits", "ButtonReturnCredits", "PanelCredits") };
        // Each open click shows its panel and hides the main panel and the credits button, and the
        // matching return click reverses both.
        foreach (var (open, back, panel) in panels)
        {
            Run("click " + open);
            Assert.Equal(new[] { true, false, false }, Active(panel, "MainPanel", "CreditsButton"));
            Run("click " + back);
            Assert.Equal(new[] { false, true, true }, Active(panel, "MainPanel", "CreditsButton"));
        }
    }

    [Fact]
    public void MenuButtonsThatLeave()
    {
        // Menu restarts the game on every pass, so each click is made from the main menu.
        for (int i = 1; i <= 5; i++)
        {
            Menu("click ButtonPlayLevel" + i);
            Assert.Equal("Level" + i, Scene);
        }
        Menu("click ButtonNewGame");
        Assert.Equal("HowToPlay", Scene);
        Menu("click ButtonExit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void HowToPlay()
    {
        Menu("click ButtonNewGame", "click ButtonPlay");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void CreditsAfterTheLastLevel()
    {
        // On Level5 one step left, followed by half a second, is enough to load the credits scene.
        Menu("click ButtonPlayLevel5", "move left", "wait 0.5");
        Assert.Equal("CreditsScene", Scene);
        Run("click returnToMenu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MenuBubbles()
    {
        Menu("wait 3");
        // After three seconds exactly three menu bubbles exist, within the bounds and speed limit
        // below, with differing positions and colours.
        GameObject[] bubbles = Host.Objects.Where(o => o.name == "MenuBubble(Clone)").ToArray();
        Assert.Equal(3, bubbles.Length);
        Assert.All(bubbles, b => Assert.True(b.transform.position.y > -6f && Mathf.Abs(b.transform.position.x) < 9.3f));
        Assert.All(bubbles, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.magnitude < 5.01f));
        Assert.NotEqual(0f, bubbles[0].transform.position.x);
        Assert.NotEqual(bubbles[1].transform.position.x, bubbles[2].transform.position.x);
        Assert.NotEqual(bubbles[1].GetComponent<SpriteRenderer>().color, bubbles[2].GetComponent<SpriteRenderer>().color);
        // Three more seconds later the first bubble has been destroyed.
        Run("wait 3");
        Assert.True(bubbles[0] == null);
    }

    [Fact]
    public void Cursor()
    {
        Menu("mouse 1920 1080", "wait 0.1");
        Vector3 cursor = Find("Cursor").transform.position;
        // The cursor is placed along the screen's aspect ratio, so y/x matches 1080/1920 to within
        // 0.01, with x past 1.
        Assert.True(cursor.x > 1f && Mathf.Abs(cursor.y / cursor.x - 1080f / 1920f) < 0.01f);
    }

    [Fact]
    public void Music()
    {
        Menu();
        GameObject music = Find("Music");
        Run("click ButtonPlayLevel1", "menu", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        // The Music object taken from the first menu is still there after a round trip through a
        // level, and it is the only object tagged Music.
        Assert.Same(music, Host.Objects.Single(o => o.CompareTag("Music")));
    }

    [Fact]
    public void GridWalk()
    {
        Level(Right);
        GameObject player = Find("Player");
        Assert.True(IsAt(player, 1f, 0f));
        Assert.Equal("PlayerIDLERight", player.GetComponent<Animator>().state);
        // The player's first child is turned so that its local down points right, the way the
        // player faces.
        Assert.True(player.transform.GetChild(0).rotation * new Vector3(0f, -1f, 0f) == Vector3.right);
        Program.Press(Vector2.up, 0.1f);
        Assert.Equal("PlayerWalkUp", player.GetComponent<Animator>().state);
        // The half-second wait comes before the next step can be taken. After it, one step up
        // lands the player on (1,1).
        Run("wait 0.5", "move up");
        Assert.True(IsAt(player, 1f, 1f));
    }

    [Fact]
    public void BubbleSpawner()
    {
        Menu("click ButtonPlayLevel1", "wait 0.9");
        Assert.Null(Find("Bubble(Clone)"));
        Run("wait 0.3");
        GameObject bubble = Find("Bubble(Clone)");
        Assert.True(IsAt(bubble, 0f, 1f));
        // Carrying the bubble into the plant at (2,2) destroys the bubble and leaves the plant in
        // place. One second later a new bubble appears at (0,1).
        Run("move up", "pick", Right, Right, "move up");
        Assert.True(bubble == null);
        Assert.NotNull(At(2f, 2f, "Plant"));
        Run("wait 1");
        Assert.True(IsAt(Find("Bubble(Clone)"), 0f, 1f));
    }

    [Fact]
    public void PickUpCarryDrop()
    {
        Level("move up", "pick", Right);
        GameObject bubble = Find("Bubble(Clone)");
        Assert.Same(Find("Player").transform, bubble.transform.parent);
        Assert.True(IsAt(bubble, 1f, 1f));
        // A pick where no bubble lies does not take the dropped one back, which stays unparented
        // at (1,1).
        Run("drop", "move down", "pick");
        Assert.Null(bubble.transform.parent);
        Assert.True(IsAt(bubble, 1f, 1f) && IsAt(Find("Player"), 1f, -1f));
    }

    [Fact]
    public void StealAndGive()
    {
        // The first step up brings the bubble next to the block at (1,2), and it takes the block's
        // Fire. A second push up gives the Fire back.
        Level("move up", "pick", Right, "move up");
        GameObject block = At(1f, 2f, "Block");
        GameObject bubble = Find("Bubble(Clone)");
        Assert.Equal(("Empty", "emptyBlock"), Look(block));
        Assert.Equal(("Fire", "fireBubble"), Look(bubble));
        Assert.False(block.transform.GetChild(0).gameObject.activeInHierarchy);
        Run("move up");
        Assert.Equal(("Fire", "fireBlock"), Look(block));
        Assert.Equal(("Empty", "emptyBubble"), Look(bubble));
        Assert.True(block.transform.GetChild(0).gameObject.activeInHierarchy);
    }

    [Fact]
    public void Clouds()
    {
        // The bubble takes Cloud from the block at (5,2). The block stays on layer 6 and solid,
        // and the player stays at (5,0).
        Level("move up", "pick", Right, Right, Right, Right, Right, "move up");
        GameObject cloud = At(5f, 2f, "Block");
        Assert.Equal(("Empty", "emptyBlock"), Look(cloud));
        Assert.True(cloud.layer == 6 && !cloud.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(("Cloud", "cloudBubble"), Look(Find("Bubble(Clone)")));
        Assert.True(IsAt(Find("Player"), 5f, 0f));
    }

    [Fact]
    public void Glass()
    {
        Level("move up", "pick", Right, Right, Right, "move up", Right);
        GameObject bubble = Find("Bubble(Clone)");
        Assert.Equal(("Glass", "glassBubble"), Look(bubble));
        // Pushing the glass bubble up removes both the block at (4,2) and the bubble.
        Run("move up");
        Assert.Null(At(4f, 2f, "Block"));
        Assert.True(bubble == null);
    }

    [Fact]
    public void Plants()
    {
        Level("move up", "pick", Right, "move up", Right, "move up");
        Assert.Null(At(2f, 2f, "Plant"));
        // Walking into a plant without a bubble destroys the player, and a new one stands at the
        // start (0,0).
        Level(Right, Right, "move up");
        GameObject player = Find("Player");
        Run("move up");
        Assert.True(player == null);
        Assert.True(IsAt(Find("Player"), 0f, 0f));
    }

    [Fact]
    public void Fire()
    {
        Level(Right, Right, Right, Right, Right);
        GameObject player = Find("Player");
        // A sixth step right, into the flames, destroys the player without leaving Level1.
        Run(Right);
        Assert.True(player == null);
        Assert.Equal("Level1", Scene);
        Level(BubbleBelowThePlayer);
        GameObject bubble = Find("Bubble(Clone)");
        Assert.Same(Find("Player").transform, bubble.transform.parent);
        // The carried bubble is gone 0.2 seconds after the step right.
        Run(Right, "wait 0.2");
        Assert.True(bubble == null);
        Level();
        bubble = Find("Bubble(Clone)");
        // Moving the flames onto a resting bubble destroys it within 0.6 seconds.
        Find("Flames").transform.position = bubble.transform.position;
        Run("wait 0.6");
        Assert.True(bubble == null);
    }

    [Fact]
    public void Goal()
    {
        Level("move left", "wait 0.5");
        Assert.Equal("Level2", Scene);
    }

    [Fact]
    public void BackToMenu()
    {
        Level("menu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void PrototypeController()
    {
        Program.Start(true);
        Run("click ButtonPlayLevel1", "wait 0.1", Right);
        Transform player = Find("Player").transform;
        Assert.True((player.position - new Vector3(1f, 0f, 0f)).magnitude < 0.01f);
        Program.Press(new Vector2(1f, 1f), 0.1f);
        Program.Press(Vector2.right, 0.5f);
        Run("wait 0.5");
        Assert.True((player.position - new Vector3(4f, 0f, 0f)).magnitude < 0.01f);
    }

    [Fact]
    public void FullBubbleAgainstFullBlockChangesNothing()
    {
        // A full Fire bubble pushed against a full Glass block leaves both unchanged and the
        // player at (3,0).
        Level("move up", "pick", Right, "move up", Right, Right, "move up");
        Assert.Equal(("Glass", "glassBlock"), Look(At(3f, 2f, "Block")));
        Assert.Equal(("Fire", "fireBubble"), Look(Find("Bubble(Clone)")));
        Assert.True(IsAt(Find("Player"), 3f, 0f));
    }

    [Fact]
    public void DiagonalsCooldownAndLongPressGiveNoStep()
    {
        Level();
        GameObject player = Find("Player");
        // Neither the diagonal press nor the right press just after it moves the player.
        Program.Press(new Vector2(1f, 1f), 0.1f);
        Program.Press(Vector2.right, 0.1f);
        Run("wait 0.5");
        Assert.True(IsAt(player, 0f, 0f));
        Input.SetAxis("Horizontal", 1f);
        Player.movementInput(new InputAction.CallbackContext { started = true });
        // A press reported with a duration of 0.6 gives no step.
        Player.movementInput(new InputAction.CallbackContext { performed = true, duration = 0.6 });
        Run("wait 0.6");
        Assert.True(IsAt(player, 0f, 0f));
        // Input of (1,-0.5) gives one step right.
        Program.Press(new Vector2(1f, -0.5f), 0.1f);
        Run("wait 0.5");
        Assert.True(IsAt(player, 1f, 0f));
    }

    [Fact]
    public void ReleasingDuringAStepDropsWhenItEnds()
    {
        Level("move up", "pick");
        Transform bubble = Find("Bubble(Clone)").transform;
        Program.Press(Vector2.right, 0.1f);
        // Releasing pick during a step keeps the bubble carried until the step ends. It is dropped
        // at (1,1) by 0.6 seconds.
        Player.PickUp(new InputAction.CallbackContext { canceled = true });
        Run("wait 0.2");
        Assert.NotNull(bubble.parent);
        Run("wait 0.4");
        Assert.Null(bubble.parent);
        Assert.True(IsAt(bubble.gameObject, 1f, 1f));
    }

    [Fact]
    public void CloudStopsACarriedEmptyBubbleNotAFullOne()
    {
        // With the empty bubble from the route above, the step up is blocked: the player stays at
        // (5,1) and the block keeps its Cloud.
        Level(BubbleBelowThePlayer.Append("move up").ToArray());
        Assert.True(IsAt(Find("Player"), 5f, 1f));
        Assert.Equal(("Cloud", "cloudBlock"), Look(At(5f, 2f, "Block")));
        // A bubble holding Fire goes on into (5,2), while the player stops at (5,1).
        Level("move up", "pick", Right, "move up", Right, Right, Right, Right, "move up");
        Assert.True(IsAt(Find("Player"), 5f, 1f) && IsAt(Find("Bubble(Clone)"), 5f, 2f));
    }

    [Fact]
    public void UnknownLinesAndButtonsAreReportedAndChangeNothing()
    {
        Menu();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured so the Skipped reports can be counted. It is restored before
        // the assertions.
        Console.SetOut(output);
        Run("fly", "click Nope", "move up", "wait soon");
        Console.SetOut(console);
        // Splitting on Skipped gives one more piece than there are reports, so four skipped lines
        // give five pieces.
        Assert.Equal(4, output.ToString().Split("Skipped").Length - 1);
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(new[] { true, false }, Active("MainPanel", "PanelLevels"));
    }
}
