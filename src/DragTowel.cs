/*
 * Lets the player drag the towel over the shower effect to wipe it away. Each drag frame in which
 * the boxes overlap lowers the shower sprite's alpha by 0.005 and grows the progress bar's first
 * child by the same amount in y. Picking up the towel hides its own renderer and shows a picked-up
 * version, and releasing it before the job is done restores both and sends it back. Once the alpha
 * is no longer above 0, the towel slides off and destroys itself, and the pimple remover slides
 * in.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragTowel : MonoBehaviour
{
    public GameObject TowelPointer;
    public GameObject Pbar;
    private Vector3 screenPoint;
    private Vector3 offset;

    public GameObject ShowerEffect;
    public GameObject TowelAfterPick;
    public GameObject PimpleRemover;
    public GameObject StarParticle;

    bool isCollide;
    int count;

    void OnMouseDown()
    {
        TowelPointer.SetActive(true);
        Pbar.SetActive(true);
        screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        gameObject.GetComponent<ScaleTo>().enabled = false;
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        TowelAfterPick.SetActive(true);
    }

    void OnMouseUp()
    {
        if (!isCollide)
        {
            TowelPointer.SetActive(false);
            gameObject.GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(gameObject, new Vector3(0, -4.28f, 0), 0.2f);
            gameObject.GetComponent<MeshRenderer>().enabled = true;
            TowelAfterPick.SetActive(false);
            gameObject.GetComponent<AudioSource>().enabled = false;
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

        if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(ShowerEffect.GetComponent<BoxCollider>().bounds))
        {
            gameObject.GetComponent<AudioSource>().enabled = true;
            // Starting from alpha 1, about 200 overlapping frames are needed before the else
            // branch calls onComplete.
            if (ShowerEffect.GetComponent<tk2dSprite>().color.a > 0)
            {
                ShowerEffect.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, ShowerEffect.GetComponent<tk2dSprite>().color.a - 0.005f);
                Pbar.transform.GetChild(0).localScale = new Vector3(1, Pbar.transform.GetChild(0).localScale.y + 0.005f, 1);
            }
            else
            {
                gameObject.GetComponent<AudioSource>().enabled = false;
                onComplete();
            }


        }
        else
        {
            // The sound plays only while the towel is over the shower.
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }
    public void DetsroyObject()
    {
        Destroy(gameObject);
    }

    void onComplete()
    {
        TowelPointer.SetActive(false);
        Pbar.SetActive(false);
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);
        // isCollide stops OnMouseDrag and OnMouseUp from acting once the wipe is done, so the
        // towel is neither dragged nor sent back while it slides away.
        isCollide = true;
        iTween.MoveTo(gameObject, iTween.Hash("x", -8f, "time", 0.5f, "easetype", iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","DetsroyObject"));
        iTween.MoveTo(PimpleRemover, iTween.Hash("x",-0.7f,"time",0.5f,"easetype",iTween.EaseType.linear));
    }
}
