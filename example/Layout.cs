/*
 * Builds a plain copy of the face-cleaning scene. It holds a camera, a loading screen, a kept
 * object and the scene with three hidden characters. It adds a face whose children mark hairs,
 * dirt, pimples and effects, a tray, and eight tools, each wired by fields to what it changes and
 * to the next tool. The constructor starts with Engine.Reset, so each Layout begins with an empty
 * object list and the clock at zero. The static helpers Make, Hidden, Sprite, Group, Tool and Tip
 * build the objects. Drag replays a press, moves and a release through Engine's mouse calls, and
 * ActiveChildren counts what is still switched on.
 */
using System.Linq;
using UnityEngine;

// Lays out the FaceCleaningScene as its scene file would, in plain objects with no art, and drags its tools as a player would.
public class Layout
{
    /// <summary>
    /// Face is the face's world position. TrayIn is the point where drags to the tray end, and the
    /// tray itself is placed at TrayIn.y.
    /// </summary>
    public static readonly Vector3 Face = new Vector3(0, 1.5f, 0), TrayIn = new Vector3(-2.51f, -3, 0);
    public GameObject LoadingScreen, Kept, Scene, Characters, Tray;
    public DragPicker Tweezers;
    public DragScissor Scissors;
    public DragEcleaner EarCleaner;
    public DragSoap Soap;
    public DragShower Shower;
    public DragTowel Towel;
    public DragPimpleRemover PimpleRemover;
    public DragBrush Brush;
    /// <summary>
    /// A new array is built on each read, always in this order.
    /// </summary>
    public MonoBehaviour[] Tools => new MonoBehaviour[] { Tweezers, Scissors, EarCleaner, Soap, Shower, Towel, PimpleRemover, Brush };

    public Layout()
    {
        // Clearing first means objects from an earlier Layout can't be the ones a press finds.
        Engine.Reset();
        Make("Main Camera", null, 0, 0).AddComponent<Camera>();
        LoadingScreen = Make("LoadingScreen", null, 0, 0);
        Make("Bar", LoadingScreen, 0, 0).transform.localScale = new Vector3(0, 1, 1);
        LoadingScreen.AddComponent<LoadingScreen>();
        Kept = Make("DontDestoryObject", null, 0, 0);
        Kept.AddComponent<DontDestoryObject>();
        Scene = Make("FaceCleaningScene", null, 0, 0);
        Characters = Make("Characters", Scene, 0, 0);
        // No character starts active.
        for (int i = 0; i < 3; i++) Make("Character" + i, Characters, 0, 0).SetActive(false);
        var scene = Scene.AddComponent<CleaningScene>();
        scene.Characters = Characters;
        scene.Loading = LoadingScreen;

        // The face first, the tools after it: the last laid out lies on top, where a press finds it.
        var face = Make("Face", null, Face.x, Face.y);
        // One hidden star sits at the root and is shared by every tool.
        var star = Hidden(Make("StarParticle", null, 0, 0));
        var eyes = Make("EyeBlinking", face, 0, 0.5f);
        eyes.AddComponent<Animator>();
        eyes.AddComponent<MeshRenderer>();
        Tray = Make("Tray", null, -5, TrayIn.y, 2);
        // There are five hidden slots. With i = 0 and 1 they are dirt, and with i = 2 to 4 they
        // are hair, matching the two ear dirt pieces and the three face hairs.
        for (int i = 0; i < 5; i++) Hidden(Make(i < 2 ? "DirtOnTray" : "HairOnTray", Tray, 0, 0));
        // This makes 37 points on a grid 7 wide. i % 7 gives the column and x from -0.3 to 0.3,
        // and i / 7 gives the row. For example, i = 36 gives x -0.2 and y 0.25, the last row
        // holding only i = 35 and 36.
        var spots = Enumerable.Range(0, 37).Select(i => new Vector3((i % 7 - 3) * 0.1f, (i / 7 - 2.5f) * 0.1f, 0)).ToArray();
        var soapEffect = Group("SoapEffect", face, 0.1f, spots);
        // Every lather spot starts fully transparent.
        for (int i = 0; i < 37; i++) Sprite(soapEffect.transform.GetChild(i).gameObject, 0);
        // The mask's size-3 collider covers the face, but it is made before the tools, so a press
        // over a tool reaches the tool.
        var mask = Sprite(Make("FaceMask", face, 0, 0, 3), 0);
        // Next starts off to the side at x 10, and Program reports its x at the end.
        var next = Make("Next", null, 10, -4);
        var balloons = Hidden(Make("Baloons", null, 0, 0));
        var progressBar = Hidden(Make("ProgressBar", null, 3, 0));
        // Fill starts with y scale 0, and Program reads child 0's y scale as the bar's level.
        Make("Fill", progressBar, 0, 0).transform.localScale = new Vector3(1, 0, 1);

        var hairs = Group("Hairs", face, 0.3f, new Vector3(-0.8f, 1.5f, 0), new Vector3(0, 1.7f, 0), new Vector3(0.8f, 1.5f, 0));
        // The beard, ear and pimple points are reused for the pointer groups, so pointer i sits on
        // piece i.
        var beard = new[] { new Vector3(-0.5f, -1.2f, 0), new Vector3(0.5f, -1.2f, 0) };
        var longHairs = Group("LongHairs", face, 0.3f, beard);
        var ears = new[] { new Vector3(-2.2f, 0, 0), new Vector3(2.2f, 0, 0) };
        var dirt = Group("Dirt", face, 0.3f, ears);
        // The wet look starts opaque.
        var wetFace = Sprite(Make("ShowerEffect", face, 0, 0, 3), 1);
        var pimplePlaces = new[] { new Vector3(-1, 0.8f, 0), new Vector3(1, 0.8f, 0), new Vector3(-1.2f, -0.4f, 0), new Vector3(1.2f, -0.4f, 0), new Vector3(0, -0.9f, 0) };
        var pimples = Group("Pimples", face, 0.2f, pimplePlaces);

        // Tweezers starts at x 0, in play. The others wait at x 10, and most rest at y -4.28.
        Tweezers = Tool<DragPicker>("Tweezers", null, 0);
        Scissors = Tool<DragScissor>("Scissors", null, 10);
        EarCleaner = Tool<DragEcleaner>("EarCleaner", null, 10, -3.9f);
        Soap = Tool<DragSoap>("Soap", null, 10);
        Shower = Tool<DragShower>("Shower", null, 10);
        Towel = Tool<DragTowel>("Towel", null, 10);
        PimpleRemover = Tool<DragPimpleRemover>("PimpleRemover", null, 10, -4.01f);
        var bowl = Make("Bowl", null, 10, -4.28f);
        // The brush is a child of the bowl at its origin, so it moves with the bowl.
        Brush = Tool<DragBrush>("BrushInBowl", bowl, 0, 0);

        // Tip adds a child 0.6 above the tool's origin with a 0.3 collider.
        Tweezers.pickerCollider = Tip(Tweezers);
        Tweezers.PickerAfterPick = Hidden(Make("TweezersWithHair", Tweezers.gameObject, 0, 0));
        Tweezers.Hairs = hairs;
        Tweezers.HairsOnTray = Tweezers.Tray = Tray;
        Tweezers.StarParticle = star;
        // Each tool is handed the next tool's object, giving the chain tweezers, scissors, ear
        // cleaner, soap, shower, towel, pimple remover, then the bowl, with the brush leading back
        // to the shower.
        Tweezers.Scissor = Scissors.gameObject;

        Scissors.ScissorCollider = Tip(Scissors);
        Scissors.ScissorCollider.AddComponent<MeshRenderer>();
        Scissors.Hairs = longHairs;
        // The pointers have no colliders and start hidden, along with the group.
        Scissors.Pointers = Hidden(Group("HairPointers", face, 0, beard));
        Scissors.StarParticle = star;
        Scissors.EarCleaner = EarCleaner.gameObject;

        EarCleaner.pinCollider = Tip(EarCleaner);
        EarCleaner.PinAfterPick = Hidden(Make("PinAfterPick", EarCleaner.gameObject, 0, 0));
        EarCleaner.PinWithMud = Hidden(Make("PinWithMud", EarCleaner.gameObject, 0, 0));
        EarCleaner.Dirt = dirt;
        EarCleaner.HairPointers = Hidden(Group("DirtPointers", face, 0, ears));
        EarCleaner.DirtOnTray = EarCleaner.Tray = Tray;
        EarCleaner.StarParticle = star;
        EarCleaner.Soap = Soap.gameObject;

        Soap.Soappointer = Hidden(Make("SoapPointer", face, 0, 0));
        Soap.SoapEffect = soapEffect;
        Soap.EyeBlinking = eyes;
        Soap.StarParticle = star;
        Soap.Shower = Shower.gameObject;

        // The shower's tip gets a larger collider, of size 1.
        Shower.ShowerCollider = Tip(Shower, 1);
        Shower.ShowerParticle = Hidden(Make("ShowerParticle", Shower.gameObject, 0, 0.6f));
        Shower.SoapEffect = soapEffect;
        Shower.Bubbles = Sprite(Make("Bubbles", face, 0, 0), 0);
        // The mud and face layers start opaque, while the bubbles start transparent.
        Shower.FaceMud = Sprite(Make("FaceMud", face, 0, 0), 1);
        Shower.FaceLayers = Sprite(Make("FaceLayers", face, 0, 0), 1);
        Shower.EyeBlinking = eyes;
        Shower.Mask = mask;
        Shower.Next = next;
        Shower.Baloons = balloons;
        Shower.StarParticle = star;
        Shower.Towel = Towel.gameObject;

        Towel.TowelPointer = Hidden(Make("TowelPointer", face, 0, 0));
        Towel.Pbar = progressBar;
        Towel.ShowerEffect = wetFace;
        Towel.TowelAfterPick = Hidden(Make("TowelAfterPick", Towel.gameObject, 0, 0));
        Towel.StarParticle = star;
        Towel.PimpleRemover = PimpleRemover.gameObject;

        PimpleRemover.pimpleCollider = Tip(PimpleRemover);
        PimpleRemover.pimples = pimples;
        PimpleRemover.PimplePointer = Hidden(Group("PimplePointers", face, 0, pimplePlaces));
        PimpleRemover.StarParticle = star;
        PimpleRemover.Bowl = bowl;

        // The brush's working part is its tip, hidden at first. Drag still reads its position.
        Brush.Brush = Hidden(Tip(Brush, 1));
        Brush.Pointer = Hidden(Make("BrushPointer", face, 0, 0));
        Brush.FaceMask = mask;
        Brush.StarParticle = star;
        Brush.Shower = Shower.gameObject;
    }

    // One drag as a player makes it: press on the tool, hold its tip over each target for some frames, release.
    public static void Drag(MonoBehaviour tool, GameObject tip, int frames, params Vector3[] targets)
    {
        // reach is taken once, before the press, including any current pulse scale. For a tip 0.6
        // above at scale 1, a hair at (-0.8, 3.0) is reached by moving the pointer to (-0.8, 2.4).
        var reach = tip.transform.position - tool.transform.position;
        // The press lands on the tool's own position and runs one frame.
        Engine.MouseDown(Camera.main.WorldToScreenPoint(tool.transform.position));
        foreach (var target in targets)
            for (int i = 0; i < frames; i++) Engine.MouseMove(Camera.main.WorldToScreenPoint(target - reach));
        Engine.MouseUp();
    }

    /// <summary>
    /// This counts each child's own activeSelf flag, so children of a hidden parent still count.
    /// </summary>
    public static int ActiveChildren(GameObject parent) => Enumerable.Range(0, parent.transform.childCount).Count(i => parent.transform.GetChild(i).gameObject.activeSelf);

    static GameObject Make(string name, GameObject parent, float x, float y, float colliderSize = 0)
    {
        var made = new GameObject(name);
        // A null parent leaves the object at the root.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        // The collider is square in x and y, with depth 1, and is left out when the size is 0.
        if (colliderSize > 0) made.AddComponent<BoxCollider>().size = new Vector3(colliderSize, colliderSize, 1);
        return made;
    }

    /// <summary>
    /// The same object is returned, so calls can be chained.
    /// </summary>
    static GameObject Hidden(GameObject made)
    {
        made.SetActive(false);
        return made;
    }

    static GameObject Sprite(GameObject made, float alpha)
    {
        // White is tinted only by alpha, with 0 transparent and 1 opaque.
        made.AddComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
        return made;
    }

    // A parent with one child per point, each with a collider when a size is given.
    static GameObject Group(string name, GameObject parent, float colliderSize, params Vector3[] points)
    {
        var group = Make(name, parent, 0, 0);
        // Children are named name plus index, such as Hairs0 to Hairs2, and child i is point i,
        // which Program relies on through GetChild(i).
        for (int i = 0; i < points.Length; i++) Make(name + i, group, points[i].x, points[i].y, colliderSize);
        return group;
    }

    // A tool resting at its place (the tools' at y -4.28), pulsing, with the parts that its script switches.
    static T Tool<T>(string name, GameObject parent, float x, float y = -4.28f) where T : MonoBehaviour, new()
    {
        // The tool itself gets no collider, only its tip does.
        var tool = Make(name, parent, x, y);
        tool.AddComponent<ScaleTo>();
        tool.AddComponent<MeshRenderer>();
        tool.AddComponent<AudioSource>();
        tool.AddComponent<Animator>();
        // The returned value is the script component, not the GameObject.
        return tool.AddComponent<T>();
    }

    // The part of a tool that touches what it works on, above the tool's middle where the player holds it.
    static GameObject Tip(MonoBehaviour tool, float colliderSize = 0.3f) => Make(tool.gameObject.name + "Tip", tool.gameObject, 0, 0.6f, colliderSize);
}
