using UnityEngine;

public class CollisionDetection : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider other)
	{
		print (other.name);
		// Checks the hierarchy root, so a child collider's hit removes the whole character.
		if (other.transform.root.GetComponent<CharacterDamage> () != null)
		{
			Destroy( other.transform.root.gameObject	);
		}
	}


}
