using UnityEngine;

/// <summary>
/// Empty component; Start and Update do nothing.
/// </summary>
public class TicketItem : MonoBehaviour {
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
