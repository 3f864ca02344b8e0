/*
 * Lets the player drag a brush over the face to paint on a mask. Each drag frame in which the
 * Brush box overlaps the FaceMask box raises the mask sprite's alpha, and once it is fully opaque
 * onComplete runs. Pressing hides this tool's own mesh and shows Brush in its place, and releasing
 * reverses that and snaps the tool home. The private iscollide flag is set only by onComplete; it
 * freezes later drags and releases while the tool slides off and the Shower slides in.
 */
using UnityEngine;
using UnityEngine.UI;



[RequireComponent(typeof(BoxCollider))]
public class DragBrush : MonoBehaviour
{
    public GameObject Pointer;
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject FaceMask;
    public GameObject Brush;
    public GameObject Shower;
    public GameObject StarParticle;
    private bool iscollide;
    private int count;

    void OnMouseDown()
    {
        Pointer.SetActive(true);
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // The offset between the object and the pointer's world point keeps the grabbed spot under
        // the pointer, so the object does not jump its centre onto it.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        GetComponent<ScaleTo>().enabled = false;
        GetComponent<MeshRenderer>().enabled = false;
        Brush.SetActive(true);
    }


    void OnMouseUp()
    {
        if (!iscollide)
        {
            Pointer.SetActive(false);

            GetComponent<MeshRenderer>().enabled = true;
            Brush.SetActive(false);

            GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(gameObject, new Vector3(0, -4.28f, 0), 0.2f);
            GetComponent<AudioSource>().enabled = false;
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
        if (Brush.GetComponent<BoxCollider>().bounds.Intersects(FaceMask.GetComponent<BoxCollider>().bounds))
        {
            GetComponent<AudioSource>().enabled = true;

            // Alpha grows by 0.005 per overlapping frame, so from 0 it takes about 200 frames of
            // contact to reach 1; moving off the face pauses progress without losing it.
            if (FaceMask.GetComponent<tk2dSprite>().color.a < 1f)
            {
                FaceMask.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, FaceMask.GetComponent<tk2dSprite>().color.a + 0.005f);

            }
            else
            {


                onComplete();
            }

        }
        else
        {
            GetComponent<AudioSource>().enabled = false;
        }
    }
    public void DetsroyObject()
    {
        Destroy(gameObject);
    }
    void onComplete()
    {
        Pointer.SetActive(false);
        GetComponent<AudioSource>().enabled = false;
        StarParticle.SetActive(false);
        // Deactivating first makes SetActive(true) a real activation even if the stars were
        // already on, so they play again.
        StarParticle.SetActive(true);
        iscollide = true;
        // iTween calls DetsroyObject on this object when the move to x = -8 ends, removing the
        // tool once it is off screen.
        iTween.MoveTo(gameObject, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        iTween.MoveTo(Shower, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
