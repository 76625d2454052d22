using UnityEngine;
using System.Collections.Generic;

public class Wars_AIObject : MonoBehaviour {
	public int aiLevel;

	public void Initialize ( Wars_ShipLocalValue self, List<Wars_ShipLocalValue> enemies, Vector2 areaMin, Vector2 areaMax ) {
	}
}
