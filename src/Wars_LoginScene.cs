using UnityEngine;

public class Wars_LoginScene : Wars_SceneElements {
	//A name (player, ship or squad) is 1 to 15 letters or digits: the name field takes 15
	//characters, and empty names, spaces and symbols are refused.
	public static bool CheckName ( string name ) {
		if ( name.Length == 0 || name.Length > 15 ) return false;
		foreach ( char c in name ) {
			if ( !char.IsLetterOrDigit ( c ) ) return false;
		}
		return true;
	}
}
