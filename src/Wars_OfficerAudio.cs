/*
 * Plays officer voice lines with a sliding portrait board and a popup dialogue box.
 * LoadOfficerData must run first: it scales the GUI, parks the board just off the right edge and
 * loads the clips the chosen officer's events reference, and until then Update and
 * QueueOfficerAudio return at once. QueueOfficerAudio rolls an event's rate and appends one line
 * to audioQueue, while Update slides the board in, plays the queue head by head and slides it back
 * out when the queue empties. Played lines with a cooldown wait in audioCD, ticking down once per
 * second, and finished lines land in uEvent for reuse.
 */
using UnityEngine;
using System.Collections.Generic;



public class Wars_OfficerAudio : MonoBehaviour {

    /// <summary>
    /// Values are indexes into an officer's OfficerEvent array, so the order of slots in the
    /// inspector must match.
    /// </summary>
    public enum AudioEventNumber {
        Start = 0,
        Fire = 1,
        Win = 2,
        Lose = 3,
        Ammo = 4,
        Hit = 5,
        HeavyArmored = 6,
        Bcritial = 7,
        Bhit = 8,
        kill = 9,
        sunk = 10,
        noDM = 11,
    }
    /// <summary>
    /// Runtime copy of an AudioData, so Update can count coolDown down without touching the
    /// configured values.
    /// </summary>
    [System.Serializable]
	public class AudioEvent
	{
        public int iconNum = 0;
        public int audioNum = 0; //Officer speak audio
        public int dialogue = 0; //Pop up dialogue
        public int coolDown = 0; //Cool down of officer speak (second), AI commander will tend to play another sound
	}
    [System.Serializable]
	public class AudioData
	{
        public int iconNum = 0;
        public int audioNum = 0; //Officer speak audio
        public int dialogue = 0; //Pop up dialogue
        public int coolDown = 0; //Cool down of officer speak (second), AI commander will tend to play another sound
	}
    [System.Serializable]
	public class EventData
	{
        [HideInInspector]
        public string name;
        /// <summary>
        /// Percent chance: 25 means Random.value must fall under 0.25, and 100 or more always
        /// passes.
        /// </summary>
        public float rate; //Event playing rate
        public AudioData[] audioPlay; //Many audio choices
	}
	[System.Serializable]
	public class OfficerData //Event each officer may have
	{
        public string name;
        public int nameUse = 0; //Officers name
        public EventData[] OfficerEvent;
	}

    public GUITexture dialogueBG;
    public GUIText dialogueText;
    public Transform officerBoard;
    public GUITexture officerIcon;
    public GUIText officerName;
	public AudioSource officerSound; //audio sound played
    public string[] audioPath;
    public string[] iconPath;
    public OfficerData[] officer; //Officers

    Wars_LanguageData dialogue;
    /// <summary>
    /// Hidden x position of the board in viewport units, where 1.0 is the right screen edge.
    /// </summary>
    float scrollWidth;
	int officerUse; //Which officer now use
    /// <summary>
    /// Indexed by audioNum, so it has one slot per audioPath entry and only slots used by the
    /// loaded officer are filled.
    /// </summary>
    AudioClip[] clips;
	bool loadedOfficer = false;

	public List<AudioEvent> audioQueue = null;
	public List<AudioEvent> audioCD = null;
	public List<AudioEvent> uEvent = null; //Used Event
	/// <summary>
	/// delayTimer counts from the last Play call, and eventTimer gathers time into one-second
	/// cooldown ticks.
	/// </summary>
	float delayTimer = 0, eventTimer = 0;
    /// <summary>
    /// -1 matches no icon index, so the first queued line always loads its icon.
    /// </summary>
    int lastIcon;

    /// <summary>
    /// Labels each event slot with the enum name of its index, and a slot past the last enum value
    /// gets its number as text.
    /// </summary>
    void OnValidate() {
        AudioEventNumber eventNum;
        for(int i = 0; i < officer.Length; i++) {
            for(int j = 0; j < officer[i].OfficerEvent.Length; j++) {
                eventNum = (AudioEventNumber)j;
                officer[i].OfficerEvent[j].name = eventNum.ToString();
            }
        }
    }

	void Awake() {
        // Needs an object tagged "Dialogue" in the scene, otherwise this throws.
        dialogue = GameObject.FindWithTag("Dialogue").GetComponent<Wars_LanguageData>();
		audioQueue = new List<AudioEvent>(0);
		uEvent = new List<AudioEvent>(0);
		audioCD = new List<AudioEvent>(0);
		clips = new AudioClip[audioPath.Length];
        lastIcon = -1;
	}

	public void LoadOfficerData(int load, Wars_SceneElements scaler) { //0, 1, 2...|Scaler: scale gui element with screen
        scaler.ScaleFontSize(this.officerName);
        scaler.ScaleFontSize(this.dialogueText);
        scaler.ScaleGUITexture(this.officerIcon);
        scaler.ScaleGUITexture(this.officerBoard.guiTexture);
        scaler.ScaleGUITexture(this.dialogueBG);

		officerUse = load;
        // Example: with inset x -300 on a 1200 pixel screen, 1 + 302/1200 ≈ 1.25, just past the
        // right edge.
        scrollWidth = 1 + ( Mathf.Abs(officerBoard.guiTexture.pixelInset.x + 2 ) / Screen.width );
        officerBoard.position = new Vector3(scrollWidth, officerBoard.position.y, officerBoard.position.z); //Move to proper position
        dialogueBG.gameObject.SetActive(false);

        officerName.text = dialogue.officers[officer[load].nameUse];
        for(int i = 0; i < officer[load].OfficerEvent.Length; i++) {
            for(int j = 0; j < officer[load].OfficerEvent[i].audioPlay.Length; j++) {
                // Several events may share an audioNum, which then fills the same clip slot again.
                clips[officer[load].OfficerEvent[i].audioPlay[j].audioNum] = Resources.Load<AudioClip>("Effects/SoundEffect/Dialogue/" + audioPath[officer[load].OfficerEvent[i].audioPlay[j].audioNum]);
            }
        }
        loadedOfficer = true;
	}

	void Update() {
		if(!loadedOfficer)
			return;

		if(audioQueue != null && audioQueue.Count > 0) { //Playing audio, has audio queue
			if(officerSound.isPlaying) {
				// Slides left at 1.5 viewport widths per second and clamps at 1.0, the fully shown
				// spot.
				if(officerBoard.position.x > 1.0f) {
					officerBoard.position = new Vector3(officerBoard.position.x - 1.5f * Time.deltaTime, officerBoard.position.y, officerBoard.position.z);
					if(officerBoard.position.x < 1.0f)
						officerBoard.position = new Vector3(1.0f, officerBoard.position.y, officerBoard.position.z);
				}
			}
			else {
				// Since delayTimer also runs during playback, starts are at least 1.3 seconds
				// apart, and a longer clip is followed at once.
				if(delayTimer >= 1.3f) {
					// A set clip means the queue head just finished, while on the first pass the
					// clip is null so the head is kept and played.
					if(officerSound.clip != null) { //If just end sound
						dialogueBG.gameObject.SetActive(false); //No sound
						// Lines still cooling down stay in audioCD, where IsQueueExist blocks the
						// same audioNum from being queued.
						if(audioQueue[0].coolDown > 0)
							audioCD.Add(audioQueue[0]);
						else
							uEvent.Add(audioQueue[0]);
						audioQueue.RemoveAt(0);
						officerSound.clip = null;
					}
					if(audioQueue.Count > 0) { //After last sound
						officerSound.clip = clips[audioQueue[0].audioNum];
                        dialogueBG.gameObject.SetActive(true);
                        dialogueText.text = dialogue.officers[audioQueue[0].dialogue];

                        // The texture is reloaded only when the icon changes, and the old one is
                        // unloaded first.
                        if(lastIcon != audioQueue[0].iconNum) {
                            Resources.UnloadAsset(officerIcon.texture);
                            officerIcon.texture = null;
                            lastIcon = audioQueue[0].iconNum;
                            officerIcon.texture = Resources.Load<Texture>("Interface/COMMON/BattleScene/Officer/" + iconPath[lastIcon]);
                        }
						officerSound.Play();
						delayTimer = 0;
					}
				}
			}
			delayTimer += Time.deltaTime;

		}
		else { //No audio playing, or has no audio queue
			// Queue is empty, so the board slides back out to scrollWidth and clamps there.
			if(officerBoard.position.x < scrollWidth) {
                officerBoard.position = new Vector3(officerBoard.position.x + 1.5f * Time.deltaTime, officerBoard.position.y, officerBoard.position.z);
				if(officerBoard.position.x > scrollWidth)
                    officerBoard.position = new Vector3(scrollWidth, officerBoard.position.y, officerBoard.position.z);
			}
		}
		
		eventTimer += Time.deltaTime;
		if(eventTimer >= 1.0f) { //Count cool down
			eventTimer = 0;
			if(audioCD != null && audioCD.Count > 0) {
				for(int i = 0; i < audioCD.Count; i++) {
					audioCD[i].coolDown--;
					if(audioCD[i].coolDown <= 0) {
						uEvent.Add(audioCD[i]);
						audioCD.RemoveAt(i);
						// Steps back after RemoveAt so the element that moved into slot i is not
						// skipped.
						i--;
					}
				}
			}
		}
	}

	public void QueueOfficerAudio(int type) { //Here use AudioEventNumber
		if(!loadedOfficer)
			return;

		// A type with no event slot, or a failed rate roll, queues nothing.
		if(type < officer[officerUse].OfficerEvent.Length 
           && Random.value < (officer[officerUse].OfficerEvent[type].rate / 100.0f)) { //Has event AND rate permitted
            int pick;
            // Makes as many random picks as there are choices, and picks can repeat, so with three
            // choices a free one may still be missed and nothing is queued.
            for(int i = officer[officerUse].OfficerEvent[type].audioPlay.Length; i > 0; i--) {
                pick = Random.Range(0, officer[officerUse].OfficerEvent[type].audioPlay.Length);
                if(IsQueueExist(officer[officerUse].OfficerEvent[type].audioPlay[pick].audioNum) == false) { //No same one
                    AudioEvent newEvent;
                    // Reuses a spent object from uEvent when one exists, and all four fields are
                    // overwritten either way.
                    if(uEvent.Count == 0) {
                        newEvent = new AudioEvent();
                        newEvent.audioNum = officer[officerUse].OfficerEvent[type].audioPlay[pick].audioNum;
                        newEvent.dialogue = officer[officerUse].OfficerEvent[type].audioPlay[pick].dialogue;
                        newEvent.coolDown = officer[officerUse].OfficerEvent[type].audioPlay[pick].coolDown;
                        newEvent.iconNum = officer[officerUse].OfficerEvent[type].audioPlay[pick].iconNum;
                        audioQueue.Add(newEvent);
                    }
                    else {
                        newEvent = uEvent[0];
                        uEvent.RemoveAt(0);
                        newEvent.audioNum = officer[officerUse].OfficerEvent[type].audioPlay[pick].audioNum;
                        newEvent.dialogue = officer[officerUse].OfficerEvent[type].audioPlay[pick].dialogue;
                        newEvent.coolDown = officer[officerUse].OfficerEvent[type].audioPlay[pick].coolDown;
                        newEvent.iconNum = officer[officerUse].OfficerEvent[type].audioPlay[pick].iconNum;
                        audioQueue.Add(newEvent);
                    }
                    // Setting i to 0 ends the loop after the first line that gets queued.
                    i = 0; //Quit loop
                }
            }
		}
	}

    /// <summary>
    /// True when audioNum is queued or cooling down, and entries in uEvent are ignored.
    /// </summary>
    bool IsQueueExist(int audioNum) {
        for(int i = 0; i < audioQueue.Count; i++) {
            if(audioQueue[i].audioNum == audioNum)
                return true;
        }
        for(int i = 0; i < audioCD.Count; i++) {
            if(audioCD[i].audioNum == audioNum)
                return true;
        }
        return false;
    }
}
