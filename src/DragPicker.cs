/*
 * Drives tweezers that lift three hairs one at a time and drop them on a tray. A drag frame where
 * pickerCollider meets an active Hairs child while empty-handed hides that hair, swaps the tool's
 * mesh for PickerAfterPick and adds to count. Meeting the Tray while loaded reveals the
 * HairsOnTray child at count - 1 and empties the tool. Pressing turns the tool upright and slides
 * the tray in, releasing tilts it back to 15 degrees and returns both, and onComplete clears the
 * tray and slides in the Scissor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DragPicker : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;

    public GameObject Scissor;
    public GameObject pickerCollider;
    public GameObject Hairs;
    public GameObject HairsOnTray;
    public GameObject PickerAfterPick;
    public GameObject Tray;
    public GameObject StarParticle;

    private bool isCollide;
    /// <summary>
    /// Starts at 2 rather than 0, so the three picks take it to 3, 4 and 5 and fill HairsOnTray
    /// children 2, 3 and 4; reaching 5 ends the task.
    /// </summary>
    private int count = 2;

    void OnMouseDown()
    {   
        iTween.RotateTo(gameObject, iTween.Hash("z", 0f, "time", 0.2f));
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        GetComponent<ScaleTo>().enabled = false;
        iTween.MoveTo(Tray, iTween.Hash("x", -2.51f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
    void OnMouseUp()
    {
        if (!isCollide)
        {
            iTween.RotateTo(gameObject, iTween.Hash("z", 15f, "time", 0.2f));
            iTween.MoveTo(gameObject, new Vector3(0, -4.28f, 0), 0.2f);
            GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(Tray, iTween.Hash("x", -5f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            
            GetComponent<AudioSource>().enabled = false;

        }
    }

    void OnMouseDrag()
    {
        if (isCollide)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
        for (int i = 0; i < 3; i++)
        {
            // PickerAfterPick being active means a hair is held, which blocks picking another
            // until the held one is dropped on the tray.
            if (!PickerAfterPick.activeSelf && Hairs.transform.GetChild(i).gameObject.activeSelf)
            {
                if (pickerCollider.GetComponent<BoxCollider>().bounds.Intersects(Hairs.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
                {
                    GetComponent<AudioSource>().enabled = true;

                    Hairs.transform.GetChild(i).gameObject.SetActive(false);
                    GetComponent<MeshRenderer>().enabled = false;
                    PickerAfterPick.SetActive(true);
                    count = count + 1;

                }
            }
            else if (pickerCollider.GetComponent<BoxCollider>().bounds.Intersects(Tray.GetComponent<BoxCollider>().bounds))
            {

                HairsOnTray.transform.GetChild(count - 1).gameObject.SetActive(true);
                GetComponent<MeshRenderer>().enabled = true;
                PickerAfterPick.SetActive(false);
                GetComponent<AudioSource>().enabled = false;
                // Only the third drop reaches 5, so earlier drops just fill their slot and leave
                // the tool usable.
                if (count == 5)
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
        for (int i = 0; i < 5; i++)
        {
            // The first five Tray children are hidden before the tray slides out to x = -8.
            Tray.transform.GetChild(i).gameObject.SetActive(false);
        }
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        // isCollide stops further drags and the release handler while the tool slides to x = -8
        // and iTween then calls DetsroyObject.
        isCollide = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        iTween.MoveTo(Tray, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Scissor, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
