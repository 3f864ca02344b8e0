using System;
using System.Linq;
using UnityEngine;

// Does Unity's part for the FaceCleaningScene: lays it out, then plays it through as a player would, one line a step.
var scene = new Layout();
GameManager.Instance.CharacterId = 1;
while (scene.LoadingScreen.activeSelf) Engine.Frame();
Show("loading screen", $"closed after {Time.time:0.0} s, character 1 shown: {scene.Characters.transform.GetChild(1).gameObject.activeSelf}");

var hairs = scene.Tweezers.Hairs;
for (int i = 0; i < 3; i++)
{
    Layout.Drag(scene.Tweezers, scene.Tweezers.pickerCollider, 40, hairs.transform.GetChild(i).position, Layout.TrayIn);
    Engine.Run(0.6f);
    Show("tweezers", $"hairs on the face {Layout.ActiveChildren(hairs)}, on the tray {Layout.ActiveChildren(scene.Tray)}");
}

var longHairs = scene.Scissors.Hairs;
Layout.Drag(scene.Scissors, scene.Scissors.ScissorCollider, 5, longHairs.transform.GetChild(0).position, longHairs.transform.GetChild(1).position);
Engine.Run(1.6f);
Show("scissors", $"long hairs left {Layout.ActiveChildren(longHairs)}");

var dirt = scene.EarCleaner.Dirt;
for (int i = 0; i < 2; i++)
{
    Layout.Drag(scene.EarCleaner, scene.EarCleaner.pinCollider, 40, dirt.transform.GetChild(i).position, Layout.TrayIn);
    Engine.Run(0.6f);
    Show("ear cleaner", $"dirt in the ears {Layout.ActiveChildren(dirt)}, on the tray {Layout.ActiveChildren(scene.Tray)}");
}

var spots = scene.Soap.SoapEffect.transform;
Layout.Drag(scene.Soap, scene.Soap.gameObject, 40, Layout.Face);
Engine.Run(0.6f);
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

scene.Scene.GetComponent<CleaningScene>().onNextClick();
Console.WriteLine($"Next: level {Application.loadedLevelName} loaded");

void Show(string step, string seen) =>
    Console.WriteLine($"{step}: {seen}; in play: {string.Join(", ", scene.Tools.Where(t => t != null && Math.Abs(t.transform.position.x) < 1).Select(t => t.gameObject.name + " at " + t.transform.position))}");
