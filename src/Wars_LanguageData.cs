using UnityEngine;
using System.Collections.Generic;

//The language pack: sentences of one language, and the session data that the scenes hand on to each other.
//It sits on the object tagged "Dialogue", which is kept between scenes.

public class Wars_LanguageData : MonoBehaviour {
	//Text
	public string language;              //EN, ZH, JP or RU
	public string[] sentence;
	public string[] message;              //message box texts, by box number
	public string[] shipName;            //indexed by ship id
	public string[] officers;            //officer names and lines
	public string[] loadScreen;          //loading screen textures

	//Session
	public int number;                   //player number, the last argument of every RPC
	public int task;                     //0 = logout, 1 = fresh, 2 = data present
	public string acesseToken;
	public bool disConnection;
	public System.DateTime epochStart;

	//Battle
	public int room, group, match, condition, nation, mission, startTime;
	public bool multi, reliable;

	//Player
	public string playerName;
	public int playerProgress;
	public bool needTutorial, needUpgrade, showNews;

	//Controls
	public int steerControl;
	public bool autoCenter, autoFire;
	public float camSen, gunSen;
	public KEYBOARDCONTROL keyboardControl = new KEYBOARDCONTROL();

	//Buffers passed between scenes
	public Wars_MenuFunction.PLAYERDATABUFFER playerData;
	public Wars_MenuFunction.PLAYERSHIPBUFFER[] playerShips;
	public Wars_MenuFunction.SHIPRECORD[] shipRecord;
	public Wars_MenuFunction.ARMORBUFFER[] armorBuffer;
	public List<Wars_MenuFunction.GUNDATABUFFER> gunBuffer = new List<Wars_MenuFunction.GUNDATABUFFER>();
	public List<Wars_MenuFunction.PLAYERREWARD> reward = new List<Wars_MenuFunction.PLAYERREWARD>();
	public Wars_MenuFunction.REXP rEXP = new Wars_MenuFunction.REXP();
	public SQUAD squad = new SQUAD();

	[System.Serializable]
	public class KEYBOARDCONTROL {
		public KeyCode forward, backward, leftTurn, rightTurn, rise, dive, focusIn, focusOut;
		public KeyCode toggleShootMode, toggleShell, precision, fire, lockMouse, lockTarget;
		public KeyCode mainWeapon, subWeapon, specialWeapon, aaWeapon, dcWeapon;
		public KeyCode observePrev, observeNext, togglePeriscope, openChatBox;
	}

	[System.Serializable]
	public class SQUAD {
		public int sqID, sqNum, battleRating;
		public int playerPos = -1;           //-1 = none, 0 = leader, 1..5 = member
		public string sqName;
		public int[] playerShipSQ = { -1, -1, -1, -1, -1, -1 };   //ship of each place, -1 = none
		public string[] playerNameSQ = new string[6];
		public bool[] playerReady = new bool[5];  //indexed by position - 1
	}

	void Awake () {
		DontDestroyOnLoad ( gameObject );
	}

	public void ResetSquad () {
		squad = new SQUAD();
	}

	//The packs hold display-ready text, so a string is shown as it is.
	public string StringToLanguage ( string text ) {
		return text;
	}
}
