using UnityEngine;

/// <summary>
/// Start and Update are empty.
/// </summary>
public class StillListViewControllerBase : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
