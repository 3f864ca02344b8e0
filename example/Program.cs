/*
 * Plays the laid-out scene from loading to the next level, printing one line per step. Each tool
 * is dragged in order with Layout.Drag, the clock runs on so the effects finish, and counts are
 * read back from the scene's objects. Show adds the tools currently near the face's centre line,
 * and TakeEachToTray repeats one drag per piece.
 */
using System;
using System.Linq;
using UnityEngine;

// Does Unity's part for the FaceCleaningScene: lays it out, then plays it through as a player would, one line a step.
var scene = new Layout();
// This is set before any Frame, so it is in place when the first Frame calls Start.
GameManager.Instance.CharacterId = 1;
while (scene.LoadingScreen.activeSelf) Engine.Frame();
Show("loading screen", $"closed after {Time.time:0.0} s, character 1 shown: {scene.Characters.transform.GetChild(1).gameObject.activeSelf}");

TakeEachToTray(scene.Tweezers, scene.Tweezers.pickerCollider, scene.Tweezers.Hairs, "tweezers", "hairs on the face");

var longHairs = scene.Scissors.Hairs;
// The scissors hold 5 frames over each of the two long hairs, then 1.6 s run so that timed work
// can end.
Layout.Drag(scene.Scissors, scene.Scissors.ScissorCollider, 5, longHairs.transform.GetChild(0).position, longHairs.transform.GetChild(1).position);
Engine.Run(1.6f);
Show("scissors", $"long hairs left {Layout.ActiveChildren(longHairs)}");

TakeEachToTray(scene.EarCleaner, scene.EarCleaner.pinCollider, scene.EarCleaner.Dirt, "ear cleaner", "dirt in the ears");

var spots = scene.Soap.SoapEffect.transform;
// The soap's own object is given as the tip, so reach is zero and the pointer goes straight to the
// face.
Layout.Drag(scene.Soap, scene.Soap.gameObject, 40, Layout.Face);
Engine.Run(0.6f);
// A spot counts only when fully opaque.
Show("soap", $"spots lathered {Enumerable.Range(0, spots.childCount).Count(i => spots.GetChild(i).GetComponent<tk2dSprite>().color.a >= 1)}");

Layout.Drag(scene.Shower, scene.Shower.ShowerCollider, 120, Layout.Face);
Engine.Run(1.1f);
Show("shower", $"spots left {Enumerable.Range(0, spots.childCount).Count(i => spots.GetChild(i).GetComponent<tk2dSprite>().color.a > 0)}, mud left {scene.Shower.FaceMud.GetComponent<tk2dSprite>().color.a > 0}");

Layout.Drag(scene.Towel, scene.Towel.gameObject, 220, Layout.Face);
Engine.Run(0.6f);
Show("towel", $"face wet {scene.Towel.ShowerEffect.GetComponent<tk2dSprite>().color.a > 0}, bar filled to {scene.Towel.Pbar.transform.GetChild(0).localScale.y:0.00}");

var pimples = scene.PimpleRemover.pimples;
for (int i = 0; i < 5; i++)
{
    // Each pass drags to child i's current position, then runs 2.5 s before counting.
    Layout.Drag(scene.PimpleRemover, scene.PimpleRemover.pimpleCollider, 3, pimples.transform.GetChild(i).position);
    Engine.Run(2.5f);
    Show("pimple remover", $"pimples left {Layout.ActiveChildren(pimples)}");
}

var mask = scene.Brush.FaceMask.GetComponent<tk2dSprite>();
Layout.Drag(scene.Brush, scene.Brush.Brush, 220, Layout.Face);
Engine.Run(0.6f);
Show("brush", $"mask on {mask.color.a >= 1}");

Layout.Drag(scene.Shower, scene.Shower.ShowerCollider, 120, Layout.Face);
Engine.Run(0.6f);
Show("shower", $"mask on {mask.color.a > 0}, balloons {scene.Shower.Baloons.activeSelf}, Next at x {scene.Shower.Next.transform.position.x}");

// onNextClick is called directly rather than by pressing Next.
scene.Scene.GetComponent<CleaningScene>().onNextClick();
Console.WriteLine($"Next: level {Application.loadedLevelName} loaded");

// Tweezers and ear cleaner: each piece from the face to the tray, a line after each.
void TakeEachToTray(MonoBehaviour tool, GameObject tip, GameObject pieces, string step, string left)
{
    // Hiding a piece doesn't remove it, so childCount and the indices stay fixed throughout the
    // loop.
    for (int i = 0; i < pieces.transform.childCount; i++)
    {
        // Each drag spends 40 frames on the piece, then 40 at TrayIn.
        Layout.Drag(tool, tip, 40, pieces.transform.GetChild(i).position, Layout.TrayIn);
        Engine.Run(0.6f);
        Show(step, $"{left} {Layout.ActiveChildren(pieces)}, on the tray {Layout.ActiveChildren(scene.Tray)}");
    }
}

// Only tools with |x| < 1 are listed, so Tweezers at x 0 shows from the start, and the others show
// only once moved near the centre.
void Show(string step, string seen) =>
    Console.WriteLine($"{step}: {seen}; in play: {string.Join(", ", scene.Tools.Where(t => t != null && Math.Abs(t.transform.position.x) < 1).Select(t => t.gameObject.name + " at " + t.transform.position))}");
