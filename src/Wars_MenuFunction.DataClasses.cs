/*
 * Declares the data containers that the menu part of Wars_MenuFunction works with: three plain
 * structs that buffer player, gun and armor values, and a set of System.Serializable classes that
 * group scene references (panels, GUIText and GUITexture labels, menu buttons) with the numbers
 * each menu panel shows. Because the classes are serializable, Unity lists their public fields in
 * the Inspector and fills them from scene data, while fields marked HideInInspector stay out of
 * the Inspector view. The only behaviour is ITEMSLOT.SetNullSlot, which returns a slot to its
 * empty state; everything else is state read and written by the rest of the partial class.
 */
using UnityEngine;

public partial class Wars_MenuFunction : Wars_SceneElements
{
    /// <summary>
    /// Plain value type: assigning it or passing it to a method copies every field, so changes made
    /// to a copy never reach the original buffer.
    /// </summary>
    public struct PLAYERDATABUFFER
    {
        public int normalM;
        public int goldM;
        public int dockOwned;
        public string playName;
        public int pTime;
    }

    /// <summary>
    /// Gun record identified by dock, shipID, sets and gunID, with two type and bullet-count pairs
    /// labelled a and b; as a struct it is copied by value like PLAYERDATABUFFER.
    /// </summary>
    public struct GUNDATABUFFER
    {
        public int dock, shipID, sets, gunID;
        public int aType, aBullets;
        public int bType, bBullets;
    }

    /// <summary>
    /// Armor values for one ship, three per zone in F, M, R order; ShipModificationPanel uses the
    /// same order for its three-entry deckArmor and beltArmor arrays.
    /// </summary>
    public struct ARMORBUFFER
    {
        public int dock, shipID;
        public int deckArmorF, deckArmorM, deckArmorR;
        public int beltArmorF, beltArmorM, beltArmorR;
    }

    [System.Serializable]
    public class BattlePanel
    {
        public GameObject mainPanel;
        public Wars_MenuButtons battleButton;

        public GUIText tClass_BB;
        public GUIText tClass_BC;
        public GUIText tClass_CA;
        public GUIText tClass_CL;
        public GUIText tClass_DD;
        public GUIText tClass_SS;

        public GUIText timerText;
        public GUIText roomText;
        public GUIText totalPlayerText;
        public int totalPlayer;
        public float roomTimer;

        public int iClass_BB;
        public int iClass_BC;
        public int iClass_CA;
        public int iClass_CL;
        public int iClass_DD;
        public int iClass_SS;

        public int dockUse;
    }

    /// <summary>
    /// One dock entry: the ship object and its runtime values, the fields used for the database and
    /// the service record; the record fields repeat those of SHIPRECORD, so moving a record between
    /// the two means copying them field by field.
    /// </summary>
    [System.Serializable]
    public class PLAYERDOCK
    {
        public GameObject ship;
        public int shipID;
        public bool owned;
        public Wars_ShipLocalValue data;

        //Use for database
        public int icon;
        public string shipName;
        public int level, repairTime;
        public int mainGuns, subGuns, torpGuns, dcGuns;
        public int displacement;
        public bool ready, repair;
        public int repairCounter;
        public int exp;
        public int[] gunNumber;
        public int[] torpNumber;
        public int[] dcNumber;

        //Record
        public string buildDate;
        public int shipSunk;
        public int win;
        public string serviceTime;
    }

    [System.Serializable]
    public class WEPAON_SELECTION
    {
        public GameObject wpSelectBox;
        [HideInInspector]
        public System.Collections.Generic.List<Wars_GlobalGunData> listedGun = new System.Collections.Generic.List<Wars_GlobalGunData>(0);
        [HideInInspector]
        public int wpSelectPage;
        public int use;
        public int sets;
    }

    [System.Serializable]
    public class WEAPON_INFO
    {
        public GameObject infoPanel;
        public GameObject shellSelect;
        public GameObject buySet;
        public GameObject modifySet;
        public GameObject tips;
        public Wars_MenuButtons[] typeButtons;
        public bool aTypeChange;
        public GUITexture mainIcon;
        public GUIText weaponName;
        public GUIText typeABullet;
        public GUIText typeBBullet;
        public GUITexture typeAIcon;
        public GUITexture typeBIcon;
        public GUIText level;
        public GUIText weight;
        public GUIText angle;
        public GUIText damage;
        public GUIText reload;
        public GUIText cost;
        public GUIText magazine;
        [HideInInspector]
        public Wars_GlobalGunData infoGun;
        [HideInInspector]
        public bool buy;
        [HideInInspector]
        public int dock;
        [HideInInspector]
        public int sets;
        [HideInInspector]
        public int totalCost;
        [HideInInspector]
        public int displacement;
        [HideInInspector]
        public int[] bulletType = new int[2], bulletCount = new int[2];
    }

    [System.Serializable]
    public class UPGRADE_BOARD
    {
        public GameObject upgradeBoard;
        /// <summary>
        /// Both slot arrays hold ITEMSLOT objects, whose number and iconUse are -1 while a slot is
        /// empty; SetNullSlot puts a slot back into that state.
        /// </summary>
        public ITEMSLOT[] upgradeIcon;
        public ITEMSLOT[] shipSelectList;
        public GUITexture upgradeDrag;
        public int showSlot;
        public int listStart;
        [HideInInspector]
        public Vector2 mouseShift;
        public int dragID;
        public bool[] dockUsed;
        /// <summary>
        /// Created with three entries; the field is not hidden, so values saved in the Inspector
        /// replace this initializer when the scene loads.
        /// </summary>
        public int[] assignRequired = new int[3];
    }

    [System.Serializable]
    public class ShipModificationPanel
    {
        /// <summary>
        /// The implicit members take 0 through 6, so Upgrade and DepthCharges skip 7 and 8; any
        /// code that stores or compares the numeric value depends on these exact numbers.
        /// </summary>
        public enum DISPLAYSET
        {
            Nothing, Status, WeaponMain, WeaponSub, WeaponTorp,
            ArmorBelt, ArmorDeck,
            Upgrade = 9, DepthCharges = 10
        }

        public GameObject mainPanel;
        public GUITexture mainIcon;
        public GUIText className;
        public GUIText displayShipName;
        public GUIText shipLvl;
        public GUIText modText;
        public GUIText costText;
        public GUIText displaceText;
        public int displacement, modCost;

        public Wars_MenuButtons statusTab;
        public Wars_MenuButtons weaponTab;
        public Wars_MenuButtons armorTab;
        public Wars_MenuButtons upgradeTab;
        public Wars_MenuButtons camouflageTab;

        public GameObject lastPanel;
        public GameObject statusPanel;
        public GameObject weaponPanel;
        public GameObject armorPanel;
        public GameObject upgradePanel;
        public GameObject camouflagePanel;

        /// <summary>
        /// Defaults to Nothing, the enum member with value 0, until code sets another view.
        /// </summary>
        public DISPLAYSET displaying;

        public Wars_MenuButtons mainGun;
        public Wars_MenuButtons subGun;
        public Wars_MenuButtons torpGun;
        public Wars_MenuButtons depthCharge;
        public int weaponPage;

        public GUIText statusText;
        public GUIText statusLevel;
        public GUIText statusLevelUp;
        public GUIText statusLevelText;
        public GUITexture statusLevelBar;
        public float levelBarValue;

        public Wars_MenuButtons belt;
        public Wars_MenuButtons deck;
        public bool advanced;
        public GameObject basicSet;
        public GameObject advancedSet;
        public GUIText basicText;
        public GUIText[] advancedText;
        /// <summary>
        /// Three entries in the order given by the trailing comment; ARMORBUFFER stores the same
        /// three zones as separate F, M and R fields.
        /// </summary>
        [HideInInspector]
        public int[] deckArmor = new int[3]; //F-M-R
        [HideInInspector]
        public int[] beltArmor = new int[3]; //F-M-R
        public GUIText[] upgradeCost;
    }

    [System.Serializable]
    public class RepairElementSets
    {
        public GameObject mainPanel;
        public GUIText displayText;
        public GUIText normalText;
        public GUIText goldText;
    }

    [System.Serializable]
    public class ITEMSLOT
    {
        public GameObject slotDisplay;
        public GUIText slotName;
        public GUIText slotLevel;
        public int number = -1;
        public int iconUse = -1;

        /// <summary>
        /// Resets the slot to empty: both indices go back to -1 and both labels are blanked. Each
        /// reference is null-checked, so a slot with no label or display object can still be reset.
        /// The texture is cleared only when setTexture is true; SetNullSlot(false) on a filled slot
        /// leaves number at -1 while its old icon stays visible.
        /// </summary>
        public void SetNullSlot(bool setTexture)
        {
            this.number = -1;
            this.iconUse = -1;

            if (slotName != null)
            {
                slotName.text = string.Empty;
            }

            if (slotLevel != null)
            {
                slotLevel.text = string.Empty;
            }

            if (slotDisplay != null)
            {
                if (setTexture) { slotDisplay.guiTexture.texture = null; }
            }
        }
    }

    [System.Serializable]
    public class SHOPPANEL
    {
        public GameObject mainPanel, topSet;
        public GUIText shopText;
        public GUIText moneyN, moneyG;
        public Wars_MenuButtons[] elements;
        /// <summary>
        /// Shop text tables kept as separate string arrays, one set per group (top, gold, boost,
        /// item, item2, item3, sItem, sItem2) with matching Title, Disc and Price arrays named by
        /// the same prefix.
        /// </summary>
        public string[] top, gold, boost, item, item2, item3, sItem, sItem2,
	    topDisc, goldTitle, boostTitle, itemTitle, item2Title, item3Title,
            sItemTitle, sItem2Title, goldDisc, goldPrice, goldCheck, boostDisc,
            boostPrice, itemDisc, itemPrice, item2Disc, item2Price, item3Disc,
	    item3Price, sItemDisc, sItemPrice, sItem2Disc, sItem2Price;
        /// <summary>
        /// Int counterparts of the check data, one array per group except gold, whose goldCheck is
        /// declared among the string arrays above.
        /// </summary>
        public int[] boostCheck, itemCheck, item2Check, item3Check, sItemCheck, sItem2Check;
        /// <summary>
        /// Both start at -1 rather than 0, so the first valid index 0 can be told apart from the
        /// initial state.
        /// </summary>
        public int shopLevel = -1, shopClick = -1;
        public GUIText[] title, disc, price;
        public string textureLocation;
    }

    [System.Serializable]
    public class MISSIONPANEL
    {
        public GameObject mainPanel;
        public Wars_MenuButtons[] nationTab;
        public GUIText title;
        public GUIText flagShip, escortShip;
        public GUIText maxTon, cTon;
        public GUIText dragText, briefing, winLose;
        public Wars_MenuButtons map;
        public ITEMSLOT[] selectShip;
        public ITEMSLOT[] shipSelectList;
        [HideInInspector]
        public int maxDis, currentDis;
        [HideInInspector]
        public int nation;
        /// <summary>
        /// Two entries from the start; the field is not hidden, so Inspector values replace this
        /// size and content.
        /// </summary>
        public int[] selected = new int[2];
        [HideInInspector]
        public int missNum, listStart;
    }

    [System.Serializable]
    public class RESEARCH
    {
        public Wars_MenuButtons mainBoard;
        public ITEMSLOT researchShip;
        public ITEMSLOT[] dragShip;
        public int i_startWith;
        public int i_useNation, i_useREXP, i_dockUse;

        public int i_level;
        public GUIText t_level, t_rexp, t_cost;
        public GUITexture t_bar;
        public float f_barWidth;

        public Wars_MenuButtons[] nationFlags;
    }

    /// <summary>
    /// A class, so unlike the structs above it is passed by reference and every holder of a
    /// reference sees the same changes.
    /// </summary>
    [System.Serializable]
    public class PLAYERSHIPBUFFER
    {
        public int ship;
        public string shipName;
        public int endRepair;
        public bool repair;
        public int level, exp, displacement, camouflage;
    }

    [System.Serializable]
    public class PLAYERREWARD
    {
        public int dock;
        public int shipDes;
        public int hits;
        public int money;
        public int exp;
        public int pmoney;
        public int pexp;
        public bool isPre;
        public int rexp;
    }


    [System.Serializable]
    public class SHIPRECORD
    {
        public string buildDate;
        public int shipSunk;
        public int win;
        public string serviceTime;
    }

    [System.Serializable]
    public class NationPanel
    {
        public GameObject mainPanel;
        public int selectedNation;
        public int dockUse; //Determine which dock is using
        public string shipName;
    }

    [System.Serializable]
    public class REXP
    {
        /// <summary>
        /// No size is set here, so the array length comes entirely from whatever assigns it.
        /// </summary>
        public int[] nationREXP;
    }
}
