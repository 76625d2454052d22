/*
 * Runs the game's opening scene: Start picks a language pack from the system language, seeds or
 * reads saved settings in PlayerPrefs, and copies them onto the shared dialogue object, then
 * starts billing and ads. Update moves a step counter through a fixed sequence: fade two logos in
 * and out, then fade a text message in, hold it and fade it out. After that it either loads the
 * title scene or shows a tutorial prompt. MouseButtonUpAsButton handles the answer to that prompt.
 * Update depends on Start having set useText.
 */
using UnityEngine;

public class Wars_LogoScene : Wars_SceneElements {
	/// <summary>
	/// Index into Screen.resolutions used when Return is pressed in Update; this class never
	/// assigns it, so any other value must come from the Inspector.
	/// </summary>
	public int lagest=-1;
	/// <summary>
	/// Update's state: 0 fade logo in, 1 hold, 2 fade logo out, 3 fade text in, 4 hold, 5 fade text
	/// out; at 6 no branch runs.
	/// </summary>
	public int step=0;
	/// <summary>
	/// Shared by the hold steps and reset to 0 at each logo or text transition.
	/// </summary>
	public float timer=0.0f;
	/// <summary>
	/// Product identifiers registered with the billing wrapper once init has been called.
	/// </summary>
	public string[] goldCheck;
	public GameObject iabW;
	public GameObject adMobM;
	/// <summary>
	/// Set true only on the returning-player branch of Start.
	/// </summary>
	private bool showUpdate=false;

	/// <summary>
	/// Message faded in steps 3 to 5; Start sets it to textUse[0].
	/// </summary>
	private GUIText useText;
	/// <summary>
	/// Receives a screen-size readout every frame.
	/// </summary>
	public GUIText rectText;
	/// <summary>
	/// Index into nonLanguageBG: 0 for the first logo, then 1 for the second.
	/// </summary>
	private int logoUse=0;

	// Use this for initialization
	void Start () {
		//---------------------------language---------------------------
		string language = "EN";
				// The code forms the resource path "Logics/Dialogue_" + code, so only these four
				// codes are ever loaded; every other language gets the EN pack.
				if ( Application.systemLanguage == SystemLanguage.Chinese ) {
						language = "ZH";
				} else if ( Application.systemLanguage == SystemLanguage.Japanese ) {
						language = "JP";
				} else if ( Application.systemLanguage == SystemLanguage.Russian ) {
						language = "RU";
				}
				GameObject languagePack = Instantiate ( Resources.Load<GameObject> ( "Logics/Dialogue_" + language ) ) as GameObject;
				// Instantiate adds a "(Clone)" suffix; renaming gives the object the plain pack
				// name.
				languagePack.name = "Dialogue_" + language;
		//---------------------------language---------------------------

		InitializationElements ( true );
		dialogue.epochStart = new System.DateTime ( 1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc );

		// Sentence 138 stores line breaks as a literal backslash-n, so Replace turns them into
		// real newlines.
		textUse[0].text =dialogue.sentence[138].Replace("\\n","\n");
		textUse[1].text =dialogue.sentence[251];
		if ( Application.systemLanguage == SystemLanguage.Spanish ) {
			// Spanish has no pack of its own, so this note is appended to the English text.
			textUse[0].text += "\n\nEstamos haciendo la versión española. Por favor dénos una calificación\npositiva si te gusta jugar el juego en español. ";
		}
		useText = textUse[0];

		// GetInt returns 0 for a missing key, so the tutorial stays due until a prompt answer
		// writes 1.
		if ( PlayerPrefs.GetInt ( "NeedTutorial" ) == 0 ) {
			dialogue.needTutorial = true;
		}
		// Both flags at 0 means no earlier settings exist, so defaults are seeded: quality 1,
		// sensitivities 5, volume 5, auto center and auto fire on.
		if ( PlayerPrefs.GetInt ( "NewToGame13" ) == 0 && PlayerPrefs.GetInt ( "NewToGame01" ) == 0 ) {
			dialogue.needTutorial = true;
			QualitySettings.SetQualityLevel ( 1, false);
			PlayerPrefs.SetInt ( "GraphicLevel",1);
			PlayerPrefs.SetInt ( "NewToGame01",1);
			PlayerPrefs.SetInt ( "NewToGame13",1);

			PlayerPrefs.SetInt ( "SteerControl", 0 );
			PlayerPrefs.SetInt ( "AutoCenter",  1);
			PlayerPrefs.SetInt ( "AutoFire",  1);

			PlayerPrefs.SetInt ( "CamSen", 5);
			PlayerPrefs.SetInt ( "GunSen",  5);
			PlayerPrefs.SetInt ( "Volume",  5);
			PlayerPrefs.SetInt ( "BGM",  1);
		} else {
			// A player with NewToGame01 but not NewToGame13 only gets the newer flag set, and
			// keeps their settings.
			if ( PlayerPrefs.GetInt ( "NewToGame13" ) == 0 && PlayerPrefs.GetInt ( "NewToGame01" ) != 0 ) {
				PlayerPrefs.SetInt ( "NewToGame13",1);
			}
			showUpdate = true;
			QualitySettings.SetQualityLevel ( PlayerPrefs.GetInt ( "GraphicLevel"), false);
		}

		// Bindings are stored once as KeyCode names so the Parse calls below can read them back.
		if ( PlayerPrefs.GetInt ( "NewToGame15" ) == 0 ) {
			PlayerPrefs.SetString ( "forward", KeyCode.W.ToString () );
			PlayerPrefs.SetString ( "backward", KeyCode.S.ToString () );
			PlayerPrefs.SetString ( "leftTurn", KeyCode.A.ToString () );
			PlayerPrefs.SetString ( "rightTurn", KeyCode.D.ToString () );
			PlayerPrefs.SetString ( "rise", KeyCode.R.ToString () );
			PlayerPrefs.SetString ( "dive", KeyCode.F.ToString () );
			PlayerPrefs.SetString ( "focusIn", KeyCode.E.ToString () );
			PlayerPrefs.SetString ( "focusOut", KeyCode.Q.ToString () );
			PlayerPrefs.SetString ( "toggleShootMode", KeyCode.T.ToString () );
			PlayerPrefs.SetString ( "toggleShell", KeyCode.G.ToString () );
			PlayerPrefs.SetString ( "precision", KeyCode.LeftShift.ToString () );
			PlayerPrefs.SetString ( "fire", KeyCode.Space.ToString () );
			PlayerPrefs.SetString ( "lockMouse", KeyCode.LeftAlt.ToString () );
			PlayerPrefs.SetString ( "lockTarget", KeyCode.Mouse0.ToString () );
			PlayerPrefs.SetString ( "mainWeapon", KeyCode.Alpha1.ToString () );
			PlayerPrefs.SetString ( "subWeapon", KeyCode.Alpha2.ToString () );
			PlayerPrefs.SetString ( "specialWeapon", KeyCode.Alpha3.ToString () );
			PlayerPrefs.SetString ( "aaWeapon", KeyCode.Alpha4.ToString () );
			PlayerPrefs.SetString ( "dcWeapon", KeyCode.Alpha5.ToString () );
			PlayerPrefs.SetString ( "observePrev", KeyCode.LeftBracket.ToString () );
			PlayerPrefs.SetString ( "observeNext", KeyCode.RightBracket.ToString () );
			PlayerPrefs.SetString ( "togglePeriscope", KeyCode.Mouse1.ToString () );
			PlayerPrefs.SetInt ( "NewToGame15", 1);
			PlayerPrefs.Save ();
		}
		dialogue.steerControl = PlayerPrefs.GetInt ( "SteerControl");
		// Any stored value other than 0 or 1 leaves autoCenter as it was.
		if ( PlayerPrefs.GetInt ( "AutoCenter") == 0 ) {
			dialogue.autoCenter = false;
		} else if ( PlayerPrefs.GetInt ( "AutoCenter")==1 ) {
			dialogue.autoCenter = true;
		}
		if ( PlayerPrefs.GetInt ( "HasUpgrade") == 0 ) {
			dialogue.needUpgrade = true;
		} else {
			dialogue.needUpgrade = false;
		}
		// This one-time flag turns AutoFire on even for players who had saved it off.
		if ( PlayerPrefs.GetInt ( "NewToGame1") == 0 ) {
			PlayerPrefs.SetInt ( "AutoFire", 1);
			PlayerPrefs.SetInt ( "NewToGame1", 1);
		}
		if ( PlayerPrefs.GetInt ( "AutoFire") == 1 ) {
			dialogue.autoFire = true;
		} else {
			dialogue.autoFire = false;
		}

		// Stored ints are scaled: sensitivity 5 becomes 1.0, and volume 5 becomes a listener
		// volume of 0.5.
		dialogue.camSen = (float)PlayerPrefs.GetInt ( "CamSen")/5.0f;
		dialogue.gunSen =(float) PlayerPrefs.GetInt ( "GunSen")/5.0f;
		AudioListener.volume = (float)PlayerPrefs.GetInt ( "Volume")/10.0f;
		// Enum.Parse throws on a name that is not a KeyCode, so every key written above must hold
		// a valid name.
		dialogue.keyboardControl.forward = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "forward"));
		dialogue.keyboardControl.backward = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "backward"));
		dialogue.keyboardControl.leftTurn = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "leftTurn"));
		dialogue.keyboardControl.rightTurn = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "rightTurn"));
		dialogue.keyboardControl.rise = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "rise"));
		dialogue.keyboardControl.dive = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "dive"));
		dialogue.keyboardControl.focusIn = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "focusIn"));
		dialogue.keyboardControl.focusOut = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "focusOut"));
		dialogue.keyboardControl.toggleShootMode = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "toggleShootMode"));
		dialogue.keyboardControl.toggleShell = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "toggleShell"));
		dialogue.keyboardControl.precision = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "precision"));
		dialogue.keyboardControl.fire = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "fire"));
		dialogue.keyboardControl.lockMouse = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "lockMouse"));
		dialogue.keyboardControl.lockTarget = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "lockTarget"));
		dialogue.keyboardControl.mainWeapon = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "mainWeapon"));
		dialogue.keyboardControl.subWeapon = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "subWeapon"));
		dialogue.keyboardControl.specialWeapon = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "specialWeapon"));
		dialogue.keyboardControl.aaWeapon = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "aaWeapon"));
		dialogue.keyboardControl.dcWeapon = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "dcWeapon"));
		dialogue.keyboardControl.observePrev = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "observePrev"));
		dialogue.keyboardControl.observeNext = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "observeNext"));
		dialogue.keyboardControl.togglePeriscope = (KeyCode)KeyCode.Parse( typeof(KeyCode), PlayerPrefs.GetString ( "togglePeriscope"));

		//--------------------------Initialization---------------------------
		iabW.SetActive ( true );
		string base64EncodedPublicKey =
		"YOUR_BILLING_PUBLIC_KEY";
		// The billing object is activated and started before init receives the key.
		iabW.GetComponent<iabWrapper>().StartIAB();
		try {
			// The callback reports success as a bool in ret[0].
			iabWrapper.init(base64EncodedPublicKey, (object[] ret) => {
				if((bool)ret[0]) {
					Debug.Log("iab successfully initialized");
				} else {
					Debug.Log("failed to initialize iab");
				}
			});
		}
		catch(System.Exception e) {
			Debug.Log(e.ToString());
			// If init throws, returning here also skips SKU registration and ad startup.
			return;
		}
		for(int i = 0; i<goldCheck.Length;i++ ) {
			iabWrapper.setSku( goldCheck[i]);
		}

		
		//--------------------------AdMob---------------------------
		adMobM.SetActive ( true );
		adMobM.GetComponent<AdMobManager>().StartAdMoB();
	}
	
	// Update is called once per frame
	void Update () {
		rectText.text = Screen.width + " , " + Screen.height + " VS " + Screen.currentResolution.width + " , " + Screen.currentResolution.height + " , " + Screen.fullScreen;
		if ( Input.GetKeyDown ( KeyCode.Return ) ) {
			// Return switches to full screen at the resolution indexed by lagest.
			Screen.SetResolution ( Screen.resolutions[lagest].width,  Screen.resolutions[lagest].height, true);
		}
		// Pointer 0's position and button presses are passed to the inherited checks every frame.
		MousePositionCheck ( 0, Input.mousePosition );
		if ( Input.GetMouseButtonDown(0) ) {
			MouseDownCheck ( 0 );
		} else if ( Input.GetMouseButtonUp ( 0 ) ) {
			MouseUpAsButtonCheck ( 0 );
		}

		if ( step == 0 ) {
			// Alpha rises by 0.3 per second, so fading from 0 to 0.5 takes about 1.67 seconds; it
			// is then clamped to exactly 0.5.
			nonLanguageBG[logoUse].color = new Color ( 0.5f, 0.5f, 0.5f, nonLanguageBG [logoUse].color.a + 0.3f * Time.deltaTime );
			if ( nonLanguageBG[logoUse].color.a >= 0.5f ) {
				step ++;
				nonLanguageBG[logoUse].color = new Color ( 0.5f, 0.5f, 0.5f, 0.5f );
			}
		} else if ( step == 1 ) {
			timer += Time.deltaTime;
			if ( timer >= 1.8f ) {
				step ++;
			}
		} else if ( step == 2 ) {
			nonLanguageBG[logoUse].color = new Color ( 0.5f, 0.5f, 0.5f, nonLanguageBG [logoUse].color.a - 0.3f * Time.deltaTime );
			if ( nonLanguageBG [logoUse].color.a <= 0.0f ) {
				// After logo 0 the sequence restarts at step 0 for logo 1; after logo 1 it moves
				// on to the text.
				if ( logoUse != 1 ) {
					logoUse = 1;
					step = 0;
					timer = 0.0f;
				} else {
					step ++;
					timer = 0.0f;
				}
			}
		} else if ( step == 3 ) {
			// At 3 per second the text fades in or out in about a third of a second.
			useText.color = new Color ( 1.0f, 1.0f, 1.0f, useText.color.a + 3.0f * Time.deltaTime );
			if ( useText.color.a >= 1.0f ) {
				step ++;
				useText.color = new Color ( 1.0f, 1.0f, 1.0f, 1.0f );
			}
		} else if ( step == 4 ) {
			// timer was reset when step 3 began, so the 5 seconds include the fade-in.
			timer += Time.deltaTime;
			if ( timer >= 5.0f ) {
				step ++;
			}
		} else if ( step == 5 ) {
			useText.color = new Color ( 1.0f, 1.0f, 1.0f, useText.color.a - 3.0f * Time.deltaTime );
			if ( useText.color.a <= 0.0f ) {
				step ++;
				timer = 0.0f;
				dialogue.guiTexture.color = new Color (0.5f,0.5f,0.5f,0.5f);
				if ( dialogue.needTutorial ) {
					// The prompt replaces the title load; step is now 6, so Update does no further
					// sequence work.
					ShowMessageBox ( 67, 3, true );
				} else {
					Application.LoadLevel ( "TitleWars" );
				}
			}
		}
	}

	/// <summary>
	/// Only type 1 is handled. Button 0 accepts the tutorial; any other button declines it. Both
	/// clear the prompt and write NeedTutorial 1 so Start does not set needTutorial again.
	/// </summary>
	public override void MouseButtonUpAsButton ( int mouseID, int type, int button ) {
		if ( type == 1 ) {
			if ( button == 0 ) {
				ClearTopMessage ();
				dialogue.needTutorial = false;
				PlayerPrefs.SetInt ( "NeedTutorial", 1 );
				dialogue.guiTexture.enabled = true;
				// Random.Range with ints excludes its upper bound, so any loadScreen entry can be
				// picked; the path is Interface/<language>/<entry>.
				dialogue.guiTexture.texture = Resources.Load<Texture> ( "Interface/" + dialogue.language + "/" + dialogue.loadScreen [ Random.Range ( 0, dialogue.loadScreen.Length ) ] ) ;
				Application.LoadLevel ("TutorialWars" );
			}else {
				ClearTopMessage ();
				dialogue.needTutorial = false;
				PlayerPrefs.SetInt ( "NeedTutorial", 1 );
				Application.LoadLevel ( "TitleWars" );
			}
		}
	}
}
