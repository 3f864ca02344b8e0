/*
 * Lets the player drag the soap over faded sprites, raising the alpha of each one its box
 * overlaps. Once 37 have become fully opaque, the soap stops responding, slides off to the left
 * and destroys itself, and the shower slides in. OnMouseDown records the grab offset and pauses
 * the idle ScaleTo, OnMouseDrag moves the soap and paints, and OnMouseUp sends it back unless the
 * job is done.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragSoap : MonoBehaviour
{
    public GameObject Soappointer;
    private Vector3 screenPoint;
    private Vector3 offset;

    public GameObject SoapEffect;
    public GameObject EyeBlinking;
    public GameObject Shower;
    public GameObject StarParticle;

    bool iscollide;
    int count;

    void OnMouseDown()
    {
        Soappointer.SetActive(true);
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // The offset keeps the grabbed point under the cursor during the drag, instead of snapping
        // the soap's centre to it.
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        gameObject.GetComponent<ScaleTo>().enabled = false;
    }

    void OnMouseUp()
    {
        if (!iscollide)
        {
            Soappointer.SetActive(false);
            gameObject.GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(gameObject, new Vector3(0, -4.28f, 0), 0.2f);
            gameObject.GetComponent<AudioSource>().enabled = false;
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

        // Children already at alpha 1 or more are skipped, so each child adds to count at most
        // once, on the frame its alpha crosses 1.
        for (int i = 0; i < SoapEffect.transform.childCount; i++)
        {
            if (SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color.a < 1)
            {
                if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(SoapEffect.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
                {
                    Soappointer.SetActive(false);
                    EyeBlinking.GetComponent<Animator>().enabled = false;
                    gameObject.GetComponent<AudioSource>().enabled = true;
                    EyeBlinking.GetComponent<MeshRenderer>().enabled = true;
                    // Each overlapping drag frame adds 0.03 alpha and resets the colour to white,
                    // so a child starting at 0 needs about 34 frames to reach 1.
                    SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color = new Color(1, 1, 1, SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color.a + 0.03f);
                    if (SoapEffect.transform.GetChild(i).GetComponent<tk2dSprite>().color.a >= 1)
                    {
                        count = count + 1;
                    }
                }
            }
        }
        // This is an exact equality, so onComplete runs on the frame count becomes 37, and
        // iscollide then blocks further drags.
        if (count == 37)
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
        Soappointer.SetActive(false);
        gameObject.GetComponent<AudioSource>().enabled = false;
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        iscollide = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        iTween.MoveTo(Shower, iTween.Hash("x", 0f, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
