/*
 * Drives scissors that cut two hairs. While held, the scissors animate and play sound. Each drag
 * frame where ScissorCollider overlaps a Hairs child hides the matching pointer and tweens that
 * hair down to y = -7; iTween then calls RemoveHairs on this object with the hair. RemoveHairs
 * hides the hair and counts it, and the second hair triggers onComplete, which slides the scissors
 * out and the EarCleaner in.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DragScissor : MonoBehaviour
{
    public GameObject Pointers;
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject Hairs;
    public GameObject EarCleaner;
    public GameObject ScissorCollider;
    public GameObject StarParticle;
    private bool isCollide;
    private int count;


    void OnMouseDown()
    {   
        Pointers.SetActive(true);
        iTween.RotateTo(gameObject, iTween.Hash("z", 0f, "time", 0.2f));
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        GetComponent<ScaleTo>().enabled = false;
        GetComponent<Animator>().enabled = true;
       GetComponent<AudioSource>().enabled = true;
    }

    void OnMouseUp()
    {
        if (!isCollide)
        {
            Pointers.SetActive(false);
            // The scissors rest tilted at z = 328 degrees; pressing turns them to 0 for cutting,
            // and the animator and sound are switched off again here.
            iTween.RotateTo(gameObject, iTween.Hash("z", 328f, "time", 0.2f));
            iTween.MoveTo(gameObject, new Vector3(0, -4.28f, 0), 0.2f);
            ScissorCollider.GetComponent<MeshRenderer>().enabled = false;
            GetComponent<MeshRenderer>().enabled = true;
            GetComponent<ScaleTo>().enabled = true;
            GetComponent<Animator>().enabled = false;
            GetComponent<AudioSource>().enabled = false;
        }
    }

    void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
        for (int i = 0; i < Hairs.transform.childCount; i++)
        {
            if (ScissorCollider.GetComponent<BoxCollider>().bounds.Intersects(Hairs.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
            {
                // Child i of Hairs pairs with child i of Pointers, so the hint for the cut hair
                // disappears.
                Pointers.transform.GetChild(i).gameObject.SetActive(false);
                // oncompleteparams hands the hair itself to RemoveHairs, so one method serves
                // every hair.
                iTween.MoveTo(Hairs.transform.GetChild(i).gameObject, iTween.Hash("y", -7, "time", 1f, "easetype", iTween.EaseType.linear,
                               "oncompletetarget", gameObject, "oncompleteparams", Hairs.transform.GetChild(i).gameObject, "oncomplete", "RemoveHairs"));

            }
        }
    }
    public void RemoveHairs(GameObject Hair)
    {
        Hair.SetActive(false);
        count = count + 1;
        // Two removed hairs end the task.
        if (count == 2)
        {
            onComplete();
        }
    }
    public void DetsroyObject()
    {
        Destroy(gameObject);
    }
    void onComplete()
    {
        GetComponent<AudioSource>().enabled = false;
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        // isCollide stops OnMouseUp from sending the scissors home while they slide to x = -8 and
        // are destroyed.
        isCollide = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        iTween.MoveTo(EarCleaner, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
