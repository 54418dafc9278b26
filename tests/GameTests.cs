/*
 * Tests that load the game's scenes through Engine and Host, step whole frames while holding keys
 * or sending named clicks and commands, and then check the scene name, grid cells, hero selection,
 * lamp activity, fades and music. GameTest puts the shared static state back before each scene
 * loads, so each test starts from a fresh scene. Positions and cells use a grid of 0.64 units,
 * which Place and the grid checks both depend on. RuleTests also calls single components directly,
 * including private trigger handlers through reflection, to check edge cases that play alone
 * cannot reach.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's scene is one static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start program's scenes and drives them with its frames and keys.</summary>
public abstract class GameTest {
    /// <summary>
    /// Each step resets state that the previous test could leave behind. QuitAsked is cleared so
    /// that a quit test only sees its own request, and every object is destroyed so that no earlier
    /// hero, grid or music object is found by Find or Hero.
    /// </summary>
    protected static void Load(string scene) {
        Host.Register();
        Engine.QuitAsked = false;
        foreach (GameObject obj in Engine.Objects) {
            Object.Destroy(obj);
        }
        Engine.Load(scene);
    }

    /// <summary>
    /// The frame count comes first here so that the keys can be a params list. Host.Run takes the
    /// same two values in the opposite order.
    /// </summary>
    protected static void Run(int frames, params KeyCode[] keys) => Host.Run(keys, frames);
    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static string Scene => Application.loadedLevelName;
    protected static Grid Grid => Find<Grid>();
    /// <summary>
    /// First throws InvalidOperationException when no object has that name, so a missing hero fails
    /// the test at this point.
    /// </summary>
    protected static Character Hero(string name) => Engine.Objects.First(o => o.name == name).GetComponent<Character>();
    /// <summary>
    /// This turns a cell into a world position at the centre of a 0.64-unit cell, with y raised by
    /// 0.45. For example, column 21 and row 1 give (13.76, 1.09).
    /// </summary>
    protected static void Place(string hero, int column, int row) => Hero(hero).transform.position = new Vector3(column * 0.64f + 0.32f, row * 0.64f + 0.45f);
}

public class JobTests : GameTest {
    [Fact]
    public void MainMenuPlaysOpensCreditsAndQuits() {
        Load("MainMenu");
        Host.Do("click OnPlayClicked");
        Assert.Equal("Level1", Scene);
        Load("MainMenu");
        Host.Do("click OnCreditsClicked");
        Assert.Equal("Credits", Scene);
        Load("MainMenu");
        Host.Do("click OnExitClicked");
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void CreditsBackReturnsToMainMenu() {
        Load("Credits");
        Host.Do("click DoIt");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void LevelIsBuiltFromThePictureAndFramed() {
        Load("Level1");
        Run(2);
        Assert.IsType<SolidBlock>(Grid.GetBlockAtPosition(0, 0));
        Assert.IsType<DestroyableBlock>(Grid.GetBlockAtPosition(20, 3));
        Assert.True(Grid.IsFree(8, 3));
        WinZone goal = Find<WinZone>();
        // The goal is expected at column 28. The heroes that the goal test places at columns 21
        // and 22 walk right to reach it.
        Assert.Equal(28, Grid.GetPositionInGrid(goal.transform.position).X);
        Assert.Same(goal.transform, goal.Lamp.transform.parent);

        Camera camera = Find<Camera>();
        // The checked values are 9.6, which is half of 30 columns × 0.64 = 19.2, and 5.44, which
        // is half of 17 rows × 0.64 = 10.88. These match the 0–29 and 0–16 cell ranges that
        // GridCellsAndBounds probes.
        Assert.Equal(9.6f, camera.transform.position.x, 3);
        Assert.Equal(5.44f, camera.orthographicSize, 3);
        // The side walls are the objects left with the default name that have no DeathZone. Their
        // x values are sorted and rounded to two places so that float error does not matter.
        float[] walls = Engine.Objects.Where(o => o.name == "New Game Object" && o.GetComponent<DeathZone>() == null)
            .Select(o => o.transform.position.x).OrderBy(x => x).ToArray();
        // Each wall sits 0.07 outside the 0 to 19.2 span of the grid.
        Assert.Equal(new[] { -0.07f, 19.27f }, walls.Select(x => (float)System.Math.Round(x, 2)));
        Assert.Equal(-2f, Find<DeathZone>().transform.position.y, 3);
    }

    [Fact]
    public void TabSelectsTheOtherHeroWhichAloneMovesAndJumps() {
        Load("Level1");
        Run(1);
        Character builder = Hero("Builder"), destroyer = Hero("Destroyer");
        Vector3 builderAt = builder.transform.position, destroyerAt = destroyer.transform.position;
        // The Builder starts selected, so one Tab hands control to the Destroyer. The Builder's x
        // staying the same afterwards shows that input reaches only the selected hero.
        Run(1, KeyCode.Tab);
        Assert.True(destroyer.IsSelected && !builder.IsSelected);
        Run(10, KeyCode.RightArrow);
        Run(5, KeyCode.Space);
        Assert.True(destroyer.transform.position.x > destroyerAt.x + 0.5f);
        Assert.True(destroyer.transform.position.y > destroyerAt.y + 0.3f);
        Assert.Equal(builderAt.x, builder.transform.position.x, 3);
    }

    [Fact]
    public void BuilderBridgesThePitAndBuildsUnderAJump() {
        Load("Level1");
        // With the Builder selected, 110 frames of RightArrow take it over the pit. Cells (8,3)
        // and (9,3) were free beforehand, so blocks there must have been built on the way.
        Run(110, KeyCode.RightArrow);
        Assert.IsType<DestroyableBlock>(Grid.GetBlockAtPosition(8, 3));
        Assert.IsType<DestroyableBlock>(Grid.GetBlockAtPosition(9, 3));
        Builder builder = (Builder)Hero("Builder");
        Point column = Grid.GetPositionInGrid(builder.transform.position);
        // After one jump frame and 60 idle frames, a block is expected in the Builder's column at
        // row 4, with the Builder standing on it at row 5.
        Run(1, KeyCode.Space);
        Run(60);
        Assert.IsType<DestroyableBlock>(Grid.GetBlockAtPosition(column.X, 4));
        Assert.Equal(5, Grid.GetPositionInGrid(builder.transform.position).Y);
        Assert.True(builder.rightBuildPreview.activeSelf);
    }

    [Fact]
    public void DestroyerBreaksTheBlockUnderItAfterASecond() {
        Load("Level1");
        Run(110, KeyCode.RightArrow);
        Run(1, KeyCode.Tab);
        // The Destroyer walks onto the bridge. The block under it still stands after 30 frames and
        // is gone by 60, while the solid edge at (7,3) is left alone.
        Run(35, KeyCode.RightArrow);
        Run(30);
        Assert.NotNull(Grid.GetBlockAtPosition(8, 3));
        Run(30);
        Assert.Null(Grid.GetBlockAtPosition(8, 3));
        Assert.IsType<SolidBlock>(Grid.GetBlockAtPosition(7, 3));
    }

    [Fact]
    public void HeroInThePitDiesAndTheLevelLoadsAgain() {
        Load("Level1");
        Grid first = Grid;
        GameObject destroyer = Hero("Destroyer").gameObject;
        // The Destroyer walks into the pit that no one has bridged. Tab twice then gives control
        // back to the Builder while the Destroyer falls.
        Run(1, KeyCode.Tab);
        Run(40, KeyCode.RightArrow);
        Run(35);
        Run(1, KeyCode.Tab);
        Run(1, KeyCode.Tab);
        Assert.True(Hero("Builder").IsSelected);
        Run(23);
        // The dead hero's old object is inactive. The scene name stays Level1, but a different
        // Grid instance proves that the level was loaded again.
        Assert.False(destroyer.activeSelf);
        Assert.Equal("Level1", Scene);
        Assert.NotSame(first, Grid);
    }

    [Fact]
    public void EachHeroInTheGoalDimsTheLampAndBothLoadTheNextLevel() {
        Load("Level1");
        Run(1);
        // The heroes are placed a few columns left of the goal at column 28. Lamp activity starts
        // at 2 and goes down by one for each hero inside the goal.
        Place("Builder", 21, 1);
        Place("Destroyer", 22, 1);
        Lamp lamp = Find<Lamp>();
        Run(40, KeyCode.RightArrow);
        Assert.Equal(1, lamp.Activity);
        // Walking back out raises the activity again, so an exit undoes its entry.
        Run(40, KeyCode.LeftArrow);
        Assert.Equal(2, lamp.Activity);
        Run(40, KeyCode.RightArrow);
        Run(1, KeyCode.Tab);
        Run(40, KeyCode.RightArrow);
        // With both heroes inside, the activity reaches 0, and 25 frames later the next scene,
        // End, is loaded.
        Assert.Equal(0, lamp.Activity);
        Run(25);
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void PauseMenuShowsHidesResumesRestartsAndQuits() {
        Load("Level1");
        Run(1);
        GameObject menu = Find<Player>().PauseMenu.gameObject;
        // Escape toggles the menu both ways. OnResumeClick hides it, and a different Grid 30
        // frames after OnRestartClick shows that the level was reloaded.
        Run(1, KeyCode.Escape);
        Assert.True(menu.activeSelf);
        Run(1, KeyCode.Escape);
        Assert.False(menu.activeSelf);
        Run(1, KeyCode.Escape);
        Host.Do("click OnResumeClick");
        Assert.False(menu.activeSelf);
        Grid first = Grid;
        Run(1, KeyCode.Escape);
        Host.Do("click OnRestartClick");
        Run(30);
        Assert.NotSame(first, Grid);
        Run(1, KeyCode.Escape);
        Host.Do("click OnQuitClick");
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void EndShowsBeforeThenAfterThenMainMenu() {
        Load("End");
        EndController end = Find<EndController>();
        // Escape pressed here does not leave the scene early. After 120 frames After is shown in
        // place of Before, and MainMenu follows by frame 295.
        Run(1, KeyCode.Escape);
        Run(20);
        Assert.Equal("End", Scene);
        Run(100);
        Assert.True(end.After.activeSelf && !end.Before.activeSelf);
        Run(175);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MusicCarriesOnFadesAtEndAndGoesAtMainMenu() {
        Load("Level1");
        Run(1);
        BackgroundMusic music = Find<BackgroundMusic>();
        // IDDQD jumps to End after 100 frames. The same music object is still found there with its
        // volume already lowered, and it no longer exists once MainMenu loads.
        Host.Do("IDDQD");
        Run(110);
        Assert.Equal("End", Scene);
        Assert.Same(music, Find<BackgroundMusic>());
        Assert.True(music.Music.volume < 0.95f);
        Run(300);
        Assert.Equal("MainMenu", Scene);
        Assert.Null(Find<BackgroundMusic>());
    }

    [Fact]
    public void HintFadesInInItsZoneOutOnTabAndTabFirstCancelsIt() {
        Load("Level1");
        // The hint is visible after 10 frames. Tab makes it fade, and pressing Tab on the first
        // frame of a fresh load keeps it at alpha 0.
        Run(10);
        SpriteRenderer hint = Find<Tutorial>().spriteRenderer;
        float shown = hint.color.a;
        Assert.True(shown > 0.2f);
        Run(5, KeyCode.Tab);
        Assert.True(hint.color.a < shown);
        Load("Level1");
        Run(1, KeyCode.Tab);
        Run(30);
        Assert.Equal(0f, Find<Tutorial>().spriteRenderer.color.a);
    }

    [Fact]
    public void IddqdLoadsEndAfterItsCount() {
        Load("Level1");
        Host.Do("IDDQD");
        Run(99);
        Assert.Equal("Level1", Scene);
        Run(1);
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void MenuCameraFitsThePictureWidth() {
        Load("Credits");
        Run(1);
        // The expected size depends on the screen's aspect ratio, because fitting a width sets the
        // orthographic half-height from that width divided by the aspect.
        Assert.Equal(5.4f, Find<Camera>().orthographicSize, 4);
    }
}

public class RuleTests : GameTest {
    [Fact]
    public void GridCellsAndBounds() {
        Load("Level1");
        Run(1);
        Assert.Equal(new Point(2, 1), Grid.GetPositionInGrid(new Vector3(1.3f, 0.7f)));
        // The expected cells show how positions map: x -0.3 / 0.64 ≈ -0.47 gives column 0, while y
        // -0.7 / 0.64 ≈ -1.09 gives row -1. Division by 0.64 is therefore expected to truncate
        // toward zero rather than floor.
        Assert.Equal(new Point(0, -1), Grid.GetPositionInGrid(new Vector3(-0.3f, -0.7f)));
        // Spawn returns null outside columns 0–29 and on an occupied cell, and it leaves the
        // existing solid block in place. Destroy outside the grid or on an empty cell is expected
        // not to throw, and cells outside the grid count as free.
        Assert.Null(Grid.Spawn(BlockType.Solid, 30, 0));
        Assert.Null(Grid.Spawn(BlockType.Destroyable, -1, 5));
        Assert.Null(Grid.Spawn(BlockType.Destroyable, 0, 0));
        Assert.IsType<SolidBlock>(Grid.GetBlockAtPosition(0, 0));
        Grid.Destroy(-1, 0);
        Grid.Destroy(0, 17);
        Grid.Destroy(8, 3);
        Assert.True(Grid.IsFree(-1, 0) && Grid.IsFree(30, 16) && Grid.IsFree(0, 17));
    }

    [Fact]
    public void LampStaysWithinItsRangeAndReverseSwaps() {
        Lamp lamp = new GameObject().AddComponent<Lamp>();
        lamp.Renderer = lamp.gameObject.AddComponent<SpriteRenderer>();
        // Activity is kept within 0 to 2: raising it from 2 stays at 2, and a third lowering stays
        // at 0. Alpha follows activity / 2, and reverse makes a decrease act as an increase,
        // giving 1 and 0.5.
        lamp.IncreaseActivity();
        Assert.Equal(2, lamp.Activity);
        lamp.DecreaseActivity();
        lamp.DecreaseActivity();
        lamp.DecreaseActivity();
        Assert.Equal(0, lamp.Activity);
        Assert.Equal(0f, lamp.Renderer.color.a);
        lamp.reverse = true;
        lamp.DecreaseActivity();
        Assert.Equal(1, lamp.Activity);
        Assert.Equal(0.5f, lamp.Renderer.color.a);
    }

    [Fact]
    public void TabWrapsSkipsDeadHeroesAndNeedsOneAlive() {
        Load("Level1");
        Run(25);
        Character builder = Hero("Builder"), destroyer = Hero("Destroyer");
        Run(1, KeyCode.Tab);
        Run(1, KeyCode.Tab);
        Assert.True(builder.IsSelected);
        // Deactivating a hero makes Tab skip it. Once both heroes are inactive, Tab keeps the last
        // selection, and the level is not reloaded, since the Builder's object is still the same
        // one.
        builder.gameObject.SetActive(false);
        Run(1, KeyCode.Tab);
        Run(1, KeyCode.Tab);
        Assert.True(destroyer.IsSelected);
        destroyer.gameObject.SetActive(false);
        Run(1, KeyCode.Tab);
        Assert.True(destroyer.IsSelected);
        Assert.Same(builder.gameObject, Hero("Builder").gameObject);
    }

    [Fact]
    public void GoalCountsEachHeroOnceAndNothingOnceLoading() {
        Load("Level1");
        Run(1);
        WinZone goal = Find<WinZone>();
        Collider2D builder = Hero("Builder").GetComponent<BoxCollider2D>(), destroyer = Hero("Destroyer").GetComponent<BoxCollider2D>();
        // The private trigger handlers are called through reflection with the heroes' colliders.
        // GetMethod returns null if a name is not found, and the Invoke call then throws.
        void Send(string message, Collider2D other) => typeof(WinZone).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(goal, new object[] { other });
        Send("OnTriggerEnter2D", builder);
        // A second entry by the same hero counts only once, and the exit of a hero that never
        // entered changes nothing.
        Send("OnTriggerEnter2D", builder);
        Assert.Equal(1, goal.Lamp.Activity);
        Send("OnTriggerExit2D", destroyer);
        Assert.Equal(1, goal.Lamp.Activity);
        Send("OnTriggerExit2D", builder);
        Assert.Equal(2, goal.Lamp.Activity);
        Send("OnTriggerEnter2D", builder);
        Send("OnTriggerEnter2D", destroyer);
        // Both heroes being inside drops the activity to 0 and starts the next load. The Builder's
        // later exit is then ignored, so the activity stays at 0.
        Send("OnTriggerExit2D", builder);
        Assert.Equal(0, goal.Lamp.Activity);
    }

    [Fact]
    public void FadeAskedDuringAnotherDoesNotStart() {
        Load("Level1");
        Run(1);
        UnityEngine.UI.Image image = Find<UnityEngine.UI.Image>();
        float alpha = image.color.a;
        // FadeOut is asked for while the level's own fade is still running. The image's alpha
        // still falling one frame later shows that the running fade carries on.
        Find<Fader>().FadeOut();
        Run(1);
        Assert.True(image.color.a < alpha);
    }

    [Fact]
    public void BlockAskedAgainWhileCrackingIsClearedOnce() {
        Load("Level1");
        Run(1);
        Block lid = Grid.GetBlockAtPosition(20, 3);
        // Sounds are written to the console, so the output is captured in a string to count them.
        // Console.Out is restored before the asserts so that a failing assert still leaves it in
        // place.
        TextWriter console = Console.Out, sounds = new StringWriter();
        Console.SetOut(sounds);
        lid.Destroy();
        Run(10);
        // Asking again 10 frames into the cracking must not start a second crack. Exactly one
        // crackling line is expected, and the cell ends up free.
        lid.Destroy();
        Run(45);
        Console.SetOut(console);
        Assert.Single(Regex.Matches(sounds.ToString(), "crackling"));
        Assert.True(Grid.IsFree(20, 3));
    }
}
