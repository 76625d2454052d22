/*
 * Runs an in-game chat panel. Incoming messages go into a fixed 60-slot history, newest in slot 0,
 * held in static arrays that every instance shares. UpdateChatContent paints an eight-line window
 * of that history onto textUse[5] through textUse[12], keeping only the message types the selected
 * channel shows. InsertMessage classifies each message by its sender name and shifts the history;
 * when the rendered line is wider than the content field, it splits the line and inserts the rest
 * as a nameless continuation. OnGUI draws the input field, Return sends through the outputer
 * element, Tab and the channel buttons switch channel, and the arrow keys in Update scroll. Awake
 * must run first: it picks the language code and starting channel, builds the static history once
 * and sizes the on-screen rectangles.
 */
using System;
using UnityEngine;
public class Wars_ChatRoom : Wars_SceneElements
{
	public GUISkin guiSkin;

	public GameObject chatBoard;
	public GameObject chatTextFieldObj;
	public GameObject chatContentFieldObj;

	public GameObject patchNote;
	public GameObject techTree;
	public GameObject messageBox;

	public bool chatBoardActive;

	public float maxAlpha = 1f;
	public float minAlpha;
	public int[] alphaText;

	public Wars_Settings settingBoard;
	public GameObject battleBoard;

	public GUITexture[] guiElements;

	/// <summary>
	/// buttonNumber[i] is the button id that selects channel index i; Tab passes it to
	/// MouseButtonUpAsButton as a simulated click.
	/// </summary>
	public int[] buttonText;
	public int[] buttonNumber;
	/// <summary>
	/// buttonChannel[i] is the message type of channel index i. It is both the outgoing type and
	/// the index into displayChannel, so its values must stay within 0 to 3; an entry of -1 marks a
	/// channel GetNextChannel skips.
	/// </summary>
	public int[] buttonChannel;
	/// <summary>
	/// Sentence indices for the three channel tab labels in textUse[1] to textUse[3].
	/// </summary>
	public int[] buttonLan;

	private Rect chatTextField;
	private Rect chatContentField;

	/// <summary>
	/// Scroll offset counted in raw history slots, not in shown lines; 0 starts at the newest
	/// message, and the upper limit is chatSize - 8 = 52.
	/// </summary>
	private int currentPosition;

	/// <summary>
	/// Index into buttonChannel, not a message type.
	/// </summary>
	public int currentChannel;

	public Color allColor;
	public Color allColorDark;
	public Color nativeColor;
	public Color nativeColorDark;
	public Color squadColor;
	public Color squadColorDark;
	public Color warningColor;
	public Color announceColor;
	public Color eventColor;

	public static int chatSize = 60;
	/// <summary>
	/// Static, so the history outlives this component and is built only by the first Awake.
	/// </summary>
	private static bool init;
	private static string[] chatMessageName;
	private static string[] chatMessageContent;
	private static int[] chatMessageType;

	/// <summary>
	/// Indexed by channel type; each list holds the message types that channel shows. Types -1, -2
	/// and -3 are in every list.
	/// </summary>
	private static System.Collections.Generic.List<int>[] displayChannel;

	//親玉入口
	public Wars_SceneElements outputer;

	/// <summary>
	/// Message type sent with outgoing chat, kept equal to buttonChannel[currentChannel].
	/// </summary>
	private int currentType;

	private string inputMessage = string.Empty;
	/// <summary>
	/// True while the chat text field holds keyboard focus, refreshed on each OnGUI pass.
	/// </summary>
	public bool focus;

	/// <summary>
	/// Language code sent with each chat message and with the leave RPC; it stays 10, the code also
	/// given to English, when the system language is not in the switch.
	/// </summary>
	public int native = 10;

	private void Awake()
	{


		// Falls back to the element on the SceneStatus-tagged object, so SendChatStringToServer
		// and the close RPC have a target.
		if (this.outputer == null)
		{
			this.outputer = GameObject.FindWithTag ("SceneStatus").GetComponent<Wars_SceneElements> ();
		}

		switch (Application.systemLanguage)
		{
		case SystemLanguage.Afrikaans:
			this.native = 0;
			break;
		case SystemLanguage.Arabic:
			this.native = 1;
			break;
		case SystemLanguage.Basque:
			this.native = 2;
			break;
		case SystemLanguage.Belarusian:
			this.native = 3;
			break;
		case SystemLanguage.Bulgarian:
			this.native = 4;
			break;
		case SystemLanguage.Catalan:
			this.native = 5;
			break;
		case SystemLanguage.Chinese:
			this.native = 6;
			break;
		case SystemLanguage.Czech:
			this.native = 7;
			break;
		case SystemLanguage.Danish:
			this.native = 8;
			break;
		case SystemLanguage.Dutch:
			this.native = 9;
			break;
		case SystemLanguage.English:
			this.native = 10;
			break;
		case SystemLanguage.Estonian:
			this.native = 11;
			break;
		case SystemLanguage.Faroese:
			this.native = 12;
			break;
		case SystemLanguage.Finnish:
			this.native = 13;
			break;
		case SystemLanguage.French:
			this.native = 14;
			break;
		case SystemLanguage.German:
			this.native = 15;
			break;
		case SystemLanguage.Greek:
			this.native = 16;
			break;
		case SystemLanguage.Hebrew:
			this.native = 17;
			break;
		case SystemLanguage.Hugarian:
			this.native = 18;
			break;
		case SystemLanguage.Icelandic:
			this.native = 19;
			break;
		case SystemLanguage.Indonesian:
			this.native = 20;
			break;
		case SystemLanguage.Italian:
			this.native = 21;
			break;
		case SystemLanguage.Japanese:
			this.native = 22;
			break;
		case SystemLanguage.Korean:
			this.native = 23;
			break;
		case SystemLanguage.Latvian:
			this.native = 24;
			break;
		case SystemLanguage.Lithuanian:
			this.native = 25;
			break;
		case SystemLanguage.Norwegian:
			this.native = 26;
			break;
		case SystemLanguage.Polish:
			this.native = 27;
			break;
		case SystemLanguage.Portuguese:
			this.native = 28;
			break;
		case SystemLanguage.Romanian:
			this.native = 29;
			break;
		case SystemLanguage.Russian:
			this.native = 30;
			break;
		case SystemLanguage.SerboCroatian:
			this.native = 31;
			break;
		case SystemLanguage.Slovak:
			this.native = 32;
			break;
		case SystemLanguage.Slovenian:
			this.native = 33;
			break;
		case SystemLanguage.Spanish:
			this.native = 34;
			break;
		case SystemLanguage.Swedish:
			this.native = 35;
			break;
		case SystemLanguage.Thai:
			this.native = 36;
			break;
		case SystemLanguage.Turkish:
			this.native = 37;
			break;
		case SystemLanguage.Ukrainian:
			this.native = 38;
			break;
		case SystemLanguage.ChineseSimplified:
			this.native = 39;
			break;
		case SystemLanguage.Vietnamese:
			this.native = 40;
			break;
		default:
			break;

		}

		this.InitializationElements (true);
		// These tab colors match the ones button 2 (channel index 0) sets in
		// MouseButtonUpAsButton.
		this.textUse [1].color = this.allColor;
		this.textUse [2].color = this.nativeColorDark;
		this.textUse [3].color = this.squadColorDark;
		// Starting from Length makes GetNextChannel wrap to 0 and return the first index whose
		// type is not -1.
		this.currentChannel = this.buttonChannel.Length;
		this.currentChannel = this.GetNextChannel ();
		this.currentType = this.buttonChannel [this.currentChannel];

		// Only the first Awake builds the history; later ones keep the existing messages and just
		// repaint them.
		if (!init)
		{
			chatMessageName = new string[chatSize];
			chatMessageContent = new string[chatSize];
			chatMessageType = new int[chatSize];

			// A message type appears in a channel when it is in that channel's list; for example,
			// type 1 shows in channels 0 and 1 but not in 2 or 3.
			displayChannel = new System.Collections.Generic.List<int>[4];
			displayChannel [0] = new System.Collections.Generic.List<int> (0);
			displayChannel [0].Add (-3);
			displayChannel [0].Add (-2);
			displayChannel [0].Add (-1);
			displayChannel [0].Add (0);
			displayChannel [0].Add (1);
			displayChannel [0].Add (2);

			displayChannel [1] = new System.Collections.Generic.List<int> (0);
			displayChannel [1].Add (-3);
			displayChannel [1].Add (-2);
			displayChannel [1].Add (-1);
			displayChannel [1].Add (1);

			displayChannel [2] = new System.Collections.Generic.List<int> (0);
			displayChannel [2].Add (-3);
			displayChannel [2].Add (-2);
			displayChannel [2].Add (-1);
			displayChannel [2].Add (2);

			displayChannel [3] = new System.Collections.Generic.List<int> (0);
			displayChannel [3].Add (-3);
			displayChannel [3].Add (-2);
			displayChannel [3].Add (-1);
			displayChannel [3].Add (2);
			displayChannel [3].Add (3);

			// Slots start as empty type-0 messages, so channel 0, which lists type 0, shows them
			// as blank lines while the other channels skip them.
			for (int looper = 0; looper < chatSize; looper++)
			{
				chatMessageName [looper] = string.Empty;
				chatMessageContent [looper] = string.Empty;
				chatMessageType [looper] = 0;
			}

			init = true;
		}
		else
		{
			this.UpdateChatContent ();
		}

		this.textUse [0].text = this.dialogue.sentence [362];
		this.textUse [1].text = this.dialogue.sentence [this.buttonLan [0]];
		this.textUse [2].text = this.dialogue.sentence [this.buttonLan [1]];
		this.textUse [3].text = this.dialogue.sentence [this.buttonLan [2]];
		this.textUse [4].text = this.dialogue.sentence [366];
		this.UpdateChatContent ();

		this.chatBoardActive = false;
		// Font size and both rectangles are scaled from the GUITexture pixel insets, so the IMGUI
		// field is drawn over the textured backgrounds.
		this.guiSkin.textField.fontSize = this.SetOnGUIResolution (35);
		this.chatTextField = this.chatTextFieldObj.guiTexture.pixelInset;
		this.chatTextField = this.SetOnGUIResolution (transform, this.chatTextField);

		this.chatContentField = this.chatContentFieldObj.guiTexture.pixelInset;
		this.chatContentField = this.SetOnGUIResolution (transform, this.chatContentField);

		// chatBoardActive was just set to false, so the board always starts hidden.
		if (!this.chatBoardActive)
		{
			this.DisableChat ();		
		}

	}

	/// <summary>
	/// Repeats the sizing from Awake; the IMGUI rectangles are in pixels and would keep the old
	/// screen's size otherwise.
	/// </summary>
	protected override void ScreenSizeChanged()
	{
		this.guiSkin.textField.fontSize = this.SetOnGUIResolution (35);
		this.chatTextField = this.chatTextFieldObj.guiTexture.pixelInset;
		this.chatTextField = this.SetOnGUIResolution (transform, this.chatTextField);
		this.chatContentField = this.chatContentFieldObj.guiTexture.pixelInset;
		this.chatContentField = this.SetOnGUIResolution (transform, this.chatContentField);
	}

	private void Update()
	{
		// While the settings board is open, the chat takes no mouse or key input.
		if (this.settingBoard != null && this.settingBoard.useSetting)
		{
			return;
		}

		//Don't let chat mask mouse motion check
		this.MousePositionCheck (0, Input.mousePosition);

		if (Input.GetMouseButtonDown (0))
		{
			this.MouseDownCheck (0);
		}
		else if (Input.GetMouseButtonUp (0))
		{
			this.MouseUpAsButtonCheck (0);
		}

		// The arrow keys scroll one history slot per press, whether or not the text field has
		// focus.
		if (Input.GetKeyDown (KeyCode.UpArrow))
		{
			this.MoveChatPositionUp ();
		}
		else if (Input.GetKeyDown (KeyCode.DownArrow))
		{
			this.MoveChatPositionDown ();
		}
	}

	#region OnGUI
	private void OnGUI()
	{
		if (this.settingBoard != null && this.settingBoard.useSetting)
		{
			return;
		}

		// Under the black screen, the chat draws only when a battle board exists and is active; a
		// missing battle board also hides it.
		if (this.blackScreen != null && this.blackScreen.gameObject.activeSelf)
		{
			if (this.battleBoard != null && !this.battleBoard.activeSelf || this.battleBoard == null)
			{
				return;
			}
		}

		if (this.patchNote != null && this.patchNote.activeSelf)
		{
			return;
		}

		if (this.techTree != null && this.techTree.activeSelf)
		{
			return;
		}

		if (this.messageBox != null && this.messageBox.activeSelf)
		{
			return;
		}

		if (this.chatBoard != null && !this.chatBoard.activeSelf)
		{
			return;
		}

		// The open-chat key focuses the field by the control name that SetNextControlName assigns
		// below.
		if (Input.GetKeyDown (this.dialogue.keyboardControl.openChatBox) && GUI.GetNameOfFocusedControl() != "ChatText")
		{
			GUI.FocusControl ("ChatText");
		}

		// keyCode is checked for any event type, so both the key-down and the key-up of Return
		// reach SendChat; the second call finds inputMessage already cleared and sends nothing.
		if (Event.current.keyCode == KeyCode.Return)//当按下回车后
		{
			this.SendChat ();
		}
		// Tab acts like a click on the next available channel's button; checking for KeyUp keeps
		// it to one switch per press.
		if (Event.current.keyCode == KeyCode.Tab && Event.current.type == EventType.KeyUp)
		{
			MouseButtonUpAsButton(-1, 3, this.buttonNumber[GetNextChannel()] );
		}

		GUI.skin = this.guiSkin;

		GUI.SetNextControlName ("ChatText");
		// Input is capped at 60 characters.
		this.inputMessage = GUI.TextField (this.chatTextField, this.inputMessage, 60);

		if (GUI.GetNameOfFocusedControl() == "ChatText")
		{
			this.focus = true;
		}
		else
		{
			this.focus = false;
		}

		// Escape drops keyboard focus, so later keys no longer go to the field.
		if (Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp )
		{
			GUI.FocusControl(string.Empty);
		}

	}
	#endregion

	/// <summary>
	/// Steps forward from currentChannel, wrapping past the end, until it reaches another index
	/// whose type is not -1. With four channels and current index 2, it returns 3 unless
	/// buttonChannel[3] is -1; in that case it wraps to 0.
	/// </summary>
	private int GetNextChannel()
	{
		int nextChannel = this.currentChannel;

		for (int infiLooper = 0; nextChannel == this.currentChannel || this.buttonChannel[nextChannel] == -1 || infiLooper > 30; infiLooper++)
		{
			nextChannel++;

			if (nextChannel >= this.buttonChannel.Length)
			{
				nextChannel = 0;
			}
		}

		return nextChannel;
	}

	/// <summary>
	/// The name overrides the type: a name containing uniques, gm or usenpcn, ignoring case and
	/// checked in that order, replaces the caller's type with -1, -2 or -3.
	/// </summary>
	public void InsertMessage(string name, string content, int type)
	{
		if (name.ToLower().Contains("uniques") )
		{
			type = -1;
		}
		else if ( name.ToLower().Contains("gm") )
		{
			type = -2;
		}
		else if(name.ToLower().Contains("usenpcn") )
		{
			type = -3;
		}

		// Shifts every slot one place older; the message in slot 59 is dropped.
		for (int looper = Wars_ChatRoom.chatSize - 1; looper > 0; looper--)
		{
			Wars_ChatRoom.chatMessageName [looper] = Wars_ChatRoom.chatMessageName [looper - 1];
			Wars_ChatRoom.chatMessageContent [looper] = Wars_ChatRoom.chatMessageContent [looper - 1];
			Wars_ChatRoom.chatMessageType [looper] = Wars_ChatRoom.chatMessageType [looper - 1];
		}

		Wars_ChatRoom.chatMessageName [0] = name;
		Wars_ChatRoom.chatMessageContent [0] = content;
		Wars_ChatRoom.chatMessageType [0] = type;

		// textUse[5] doubles as the measuring label; UpdateChatContent overwrites it at the end.
		this.textUse [5].text = this.GenerateChatContent (name, content);

		if (this.textUse[5].GetScreenRect().width > this.chatContentField.width)
		{
			//作弊写法，单纯为了避免递归时超过边界后再判定导致咔的一下

			string rememberText = this.GenerateChatContent (name, content);
			// Starts one character short and trims until the rendered width fits, so
			// rememberTextLength ends as the count of characters that fit.
			int rememberTextLength = rememberText.Length - 1;
			this.textUse [5].text = rememberText.Substring (0, rememberTextLength);

			while (this.textUse [5].GetScreenRect().width > this.chatContentField.width)
			{
				rememberTextLength--;
				this.textUse [5].text = rememberText.Substring (0, rememberTextLength);
			}

			// Without the "name : " prefix (a wrapped continuation or a notice) there is no prefix to
			// subtract.
			if (!rememberText.Equals (content))
			{
				// Keeps one character fewer than fit, and the continuation starts at that
				// character. Example: name Bob with 20 content characters gives a 26-character
				// line; if 16 fit, 9 content characters are kept, giving a 15-character line, and
				// the continuation is characters 15 onward, the last 11 of content.
				chatMessageContent [0] = content.Substring (0, rememberTextLength - name.Length - 4);
			}
			else
			{
				chatMessageContent [0] = content.Substring (0, rememberTextLength - 1);
			}

			// The nameless continuation keeps the same type and is wrapped again by this call if
			// still too wide. It takes slot 0, which pushes the shortened head to slot 1.
			this.InsertMessage (string.Empty, rememberText.Substring (rememberTextLength - 1 ), type);
		}

		this.UpdateChatContent ();
	}

	/// <summary>
	/// 發送聊天內容
	/// </summary>
	private void SendChat ()
	{
		// Whitespace-only input is not sent, but it is still cleared, and the view returns to the
		// newest message.
		if (!this.inputMessage.Trim().Equals(string.Empty))
		{
			this.outputer.SendChatStringToServer (this.currentType, this.native, this.inputMessage);
		}

		this.inputMessage = string.Empty;
		this.currentPosition = 0;
	}

	#region PersonalMethod


	/// <summary>
	/// 聊天室往上翻阅
	/// </summary>
	private void MoveChatPositionUp()
	{
		// The limit leaves the last eight slots, 52 to 59, for the eight display lines.
		if (this.currentPosition < Wars_ChatRoom.chatSize - 8)
		{
			this.currentPosition++;
			this.UpdateChatContent ();
		}
	}

	/// <summary>
	/// 聊天室往下翻阅
	/// </summary>
	private void MoveChatPositionDown()
	{
		if (this.currentPosition > 0)
		{
			this.currentPosition--;
			this.UpdateChatContent ();
		}
	}

	/// <summary>
	/// 更新聊天内容
	/// </summary>
	public void UpdateChatContent()
	{
		int entry = 0;

		for (int line = 5; line < 13; line++)
		{
			// entry carries over between lines. It scans forward from the scroll offset to the
			// next message the current channel shows, so hidden types take no line.
			for (; entry + this.currentPosition < Wars_ChatRoom.chatSize; entry++)
			{  
				if (Wars_ChatRoom.displayChannel [this.buttonChannel [this.currentChannel]].Contains (Wars_ChatRoom.chatMessageType [entry + this.currentPosition]))
				{
					break;
				}
			}

			if (entry + this.currentPosition < Wars_ChatRoom.chatSize)
			{
				this.textUse [line].text = this.GenerateChatContent (Wars_ChatRoom.chatMessageName [entry + this.currentPosition], Wars_ChatRoom.chatMessageContent [entry + this.currentPosition]);

				// The color follows the message type; a type that matches no branch keeps the
				// label's previous color.
				if (Wars_ChatRoom.chatMessageType [entry + this.currentPosition] == this.buttonChannel [0])
				{
					this.textUse [line].color = this.allColor ;
				}
				else if (Wars_ChatRoom.chatMessageType [entry + this.currentPosition] == this.buttonChannel [1])
				{
					this.textUse [line].color = this.nativeColor;
				}
				else if (Wars_ChatRoom.chatMessageType [entry + this.currentPosition] == this.buttonChannel [2])
				{
					this.textUse [line].color = this.squadColor;
				}
				else if (Wars_ChatRoom.chatMessageType [entry + this.currentPosition] == -1)//獨占消息
				{
					this.textUse [line].color = this.warningColor;
				}
				else if (Wars_ChatRoom.chatMessageType [entry + this.currentPosition] == -2)//公告訊息
				{
					this.textUse [line].color = this.announceColor;
				}
				else if (Wars_ChatRoom.chatMessageType [entry + this.currentPosition] == -3)//事件訊息
				{
					this.textUse [line].color = this.eventColor;
				}
			}
			else
			{
				// Lines past the last visible message are blanked.
				this.textUse [line].text = string.Empty;
			}


			// Moves past the message just shown, so the next line's scan starts after it.
			entry++;
		}
	}

	/// <summary>
	/// Names that InsertMessage maps to types -1 to -3, and empty continuation names, show the
	/// content alone; any other message gets a "name : " prefix.
	/// </summary>
	private string GenerateChatContent(string name, string content)
	{
		if (name.Equals (string.Empty))
		{
			return content;
		}
		else 
		if (name.ToLower().Contains("uniques"))
		{
			return content;
		}
		else
		if (name.ToLower().Contains("gm"))
		{
			return content;
		}
		else
		if (name.ToLower().Contains("usenpcn"))
		{
			return content;
		}
		else
		{
			return name + " : " + content;
		}
	}
	
	/// <summary>
	/// 打开聊天栏
	/// </summary>
	public void ActiveChat()
	{
		this.chatBoardActive = true;

		// GetInt returns 0 when AlwaysChat was never saved, so by default the whole board is
		// toggled; otherwise only the click buttons flagged autoLoad are shown.
		if (PlayerPrefs.GetInt ("AlwaysChat") == 0)
		{
			this.chatBoard.SetActive (true);
		}
		else
		{
			for (int looper = 0; looper < this.clickButton.Length; looper++)
			{
				if (clickButton[looper].autoLoad)
				{
					this.clickButton [looper].gameObject.SetActive (true);
				}
			}
		}

		// Opening always jumps back to the newest message.
		this.currentPosition = 0;
		this.UpdateChatContent ();
	}

	/// <summary>
	/// 关闭聊天栏
	/// </summary>
	public void DisableChat()
	{
		this.chatBoardActive = false;

		if (PlayerPrefs.GetInt ("AlwaysChat") == 0)
		{
			this.chatBoard.SetActive (false);
		}
		else
		{
			// In AlwaysChat mode every click button is hidden, not only the autoLoad ones.
			for (int looper = 0; looper < this.clickButton.Length; looper++)
			{
				this.clickButton [looper].gameObject.SetActive (false);
			}
		}

	}
	#endregion

	#region PublicMethod
	
	/// <summary>
	/// Handles buttons of type 3 only: 1 sends, 2 to 4 select channel indices 0 to 2 and recolor
	/// textUse[4] and the three tabs, and 5 closes the board. Tab in OnGUI reaches here with
	/// mouseID -1.
	/// </summary>
	public override void MouseButtonUpAsButton (int mouseID, int type, int button)
	{
		if (type == 3)
		{
			if (button == 1)//sending
			{
				this.SendChat ();
			}
			else if (button == 2)//ALL
			{
				this.currentType = this.buttonChannel [0];
				this.currentChannel = 0;

				this.textUse [4].color = this.allColor;
				this.textUse [1].color = this.allColor;
				this.textUse [2].color = this.nativeColorDark;
				this.textUse [3].color = this.squadColorDark;

				this.currentPosition = 0;
				this.UpdateChatContent ();
			}
			else if (button == 3)//native
			{
				this.currentType = this.buttonChannel [1];
				this.currentChannel = 1;

				this.textUse [4].color = this.nativeColor;
				this.textUse [1].color = this.allColorDark;
				this.textUse [2].color = this.nativeColor;
				this.textUse [3].color = this.squadColorDark;

				this.currentPosition = 0;
				this.UpdateChatContent ();

			}
			else if (button == 4)//squad
			{
				this.currentType = this.buttonChannel [2];
				this.currentChannel = 2;

				this.textUse [4].color = this.squadColor;
				this.textUse [1].color = this.allColorDark;
				this.textUse [2].color = this.nativeColorDark;
				this.textUse [3].color = this.squadColor;

				this.currentPosition = 0;
				this.UpdateChatContent ();
			}
			else if (button == 5)//Close chat board
			{
				this.DisableChat ();
				// The server gets the leave RPC only when the whole board was hidden; in
				// AlwaysChat mode ChatBoardClosed still runs, but no RPC is sent.
				if (this.outputer != null && this.outputer.networkView != null)
				{
					this.outputer.ChatBoardClosed ();
					if ( PlayerPrefs.GetInt("AlwaysChat") == 0 )
					{
						this.outputer.networkView.RPC ("PlayerLeaveChatRoom", RPCMode.Server, this.native, this.dialogue.number);
					}
				}
			}
		}
	}
	#endregion
}
