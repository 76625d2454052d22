using UnityEngine;

public class Wars_TechTree : MonoBehaviour {
	public void LoadTechTree ( int nation ) {
	}
}
