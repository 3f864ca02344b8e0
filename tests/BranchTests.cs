/*
 * Checks how the scene handles misplays: a tool dropped on empty space, tweezers reaching the tray
 * with no hair held, a press on the pimple remover while it is busy, and a scissor blade held on
 * one hair. Each test gets a fresh Layout, plays the move with Layout.Drag and Engine.Run, and
 * asserts positions, counts of active children and whether the next tool slid in. The helpers
 * Bring and ChildPosition come from JobTests through the static import.
 */
using UnityEngine;
using Xunit;
using static JobTests;

// The branches that the jobs rest on, each a way a player can get a tool wrong.
public class BranchTests
{
    readonly Layout scene = new Layout();

    [Fact]
    public void ToolDroppedWithoutTouchingAnythingGoesBackToItsPlaceAndStaysInPlay()
    {
        var tweezers = scene.Tweezers;
        // The drop point at (3, -1) touches nothing, so after 0.6 s the tweezers must be back at
        // rest and still pulsing. The tray stays at x -5, all three hairs stay active and the
        // scissors stay at x 10, which shows that nothing counted.
        Layout.Drag(tweezers, tweezers.pickerCollider, 5, new Vector3(3, -1, 0));
        Engine.Run(0.6f);
        Assert.Equal(new Vector3(0, -4.28f, 0), tweezers.transform.position);
        Assert.Equal(-5, scene.Tray.transform.position.x);
        Assert.True(tweezers.GetComponent<ScaleTo>().enabled);
        Assert.Equal(3, Layout.ActiveChildren(tweezers.Hairs));
        Assert.Equal(10, scene.Scissors.transform.position.x);
    }

    [Fact]
    public void TweezersOverTheTrayWithNoHairHeldPutNothingThere()
    {
        var tweezers = scene.Tweezers;
        Layout.Drag(tweezers, tweezers.pickerCollider, 40, ChildPosition(tweezers.Hairs, 0), Layout.TrayIn);
        Engine.Run(0.6f);
        // The first drag already carried hair 0 to the tray, so this drag, made with empty
        // tweezers, must leave the tray at one active child and the hairs at two.
        Layout.Drag(tweezers, tweezers.pickerCollider, 40, Layout.TrayIn);
        Assert.Equal(1, Layout.ActiveChildren(scene.Tray));
        Assert.Equal(2, Layout.ActiveChildren(tweezers.Hairs));
    }

    [Fact]
    public void PimpleRemoverIgnoresAPressDuringItsTwoSecondsOnAPimple()
    {
        var remover = scene.PimpleRemover;
        Bring(remover, -0.7f);
        Layout.Drag(remover, remover.pimpleCollider, 3, ChildPosition(remover.pimples, 0));
        Engine.Run(0.5f);
        // This press comes 0.5 s into the first pimple's two seconds, so pimple 1 must still be
        // active afterwards, leaving four pimples.
        Layout.Drag(remover, remover.pimpleCollider, 3, ChildPosition(remover.pimples, 1));
        Engine.Run(2);
        Assert.Equal(4, Layout.ActiveChildren(remover.pimples));
        Assert.True(remover.pimples.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ScissorsCountEachHairOnceHoweverLongTheBladeStaysOnIt()
    {
        var scissors = scene.Scissors;
        Bring(scissors);
        var hair = ChildPosition(scissors.Hairs, 0);
        // One drag holds the blade on hair 0 while moving straight down from it. The ear cleaner
        // staying at x 10 shows that the hair counted once, and only cutting the second hair
        // brings the cleaner to x 0.
        Layout.Drag(scissors, scissors.ScissorCollider, 100, hair, new Vector3(hair.x, -7, 0));
        Engine.Run(1.6f);
        Assert.Equal(1, Layout.ActiveChildren(scissors.Hairs));
        Assert.Equal(10, scene.EarCleaner.transform.position.x);
        Layout.Drag(scissors, scissors.ScissorCollider, 5, ChildPosition(scissors.Hairs, 1));
        Engine.Run(1.6f);
        Assert.Equal(0, scene.EarCleaner.transform.position.x);
    }
}
