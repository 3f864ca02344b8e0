/*
 * Drives a tool that squeezes out five pimples. Dragging moves it until pimpleCollider meets an
 * active child of pimples; the tool then snaps onto that pimple and plays its animation and sound.
 * OpenDrag waits two seconds before hiding the pimple and sending the tool home. Two flags split
 * the work: isDrag stops dragging after a hit until the next press, and iscollide shuts out
 * presses and releases while a squeeze runs. After the fifth squeeze, onComplete slides the Bowl
 * in and the tool out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



[RequireComponent(typeof(BoxCollider))]
public class DragPimpleRemover : MonoBehaviour
{

    public GameObject PimplePointer;
    private Vector3 screenPoint;
    private Vector3 offset;
    public GameObject pimples;
    public GameObject pimpleCollider;
    public GameObject Bowl;
    public GameObject StarParticle;
    private int count;
    private bool isDrag;
    private bool iscollide;

    void OnMouseDown()
    {
        if (!iscollide)
        {
            PimplePointer.SetActive(true);
            isDrag = false;
            screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            GetComponent<ScaleTo>().enabled = false;

            // The scale is set to 1 after ScaleTo is disabled, so the tool is held at a fixed size
            // while dragged.
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    void OnMouseUp()
    {
        if (!iscollide)
        {
            PimplePointer.SetActive(false);
            GetComponent<ScaleTo>().enabled = true;
            iTween.MoveTo(gameObject, new Vector3(-0.7f, -4.01f, 0), 0.2f);

            iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 0.2f);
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
        for (int i = 0; i < pimples.transform.childCount; i++)
        {
            if (pimples.transform.GetChild(i).gameObject.activeSelf)
            {
                if (pimpleCollider.GetComponent<BoxCollider>().bounds.Intersects(pimples.transform.GetChild(i).GetComponent<BoxCollider>().bounds))
                {
                    // Child i of pimples pairs with child i of PimplePointer, so only the hint for
                    // the squeezed pimple is hidden.
                    PimplePointer.transform.GetChild(i).gameObject.SetActive(false);
                    isDrag = true;
                    iscollide = true;
                    GetComponent<AudioSource>().enabled = true;
                    GetComponent<Animator>().enabled = true;
                    iTween.MoveTo(gameObject, pimples.transform.GetChild(i).position, 0.2f);
                    count = count + 1;
                   
                    // The coroutine is started by name with the pimple as its argument, so
                    // OpenDrag knows which object to hide after the wait.
                    StartCoroutine("OpenDrag", pimples.transform.GetChild(i).gameObject);
                }
            }
        }
    }
    IEnumerator OpenDrag(GameObject Pimple)
    {
        
        yield return new WaitForSeconds(2f);
        GetComponent<AudioSource>().enabled = false;
        Pimple.SetActive(false);
        GetComponent<Animator>().enabled = false;
        iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 0.2f);
        GetComponent<ScaleTo>().enabled = true;
        iTween.MoveTo(gameObject, new Vector3(-0.7f, -4.01f, 0), 0.2f);
        // Clearing iscollide lets the next press pick the tool up again; isDrag stays set until
        // that press clears it.
        iscollide = false;

        // The fifth finished squeeze ends the task, and the check sits after the wait so the last
        // pimple is hidden first.
        if (count == 5)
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
        PimplePointer.SetActive(false);
        StarParticle.SetActive(false);
        StarParticle.SetActive(true);

        // The destroy is chained to the Bowl's tween, so this tool is removed when the Bowl
        // reaches x = 0, after its own move to x = -8 of the same length.
        iTween.MoveTo(Bowl, iTween.Hash("x", 0, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "DetsroyObject"));
        iTween.MoveTo(gameObject, iTween.Hash("x", -8, "time", 0.5f, "easetype", iTween.EaseType.linear));
    }
}
