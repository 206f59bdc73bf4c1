using UnityEngine;

public class HeadShot : MonoBehaviour {
	GameObject plyer;
	public int speed;
	// Use this for initialization
	void Start () {
		plyer = GameObject.FindGameObjectWithTag ("Player");
		// The projectile is destroyed 0.7 seconds after spawning, whether or not it reaches the
		// player.
		Destroy(gameObject,0.7f);
	}
	
	// Update is called once per frame
	void Update () {
		if(plyer != null)
		{
			transform.LookAt(plyer.transform);
		}
		transform.Translate(Vector3.up*Time.deltaTime*speed);
	}
}
