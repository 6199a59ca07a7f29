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

			transform.localRotation = Quaternion.Euler(0,0,0);
		
	}
}
