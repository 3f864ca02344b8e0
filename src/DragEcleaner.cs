/*
 * Drives a pin-style cleaner that lifts two dirt pieces off the face and drops each onto a tray.
 * Dragging moves the tool; touching an active Dirt child with pinCollider hides that dirt and its
 * hint and switches the tool to PinWithMud, and touching the Tray while carrying empties it into
 * the next DirtOnTray slot. Pressing slides the tray into view and releasing slides it back.
 * count, the number of pieces picked, picks the tray slot and decides when onComplete sends the
 * tool and tray away and brings Soap in.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(BoxCollider))]
public class DragEcleaner : MonoBehaviour
{
    public GameObject HairPointers;
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Soap;
    public GameObject pinCollider;
    public GameObject Dirt;
    public GameObject DirtOnTray;
    public GameObject PinAfterPick;
    public GameObject PinWithMud;
    public GameObject Tray;
    public GameObject StarParticle;
    private bool iscollide;
    private int count;

    void OnMouseDown()
    {   
        HairPointers.SetActive(true);
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        GetComponent<ScaleTo>().enabled = false;
        // While carrying mud, PinWithMud already stands in for the tool, so the swap to
        // PinAfterPick happens only when empty-handed.
        if (!PinWithMud.activeSelf)
        {
            GetComponent<MeshRenderer>().enabled = false;
            PinAfterPick.SetActive(true);
        }
        iTween.MoveTo(Tray, iTween.Hash("x", -2.51f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }

    void OnMouseUp()
    {
        if (!iscollide)
        {
            // An empty pin returns to (0, -3.9) with its own mesh showing again; a loaded pin
            // parks at (-0.5, -3.5) with PinWithMud still active, so the next grab keeps carrying
            // the mud.
            if (!PinWithMud.activeSelf)
            {
                GetComponent<MeshRenderer>().enabled = true;
                PinAfterPick.SetActive(false);
                iTween.MoveTo(gameObject, new Vector3(0, -3.9f, 0), 0.2f);
            }
            else
            {
                iTween.MoveTo(gameObject, new Vector3(-0.5f, -3.5f, 0), 0.2f);
            }
            HairPointers.SetActive(false);
            GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(Tray, iTween.Hash("x", -5f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
    }

    void OnMouseDrag()
    {
        if (iscollide)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;

        // Dirt has two children to check; child i of Dirt pairs with child i of HairPointers, so
        // picking a piece hides its own hint.
        for (int i = 0; i < 2; i++)
        {
            // The pick branch runs only when empty-handed and that dirt piece is still present; in
            // every other case, including while carrying mud, the tray test below runs instead.
            if (!PinWithMud.activeSelf && Dirt.transform.GetChild(i).gameObject.activeSelf)
            {
                if (pinCollider.GetComponent<BoxCollider>().bounds.Intersects(Dirt.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
                {
                    HairPointers.transform.GetChild(i).gameObject.SetActive(false);
                    Dirt.transform.GetChild(i).gameObject.SetActive(false);
                    GetComponent<AudioSource>().enabled = true;
                    PinAfterPick.SetActive(false);
                    PinWithMud.SetActive(true);
                    count = count + 1;
                }
            }
            else if (pinCollider.GetComponent<BoxCollider>().bounds.Intersects(Tray.GetComponent<BoxCollider>().bounds))
            {
                if (count <= 2)
                {
                    // Worked case: the first pick makes count 1 and its drop shows DirtOnTray
                    // child 0; the second pick makes count 2, its drop shows child 1 and then
                    // completes the task.
                    DirtOnTray.transform.GetChild(count - 1).gameObject.SetActive(true);
                }

                GetComponent<AudioSource>().enabled = false;
                PinWithMud.SetActive(false);
                PinAfterPick.SetActive(true);

                if (count == 2)
                {

                    onComplete();
                }
            }
        }
    }
    public void DetsroyObject()
    {
        Destroy(gameObject);
    }
    void onComplete()
    {
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        // Setting iscollide stops further drags and the release handler while the tool slides to x
        // = -8 and is destroyed.
        iscollide = true;
        for (int i = 0; i < 5; i++)
        {
            Tray.transform.GetChild(i).gameObject.SetActive(false);
        }
        iTween.MoveTo(gameObject, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        iTween.MoveTo(Tray, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Soap, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
