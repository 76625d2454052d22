using UnityEngine;

//The settings board of the menu: shows the settings that are kept in PlayerPrefs, changes, saves and
//applies them. While it is open (useSetting) the menu and the chat take no input.
//clickButton: 0 closes, 1 + 2i lowers and 2 + 2i raises setting i, 19 + j rebinds key j (then press the key).
//textUse: i shows setting i, 9 + j shows key j.

public class Wars_Settings : Wars_SceneElements {
	public bool useSetting;

	private string[] intKeys = { "GraphicLevel", "SteerControl", "AutoCenter", "AutoFire", "CamSen", "GunSen", "Volume", "BGM", "AlwaysChat" };
	private int[] maxValue = { 5, 1, 1, 1, 10, 10, 10, 1, 1 };
	private string[] bindKeys = { "forward", "backward", "leftTurn", "rightTurn", "rise", "dive", "focusIn", "focusOut",
		"toggleShootMode", "toggleShell", "precision", "fire", "lockMouse", "lockTarget", "mainWeapon", "subWeapon",
		"specialWeapon", "aaWeapon", "dcWeapon", "observePrev", "observeNext", "togglePeriscope" };
	private int binding = -1;

	public void ActiveSettings () {
		gameObject.SetActive ( true );
		if ( dialogue == null ) {
			InitializationElements ( true );
		}
		useSetting = true;
		binding = -1;
		ShowSettings ();
	}

	void Update () {
		if ( !useSetting ) {
			return;
		}
		if ( binding != -1 ) {
			foreach ( KeyCode key in System.Enum.GetValues ( typeof ( KeyCode ) ) ) {
				if ( key != KeyCode.None && Input.GetKeyDown ( key ) ) {
					PlayerPrefs.SetString ( bindKeys[binding], key.ToString () );
					binding = -1;
					ApplySettings ();
					ShowSettings ();
					return;
				}
			}
			return;
		}
		MousePositionCheck ( 0, Input.mousePosition );
		if ( Input.GetMouseButtonDown ( 0 ) ) {
			MouseDownCheck ( 0 );
		} else if ( Input.GetMouseButtonUp ( 0 ) ) {
			MouseUpAsButtonCheck ( 0 );
		}
	}

	public override void MouseButtonUpAsButton ( int mouseID, int type, int button ) {
		if ( type != 3 ) {
			return;
		}
		if ( button == 0 ) {
			PlayerPrefs.Save ();
			useSetting = false;
			gameObject.SetActive ( false );
			return;
		}
		if ( button <= intKeys.Length * 2 ) {
			int i = ( button - 1 ) / 2;
			int value = PlayerPrefs.GetInt ( intKeys[i] ) + ( button % 2 == 1 ? -1 : 1 );
			PlayerPrefs.SetInt ( intKeys[i], Mathf.Clamp ( value, 0, maxValue[i] ) );
			ApplySettings ();
		} else if ( button - 1 - intKeys.Length * 2 < bindKeys.Length ) {
			binding = button - 1 - intKeys.Length * 2;
		}
		ShowSettings ();
	}

	//Uses the saved values as Wars_LogoScene does when the game starts.
	void ApplySettings () {
		QualitySettings.SetQualityLevel ( PlayerPrefs.GetInt ( "GraphicLevel" ), false );
		dialogue.steerControl = PlayerPrefs.GetInt ( "SteerControl" );
		dialogue.autoCenter = PlayerPrefs.GetInt ( "AutoCenter" ) == 1;
		dialogue.autoFire = PlayerPrefs.GetInt ( "AutoFire" ) == 1;
		dialogue.camSen = (float)PlayerPrefs.GetInt ( "CamSen" ) / 5.0f;
		dialogue.gunSen = (float)PlayerPrefs.GetInt ( "GunSen" ) / 5.0f;
		AudioListener.volume = (float)PlayerPrefs.GetInt ( "Volume" ) / 10.0f;
		for ( int j = 0; j < bindKeys.Length; j++ ) {
			typeof ( Wars_LanguageData.KEYBOARDCONTROL ).GetField ( bindKeys[j] ).SetValue ( dialogue.keyboardControl,
				(KeyCode)System.Enum.Parse ( typeof ( KeyCode ), PlayerPrefs.GetString ( bindKeys[j] ) ) );
		}
	}

	void ShowSettings () {
		for ( int i = 0; i < intKeys.Length; i++ ) {
			textUse[i].text = intKeys[i] + " : " + PlayerPrefs.GetInt ( intKeys[i] );
		}
		for ( int j = 0; j < bindKeys.Length; j++ ) {
			textUse[intKeys.Length + j].text = bindKeys[j] + " : " + ( binding == j ? "..." : PlayerPrefs.GetString ( bindKeys[j] ) );
		}
	}
}
