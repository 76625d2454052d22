using UnityEngine;

public class Wars_Settings : MonoBehaviour {
	public bool useSetting;

	public void ActiveSettings () {
	}
}
