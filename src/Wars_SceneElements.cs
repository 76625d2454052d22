using UnityEngine;
using System.Collections.Generic;

//Base of every scene's interface: the language pack, the scaled GUI elements, the mouse handling
//of the buttons and the message boxes.
//Button types: 1 = a button of the message box on top (0 confirms), 3 = clickButton[number].

public class Wars_SceneElements : MonoBehaviour {
	public Wars_LanguageData dialogue;
	public GUIText[] textUse;
	public GUITexture[] nonLanguageBG;       //textures that do not change with the language
	public GUITexture[] bgTexture;
	public Wars_MenuButtons[] clickButton;   //type 3 buttons, numbered by index
	public GUITexture blackScreen;

	public GUITexture messBoxBg;             //message box background
	public GUIText messText;                 //message box text
	public Wars_MenuButtons[] messButton;    //type 1 buttons: 0 confirm, 1 cancel
	public List<MESSAGE> messageBuffer = new List<MESSAGE>();

	[HideInInspector] public bool[] mouseHold = new bool[5];
	[HideInInspector] public Vector3[] lastPos = new Vector3[5];
	[HideInInspector] public Wars_MenuButtons[] lastClick = new Wars_MenuButtons[5];
	[HideInInspector] public float scaleRatios = 1.0f;

	//The dock state of the menu, shared by all its parts.
	public static int dockUse = -1;
	public static Wars_MenuFunction.PLAYERDOCK[] docks;
	public static int dockOwned;

	private int screenWidth, screenHeight;
	private Wars_MenuButtons overButton;

	[System.Serializable]
	public class MESSAGE {
		public int message;
		public int buttonType;               //1 = no buttons, 2 = OK, 3 = yes / no
		public string extra;
	}

	//The interface is designed for a screen 1080 pixels high.
	public void InitializationElements ( bool loadTexture ) {
		dialogue = GameObject.FindWithTag ( "Dialogue" ).GetComponent<Wars_LanguageData> ();
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		scaleRatios = Screen.height / 1080.0f;
		InitializeButtons ( clickButton, loadTexture );
		InitializeButtons ( messButton, loadTexture );
		if ( textUse != null ) {
			for ( int i = 0; i < textUse.Length; i++ ) {
				if ( textUse[i] != null ) ScaleFontSize ( textUse[i] );
			}
		}
		if ( nonLanguageBG != null ) {
			for ( int i = 0; i < nonLanguageBG.Length; i++ ) {
				if ( nonLanguageBG[i] != null ) ScaleGUITexture ( nonLanguageBG[i] );
			}
		}
	}

	void InitializeButtons ( Wars_MenuButtons[] buttons, bool loadTexture ) {
		if ( buttons == null ) return;
		for ( int i = 0; i < buttons.Length; i++ ) {
			if ( buttons[i] != null ) {
				buttons[i].InitializeInterface ( scaleRatios, buttons[i].guiTexture.pixelInset, this, dialogue.language, loadTexture );
			}
		}
	}

	public void ScaleFontSize ( GUIText text ) {
		text.fontSize = SetOnGUIResolution ( text.fontSize );
		text.pixelOffset = SetOnGUIResolution ( text.pixelOffset );
	}

	public void ScaleGUITexture ( GUITexture texture ) {
		texture.pixelInset = SetOnGUIResolution ( texture.pixelInset, false );
	}

	public int SetOnGUIResolution ( int size ) {
		return (int)( size * scaleRatios );
	}

	public Vector2 SetOnGUIResolution ( Vector2 offset ) {
		return offset * scaleRatios;
	}

	//An inset at a transform's viewport position, as a rectangle of OnGUI (top-left origin).
	public Rect SetOnGUIResolution ( Transform anchor, Rect inset ) {
		Rect r = SetOnGUIResolution ( inset, false );
		float x = anchor.position.x * Screen.width + r.x;
		float y = Screen.height - ( anchor.position.y * Screen.height + r.y + r.height );
		return new Rect ( x, y, r.width, r.height );
	}

	public Rect SetOnGUIResolution ( Rect inset, bool fullScreen ) {
		if ( fullScreen ) return new Rect ( -Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height );
		return new Rect ( inset.x * scaleRatios, inset.y * scaleRatios, inset.width * scaleRatios, inset.height * scaleRatios );
	}

	//The buttons that take the mouse: only the message box's while a box is open.
	Wars_MenuButtons ButtonAt ( Vector3 pos, out int type, out int number ) {
		bool boxOpen = messageBuffer.Count > 0 && messBoxBg.gameObject.activeInHierarchy;
		Wars_MenuButtons[] buttons = boxOpen ? messButton : clickButton;
		type = boxOpen ? 1 : 3;
		number = -1;
		Wars_MenuButtons found = null;
		if ( buttons == null ) return null;
		for ( int i = 0; i < buttons.Length; i++ ) {
			if ( buttons[i] != null && buttons[i].loaded && buttons[i].gameObject.activeInHierarchy && buttons[i].CheckMouseOver ( pos )
			    && ( found == null || buttons[i].transform.position.z > found.transform.position.z ) ) {
				found = buttons[i];
				number = i;
			}
		}
		return found;
	}

	public void MousePositionCheck ( int mouseID, Vector3 pos ) {
		if ( Screen.width != screenWidth || Screen.height != screenHeight ) {
			InitializationElements ( false );
			ScreenSizeChanged ();
		}
		int type, number;
		Wars_MenuButtons over = ButtonAt ( pos, out type, out number );
		if ( over != overButton ) {
			if ( overButton != null && overButton != lastClick[mouseID] ) overButton.ClearMouseEvent ();
			overButton = over;
		}
		if ( over != null && over != lastClick[mouseID] ) over.MouseOverEvent ();
		lastPos[mouseID] = pos;
	}

	public void MouseDownCheck ( int mouseID ) {
		int type, number;
		Wars_MenuButtons button = ButtonAt ( Input.mousePosition, out type, out number );
		mouseHold[mouseID] = true;
		lastClick[mouseID] = button;
		if ( button != null ) {
			button.MouseClickEvent ();
			MouseButtonClick ( mouseID, type, number );
		}
	}

	public void MouseUpAsButtonCheck ( int mouseID ) {
		Wars_MenuButtons pressed = lastClick[mouseID];
		mouseHold[mouseID] = false;
		lastClick[mouseID] = null;
		if ( pressed == null ) return;
		int type, number;
		Wars_MenuButtons button = ButtonAt ( Input.mousePosition, out type, out number );
		if ( button == pressed ) {
			MouseButtonUpAsButton ( mouseID, type, number );
		}
		pressed.MouseUpEvent ();
	}

	public virtual void MouseButtonUpAsButton ( int mouseID, int type, int button ) {
	}

	public virtual void MouseButtonClick ( int mouseID, int type, int button ) {
	}

	protected virtual void ScreenSizeChanged () {
	}

	//Puts message box n on top of the others; extra is added to its text.
	public void ShowMessageBox ( int n, int type, bool push ) {
		ShowMessageBox ( n, type, push, string.Empty );
	}

	public void ShowMessageBox ( int n, int type, bool push, string extra ) {
		if ( push ) {
			MESSAGE m = new MESSAGE ();
			m.message = n;
			m.buttonType = type;
			m.extra = extra;
			messageBuffer.Insert ( 0, m );
		}
		ShowMessageBox ( n, type );
	}

	//Shows box n, already in the buffer.
	public void ShowMessageBox ( int n, int type ) {
		string extra = messageBuffer.Count > 0 && messageBuffer[0].message == n ? messageBuffer[0].extra : string.Empty;
		messBoxBg.gameObject.SetActive ( true );
		messText.text = dialogue.message[n].Replace ( "\\n", "\n" ) + extra;
		messButton[0].gameObject.SetActive ( type >= 2 );
		messButton[1].gameObject.SetActive ( type == 3 );
	}

	//Removes the box on top and shows the next one, or hides the box when none is left.
	public void ClearTopMessage () {
		if ( messageBuffer.Count > 0 ) {
			messageBuffer.RemoveAt ( 0 );
		}
		if ( messageBuffer.Count > 0 ) {
			ShowMessageBox ( messageBuffer[0].message, messageBuffer[0].buttonType );
		} else {
			messBoxBg.gameObject.SetActive ( false );
		}
	}

	public void SendChatStringToServer ( int type, int native, string text ) {
		networkView.RPC ( "PlayerSendChatString", RPCMode.Server, type, native, text, dialogue.number );
	}

	//The chat board tells its scene that it was closed.
	public virtual void ChatBoardClosed () {
	}
}
