/*
 * Plays each job of the face-cleaning scene from start to end, each test on its own Layout: the
 * loading bar, the kept object, the scene start, the next and back buttons, then the tools in
 * turn. Tools are moved in with Bring, dragged with Layout.Drag and given time with Engine.Run,
 * whose frames last 0.02 s each. Results are read from positions, counts of active children,
 * sprite alpha through Alpha, and Plays, which a test adds to a tool's star particle.
 * Assert.Single on the distinct times in Plays checks that the star started in exactly one frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the scene as the example lays it out, played with the stand-in's mouse and frames.
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance of the class for every test, so each test builds its own
    /// Layout.
    /// </summary>
    readonly Layout scene = new Layout();

    // Brings a tool in as the tool before it slides it in when its work is done.
    internal static void Bring(Component tool, float x = 0)
    {
        // Vector3 is a struct, so x is set on a copy that is then written back; y and z stay where
        // the tool rests.
        var position = tool.transform.position;
        position.x = x;
        tool.transform.position = position;
    }

    internal static float Alpha(GameObject sprite) => sprite.GetComponent<tk2dSprite>().color.a;

    internal static Vector3 ChildPosition(GameObject parent, int index) => parent.transform.GetChild(index).position;

    // Notes the frames in which the star that a tool shows when its work is done starts playing.
    internal class Plays : MonoBehaviour
    {
        public readonly System.Collections.Generic.List<float> frames = new System.Collections.Generic.List<float>();
        void OnEnable() => frames.Add(Time.time);
    }

    [Fact]
    public void LoadingBarGrowsToFullInThreeSecondsThenTheScreenHides()
    {
        var bar = scene.LoadingScreen.transform.GetChild(0);
        // At 0.02 s a frame, 1.5 s is about 75 frames, half of three seconds, so the bar's x scale
        // should be near 0.5. The range from 0.45 to 0.55 allows for frame steps.
        Engine.Run(1.5f);
        Assert.InRange(bar.localScale.x, 0.45f, 0.55f);
        Assert.True(scene.LoadingScreen.activeSelf);
        // Another 1.6 s takes the clock past 3 s, after which x must be exactly 1 and the screen
        // must be inactive.
        Engine.Run(1.6f);
        Assert.Equal(1, bar.localScale.x);
        Assert.False(scene.LoadingScreen.activeSelf);
    }

    [Fact]
    public void SecondKeptObjectIsDestroyedAndTheFirstSurvivesLoadLevel()
    {
        var second = new GameObject("SecondDontDestoryObject");
        second.AddComponent<DontDestoryObject>();
        Assert.True(second == null);
        // LoadLevel ends every root object that was not kept, so scene.Kept must remain and
        // scene.Scene must be gone.
        Application.LoadLevel("WaxScene");
        Assert.True(scene.Kept != null);
        Assert.True(scene.Scene == null);
    }

    [Fact]
    public void SceneStartShowsTheChosenCharacterAndAsksDmadForTheEventAndInterstitial()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        // CharacterId is set before the first frame, because Start runs in that frame; afterwards
        // only child 2 of Characters should be active.
        GameManager.Instance.CharacterId = 2;
        Engine.Frame();
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => scene.Characters.transform.GetChild(i).gameObject.activeSelf));
        Assert.Contains("event: FaceCleaningScene", log.ToString());
        Assert.Contains("interstitial: 3", log.ToString());
    }

    [Fact]
    public void NextAndBackLoadWaxSceneAndMaskMaking()
    {
        var cleaning = scene.Scene.GetComponent<CleaningScene>();
        cleaning.onNextClick();
        Assert.Equal("WaxScene", Application.loadedLevelName);
        cleaning.onBackClick();
        Assert.Equal("MaskMaking", Application.loadedLevelName);
    }

    [Fact]
    public void TweezersTakeThreeHairsToTheTrayThenTheScissorsSlideIn()
    {
        var tweezers = scene.Tweezers;
        var star = tweezers.StarParticle.AddComponent<Plays>();
        for (int i = 0; i < 3; i++)
        {
            // Each pass drags hair i to the tray. After the first two passes the tray shows one
            // more active child each time, and 0.6 s lets the tweezers settle before the next
            // pass.
            Layout.Drag(tweezers, tweezers.pickerCollider, 40, ChildPosition(tweezers.Hairs, i), Layout.TrayIn);
            if (i < 2) Assert.Equal(i + 1, Layout.ActiveChildren(scene.Tray));
            Engine.Run(0.6f);
        }
        Assert.Equal(0, Layout.ActiveChildren(tweezers.Hairs));
        Assert.Equal(new Vector3(0, -4.28f, 0), scene.Scissors.transform.position);
        Assert.True(tweezers == null);
        Assert.Single(star.frames.Distinct());
    }

    [Fact]
    public void ScissorsCutBothHairsThenTheEarCleanerComesIn()
    {
        var scissors = scene.Scissors;
        Bring(scissors);
        // A single drag runs from hair 0 straight to hair 1, cutting both in one move.
        Layout.Drag(scissors, scissors.ScissorCollider, 5, ChildPosition(scissors.Hairs, 0), ChildPosition(scissors.Hairs, 1));
        Engine.Run(1.6f);
        Assert.Equal(0, Layout.ActiveChildren(scissors.Hairs));
        Assert.Equal(new Vector3(0, -3.9f, 0), scene.EarCleaner.transform.position);
        Assert.True(scissors == null);
    }

    [Fact]
    public void EarCleanerTakesBothDirtBitsToTheTrayThenTheSoapComesIn()
    {
        var cleaner = scene.EarCleaner;
        var star = cleaner.StarParticle.AddComponent<Plays>();
        Bring(cleaner);
        for (int i = 0; i < 2; i++)
        {
            Layout.Drag(cleaner, cleaner.pinCollider, 40, ChildPosition(cleaner.Dirt, i), Layout.TrayIn);
            // Only after the first bit is tray child 0 checked, and it must be active.
            if (i == 0) Assert.True(scene.Tray.transform.GetChild(0).gameObject.activeSelf);
            Engine.Run(0.6f);
        }
        Assert.Equal(0, Layout.ActiveChildren(cleaner.Dirt));
        Assert.Equal(0, scene.Soap.transform.position.x);
        Assert.True(cleaner == null);
        Assert.Single(star.frames.Distinct());
    }

    [Fact]
    public void SoapLathersAll37SpotsThenTheShowerComesIn()
    {
        var star = scene.Soap.StarParticle.AddComponent<Plays>();
        Bring(scene.Soap);
        Layout.Drag(scene.Soap, scene.Soap.gameObject, 40, Layout.Face);
        var spots = scene.Soap.SoapEffect.transform;
        // All 37 spots must reach alpha 1 or more during the drag itself, before any extra time
        // runs.
        Assert.All(Enumerable.Range(0, 37), i => Assert.True(Alpha(spots.GetChild(i).gameObject) >= 1));
        Engine.Run(0.6f);
        Assert.Equal(0, scene.Shower.transform.position.x);
        Assert.Single(star.frames.Distinct());
    }

    [Fact]
    public void ShowerRinsesTheSpotsAndWashesTheMudOffThenTheTowelComesAndTheShowerWaits()
    {
        var shower = scene.Shower;
        var spots = shower.SoapEffect.transform;
        // The spots are set just above full alpha, so this test starts from lathered spots without
        // playing the soap job.
        for (int i = 0; i < spots.childCount; i++) spots.GetChild(i).GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1.02f);
        Bring(shower);
        Layout.Drag(shower, shower.ShowerCollider, 120, Layout.Face);
        Engine.Run(1.1f);
        Assert.All(Enumerable.Range(0, 37), i => Assert.True(Alpha(spots.GetChild(i).gameObject) <= 0));
        Assert.True(Alpha(shower.FaceMud) <= 0);
        Assert.Equal(0, shower.Towel.transform.position.x);
        // The shower returns to x 10 and keeps pulsing, because it is needed again after the
        // brush.
        Assert.Equal(new Vector3(10, -4.28f, 0), shower.transform.position);
        Assert.True(shower.GetComponent<ScaleTo>().enabled);
    }

    [Fact]
    public void TowelDriesTheFaceAndFillsTheBarThenThePimpleRemoverComesIn()
    {
        var towel = scene.Towel;
        var star = towel.StarParticle.AddComponent<Plays>();
        Bring(towel);
        Layout.Drag(towel, towel.gameObject, 220, Layout.Face);
        Engine.Run(0.6f);
        Assert.True(Alpha(towel.ShowerEffect) <= 0);
        // Allows 0.01 either way around a full y scale on the bar.
        Assert.InRange(towel.Pbar.transform.GetChild(0).localScale.y, 0.99f, 1.01f);
        Assert.Equal(new Vector3(-0.7f, -4.01f, 0), scene.PimpleRemover.transform.position);
        Assert.Single(star.frames.Distinct());
    }

    [Fact]
    public void PimpleRemoverTakesFivePimplesThenTheBowlWithTheBrushComesIn()
    {
        var remover = scene.PimpleRemover;
        Bring(remover, -0.7f);
        for (int i = 0; i < 5; i++)
        {
            Layout.Drag(remover, remover.pimpleCollider, 3, ChildPosition(remover.pimples, i));
            // 2.5 s for each pimple outlasts the two seconds the remover spends on one, so the
            // next press is not ignored.
            Engine.Run(2.5f);
        }
        Assert.Equal(0, Layout.ActiveChildren(remover.pimples));
        Assert.Equal(new Vector3(0, -4.28f, 0), scene.Brush.transform.position);
        Assert.True(remover == null);
    }

    [Fact]
    public void BrushPutsTheMaskOnThenTheShowerComesBack()
    {
        var brush = scene.Brush;
        var star = brush.StarParticle.AddComponent<Plays>();
        Bring(scene.PimpleRemover.Bowl.transform);
        Layout.Drag(brush, brush.Brush, 220, Layout.Face);
        Assert.True(Alpha(brush.FaceMask) >= 1);
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(0, -4.28f, 0), scene.Shower.transform.position);
        Assert.True(brush == null);
        Assert.Single(star.frames.Distinct());
    }

    [Fact]
    public void ShowerOverTheMaskWashesItOffThenBalloonsAndNextComeIn()
    {
        var shower = scene.Shower;
        // The mask is made opaque and setShowerPos is called directly, so this test starts from a
        // masked face without playing the earlier jobs.
        shower.Mask.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
        shower.setShowerPos();
        Bring(shower);
        Layout.Drag(shower, shower.ShowerCollider, 120, Layout.Face);
        Engine.Run(0.6f);
        Assert.True(Alpha(shower.Mask) <= 0);
        Assert.True(shower.Baloons.activeSelf);
        Assert.Equal(2.4f, shower.Next.transform.position.x);
        Assert.True(shower == null);
    }

    [Fact]
    public void ScaleToPulsesTheToolUntilADragSwitchesItOff()
    {
        var tool = scene.Tweezers.transform;
        // Sixty frames cover 1.2 s. At ScaleTo's default speed of 6 that is 7.2 radians, more than
        // one period of about 6.28, so the default amount of 0.1 swings the scale to about 1.1 and
        // 0.9.
        var scales = Enumerable.Range(0, 60).Select(_ => { Engine.Frame(); return tool.localScale.x; }).ToArray();
        Assert.True(scales.Max() > 1.05f && scales.Min() < 0.95f);
        // A press on the tool's own screen point must switch ScaleTo off, so the scale then stays
        // unchanged through one more second.
        Engine.MouseDown(Camera.main.WorldToScreenPoint(tool.position));
        var held = tool.localScale;
        Engine.Run(1);
        Assert.Equal(held, tool.localScale);
    }
}
