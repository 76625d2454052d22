/*
 * Holds an inspector-assigned array of GUIText markers and defines no behaviour.
 */
using UnityEngine;

public class Wars_ShipMaker : MonoBehaviour {
	
	public GUIText [] markers;

}
