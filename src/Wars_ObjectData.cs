/*
 * Holds the editor-set data for one ship or submarine: display and asset paths, hit points, speed
 * limits, gun mounts, and one block each of ship and submarine values. Unity calls OnValidate in
 * the editor when the component loads or a value changes in the Inspector, and it brings the
 * arrays and numbers back into shape. It keeps shipData at one entry, clamps costs, times and
 * distances, sizes defaultGunMounted to match gunSets, and gives a submarine hull exactly one
 * subData entry.
 */
using UnityEngine;


public class Wars_ObjectData : MonoBehaviour {
    public string objectName;
    public int objectNum;
    public bool premium;
    public string objectIcon;
    public string hitboxPath;
    public string transPath;
    public string objectPath;
    public int maxHp;
    public float maxSpeed;
    public float minSpeed;

    public string[] camouflage;
    /// <summary>
    /// OnValidate keeps this at one element once it has any, and reads only index 0.
    /// </summary>
    public ShipValues[] shipData;
    /// <summary>
    /// Only normalized when shipData[0].type is SS; other hull types leave it as set.
    /// </summary>
    public SubmarineValues[] subData;

    /// <summary>
    /// Its length sets the length of shipData[0].defaultGunMounted, with one mounted-gun slot per
    /// entry.
    /// </summary>
    public GunPos[] gunSets;

    [HideInInspector] public bool netPlayer;

    [System.Serializable]
    public class GunPos
    {
        [HideInInspector] public string name;
        public int space;
        public float maxRotY;
        public float defaultAngle;
        public float igRot;
        public float igAngle;
        public bool mainGun;
        public bool hasEar;
        public bool[] availableType;
    }

    [System.Serializable]
    public class ShipValues {
        [HideInInspector] public string name;

        /// <summary>
        /// Values start at 1, so the default type is DD. SS is the value that makes OnValidate
        /// create submarine data.
        /// </summary>
        public enum HULLClASSIFICATION {DD = 1, CL = 2, CA = 3, BC = 4, BB = 5,SS = 6, CG = 7 };
        
        public float maxturnAngle;
        public float turnLag;
        
        public float acce; //가속도
        public float dece; //감속도
        public float resis; //저항
        public HULLClASSIFICATION type = HULLClASSIFICATION.DD;
        public int[] steamUse;

        public float centerHeight; //카메라 타겟 도형
        public float camHeight; //카메라 높이
        public float centerHeightMenu; //카메라 타겟 도형
        public float camHeightMenu; //카메라 높이
        public float camMinDis; //카메라 최소 거리
        public float camMaxDis; //카메라 최대 거리

        public int upgradeTime; //업그레이드 기간
        public int repairTime; //수리 시간
        public int nation;

        public int cost;
        public int sell;
        public int[] requiredShip;
        public int requiredLevel = 1;
        public int[] upgradeShip;

        public float fullLoadSpeed;
        public float fullLoadAcc;
        public float fullLoadTurn;

        public int minDisplace;
        public int maxDisplace;
        public int armorWeightDeck;
        public int armorWeightBelt;
        public int armorCostDeck;
        public int armorCostBelt;
        public int armorSellDeck;
        public int armorSellBelt;
        public int[] defaultArmorDeck;
        public int[] defaultArmorBelt;
        public int[] defaultGunMounted;

        /// <summary>
        /// Sets only the name and turn values. Every other field keeps its default, so
        /// requiredLevel is 1, type is DD and the arrays are null until serialization fills them.
        /// </summary>
        public ShipValues(string nameIn)
        {
            name = nameIn;
            maxturnAngle = 0;
            turnLag = 0f;
        }
    }

    [System.Serializable]
    public class SubmarineValues {
        [HideInInspector] public string name;
        public float diveSpeed;
        public float initDepth;
        public float diveDepth;
        public float periscopeDepth;
        public float maxDepth;
        public float uwMaxSpeed;
        public float diveDuration;

        public float torpDepth;
        public float uwCamHeight;

    }
    private void OnValidate()
    {
        // Names come from position, so a main gun at index 2 is named "mainGun_2" and moving a gun
        // in the list renames it.
        for (int i = 0; i < gunSets.Length; i++)
        {
            // A gun's availableType always holds six flags. Existing flags are copied into the new
            // array, and flags past the sixth are dropped. A null element skips this check, but
            // its mainGun is still read just below.
            if (gunSets[i] != null && gunSets[i].availableType.Length != 6)
            {
                bool[] t = gunSets[i].availableType;

                gunSets[i].availableType = new bool[6];
                for (int a = 0; a < t.Length && a < 6; a++)
                {
                    gunSets[i].availableType[a] = t[a];
                }
            }

            if (gunSets[i].mainGun)
                gunSets[i].name = "mainGun_" + i;
            else
                gunSets[i].name = "SubGun_" + i;
        }

        // An empty array is left empty. A longer array is replaced by one fresh ShipValues named
        // after objectName, so every entry is discarded, the first one included: two filled
        // entries become one entry with cost 0.
        if (shipData.Length > 0)
        {
            //1번 고정임.
            if (shipData.Length > 1)
            {
                shipData = new ShipValues[1];
                shipData[0] = new ShipValues(objectName);
            }
            else
                shipData[0].name = objectName;
        
            if (shipData[0].maxDisplace < 0)
                shipData[0].maxDisplace = 0;
            if (shipData[0].minDisplace < 0)
                shipData[0].minDisplace = 0;

            // Min is pulled down to max rather than max raised: max 100 and min 150 give 100 for
            // both.
            if (shipData[0].minDisplace > shipData[0].maxDisplace)
                shipData[0].minDisplace = shipData[0].maxDisplace;
            if (shipData[0].maxDisplace < shipData[0].minDisplace)
                shipData[0].maxDisplace = shipData[0].minDisplace;

            if (shipData[0].armorWeightDeck < 0)
                shipData[0].armorWeightDeck = 0;
            if (shipData[0].armorWeightBelt < 0)
                shipData[0].armorWeightBelt = 0;
            if (shipData[0].armorCostDeck < 0)
                shipData[0].armorCostDeck = 0;
            if (shipData[0].armorCostBelt < 0)
                shipData[0].armorCostBelt = 0;
            if (shipData[0].upgradeTime < 0)
                shipData[0].upgradeTime = 0;
            if (shipData[0].repairTime < 0)
                shipData[0].repairTime = 0;

            if (shipData[0].armorSellDeck < 0)
                shipData[0].armorSellDeck = 0;
            if (shipData[0].armorSellBelt < 0)
                shipData[0].armorSellBelt = 0;

            // Sell prices are capped at the matching cost only after negatives are zeroed: a belt
            // cost of 50 and a sell price of 80 give a sell price of 50.
            if (shipData[0].armorSellBelt > shipData[0].armorCostBelt)
                shipData[0].armorSellBelt = shipData[0].armorCostBelt;
            if (shipData[0].armorSellDeck > shipData[0].armorCostDeck)
                shipData[0].armorSellDeck = shipData[0].armorCostDeck;

            if (shipData[0].cost < 0)
                shipData[0].cost = 0;
            if (shipData[0].sell < 0)
                shipData[0].sell = 0;

            if (shipData[0].sell > shipData[0].cost)
                shipData[0].sell = shipData[0].cost;
            // An out-of-range level is reset to 1, not clamped, so 1500 becomes 1 and not 999.
            if (shipData[0].requiredLevel < 1 || shipData[0].requiredLevel > 999)
                shipData[0].requiredLevel = 1;

            // The same reset rule applies here: nation 9 becomes 0.
            if (shipData[0].nation < 0 || shipData[0].nation > 7)
                shipData[0].nation = 0;

            // Min is clamped before max is raised to it. With min -5 and max -8, the result is
            // min 0 and max 0.
            if (shipData[0].camMinDis < 0)
                shipData[0].camMinDis = 0;
            if (shipData[0].camMaxDis < shipData[0].camMinDis)
                shipData[0].camMaxDis = shipData[0].camMinDis;

            if (shipData[0].centerHeightMenu < 0)
                shipData[0].centerHeightMenu = 0;
            if (shipData[0].camHeightMenu < 0)
                shipData[0].camHeightMenu = 0;

            // A wrong length replaces the whole array with three zeros, and the old values are not
            // copied.
            if (shipData[0].defaultArmorDeck.Length != 3)
                shipData[0].defaultArmorDeck = new int[3];

            if (shipData[0].defaultArmorBelt.Length != 3)
                shipData[0].defaultArmorBelt = new int[3];

            // Existing entries are kept by index and new slots get -1. With four guns and [2, 5],
            // the result is [2, 5, -1, -1]; a longer array is cut to the gun count.
            if (shipData[0].defaultGunMounted.Length != gunSets.Length)
            {
                int[] t = shipData[0].defaultGunMounted;

                shipData[0].defaultGunMounted = new int[gunSets.Length];
                for (int i = 0; i < gunSets.Length; i++)
                {
                    if (i < t.Length)
                        shipData[0].defaultGunMounted[i] = t[i];
                    else
                        shipData[0].defaultGunMounted[i] = -1;
                }
            }

        }

        // A missing or empty subData gets one default entry named after objectName. More than one
        // entry is replaced by a single fresh entry, which loses all dive values. A single
        // existing entry is kept and its name is not updated.
        if (shipData != null && shipData.Length > 0 && shipData[0].type == ShipValues.HULLClASSIFICATION.SS)
        {
            if (subData == null || subData.Length == 0)
            {
                subData = new SubmarineValues[1];
                subData[0] = new SubmarineValues();
                subData[0].name = objectName;
            }
            if (subData.Length > 1)
            {
                subData = new SubmarineValues[1];
                subData[0] = new SubmarineValues();
                subData[0].name = objectName;
            }
        }
    }
}
