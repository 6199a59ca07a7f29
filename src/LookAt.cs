using UnityEngine;

[ExecuteInEditMode]
public class LookAt : MonoBehaviour {
	
	public GameObject target;
	
	// Use this for initialization
	void Start () {
		if (target == null)
		{
			target = GameObject.FindWithTag("MainCamera");
		}
	}
	
	// Update is called once per frame
	void Update () {

			if (target != null)
				transform.rotation = Quaternion.LookRotation(target.transform.position - transform.position, Vector3.up);
		
	}
}
