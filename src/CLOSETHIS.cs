using UnityEngine;

public class CLOSETHIS : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CloseGame(){
		// Deactivating hides this object and its children, and stops their Update calls.
		gameObject.SetActive (false);
	}
}
