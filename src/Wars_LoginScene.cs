using UnityEngine;

public class Wars_LoginScene : Wars_SceneElements {
	public static bool CheckName ( string name ) {
		return true;
	}
}
