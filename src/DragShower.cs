/*
 * Runs the shower in two phases on one object. First, dragging the shower over SoapEffect children
 * fades each toward zero alpha while fading FaceMud out and Bubbles in. When 37 children are
 * cleared, onComplete starts the eye animation, slides a Towel in and moves the shower to x = -10,
 * where iTween calls setShowerPos. That call parks the shower at x = 10 and sets isMask, so later
 * drags enter the second phase. The second phase fades Mask and FaceLayers until Mask is gone,
 * then shows Baloons, slides Next in and destroys the shower. isCollide gates presses, and isDrag
 * gates drags and releases around each phase's end.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DragShower : MonoBehaviour
{
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject SoapEffect;
    public GameObject Bubbles;
    public GameObject Towel;
    public GameObject FaceMud;
    public GameObject FaceLayers;
    public GameObject ShowerParticle;
    public GameObject ShowerCollider;
    public GameObject EyeBlinking;
    public GameObject Mask;
    public GameObject Next;
    public GameObject Baloons;
    public GameObject StarParticle;
    private bool isCollide;
    private bool isDrag;
    private bool isMask;
    private int count;

    void OnMouseDown()
    {
        if (!isCollide)
        {
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            GetComponent<ScaleTo>().enabled = false;
            ShowerParticle.SetActive(true);
            GetComponent<AudioSource>().enabled = true;
            isDrag = false;
        }
    }
    void OnMouseUp()
    {
        // Guarded by isDrag rather than isCollide, so once a phase completes a release does not
        // snap the shower back while it is tweening away.
        if (!isDrag)
        {
            GetComponent<ScaleTo>().enabled = true;

            iTween.MoveTo(gameObject, new Vector3(0, -4.28f, 0), 0.2f);
            ShowerParticle.SetActive(false);
            GetComponent<AudioSource>().enabled = false;

        }
    }

    void OnMouseDrag()
    {
        if (isDrag)
        {
            return;
        }
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
        if (!isMask)
        {
            for (int i = 0; i < SoapEffect.transform.childCount; i++)
            {
                // Children already at zero are skipped, and the count step below fires in the
                // frame a child first reaches zero, so each child adds to count once.
                if (SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color.a > 0f)
                {
                    if (ShowerCollider.GetComponent<BoxCollider>().bounds.Intersects(SoapEffect.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
                    {
                        // Each overlapping frame takes 0.01 from the child's alpha, so a fully
                        // opaque child needs about 100 frames under the shower.
                        SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color = new Color(1, 1, 1, SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color.a - 0.01f);
                        if (FaceMud.GetComponent<tk2dSprite>().color.a > 0f)
                        {
                            // The mud fades and the bubbles build by 0.0004 for every soap child
                            // touched in a frame, so covering several children at once speeds both
                            // up.
                            Bubbles.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, Bubbles.GetComponent<tk2dSprite>().color.a + 0.0004f);
                            FaceMud.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, FaceMud.GetComponent<tk2dSprite>().color.a - 0.0004f);
                        }
                        if (SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color.a <= 0f)
                        {
                            count = count + 1;
                        }
                    }
                }
            }
            // Reaching 37 cleared soap children ends this phase; isDrag and isCollide block
            // further drags, releases and presses until setShowerPos clears isCollide.
            if (count == 37)
            {
                isDrag = true;
                isCollide = true;
                onComplete();
            }
        }
        else
        {
            if (ShowerCollider.GetComponent<BoxCollider>().bounds.Intersects(Mask.GetComponent<BoxCollider>().bounds))
            {
                if (Mask.GetComponent<tk2dSprite>().color.a > 0f)
                {
                    // FaceLayers fades by the same 0.01 step as Mask, but only Mask's alpha
                    // decides when this phase ends.
                    FaceLayers.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, FaceLayers.GetComponent<tk2dSprite>().color.a - 0.01f);
                    Mask.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, Mask.GetComponent<tk2dSprite>().color.a - 0.01f);
                }
                else
                {
                    onComplete();
                }
            }
        }
    }
    /// <summary>
    /// iTween calls this when the first phase's exit tween ends. Clearing isCollide lets the next
    /// press reset isDrag, and setting isMask sends every later drag into the mask branch.
    /// </summary>
    public void setShowerPos()
    {
        gameObject.transform.position = new Vector3(10, -4.28f, 0);
        GetComponent<ScaleTo>().enabled = true;
        ShowerParticle.SetActive(false);
        isCollide = false;
        isMask = true;
        GetComponent<AudioSource>().enabled = false;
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
        if (!isMask)
        {
            EyeBlinking.GetComponent<Animator>().enabled = true;
            iTween.MoveTo(gameObject, iTween.Hash("x", -10, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "setShowerPos"));
            iTween.MoveTo(Towel, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }
        else
        {
            // Setting isDrag stops further drags, so the mask branch cannot call onComplete again
            // while the shower leaves and is destroyed.
            isDrag = true;
            Baloons.SetActive(true);
            iTween.MoveTo(Next, iTween.Hash("x", 2.4f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(gameObject, iTween.Hash("x", -10, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        }
    }
}
