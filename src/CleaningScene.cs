/*
 * On start, logs the scene, requests an interstitial and enables the chosen character; button
 * handlers then load the next or previous scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CleaningScene : MonoBehaviour {

    public GameObject Characters;
    public GameObject Loading;

    // Use this for initialization
    void Start () {

				DMAD.Instance.LogEvent("FaceCleaningScene");
                DMAD.Instance.ShowInterstitial("3");


				// CharacterId must be a valid child index of Characters; any other children are
				// left as they are.
				Characters.transform.GetChild (GameManager.Instance.CharacterId).gameObject.SetActive (true);
	}

	public void onNextClick(){
		Application.LoadLevel ("WaxScene");
    }

	public void onBackClick(){
		Application.LoadLevel ("MaskMaking");
    }
	// Update is called once per frame
	void Update () {
	
	}
}
