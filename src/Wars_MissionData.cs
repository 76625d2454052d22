using UnityEngine;

//Stage conditions, maps and missions, loaded from Resources "Logics/MissionData".

public class Wars_MissionData : ScriptableObject {
	public CONDITION[] conditions;
	public string[] mapObjects;
	public MATCH[] multiPlayMatch;
	public NATIONMISSION[] nationMission;

	[System.Serializable]
	public class CONDITION {
		public string seaLight;          //sea prefab
		public Color fogColor, areaColor, sprayColor;
		public int nearFog, farFog;
		public string skyBoxUse;         //skybox material
	}

	[System.Serializable]
	public class MATCH {
		public int mapUse;
		public float[] origin;           //x, z
		public int[] bgmUse, attBGM;
	}

	[System.Serializable]
	public class NATIONMISSION {
		/// <summary>
		/// Indexed by dialogue.nation, then by dialogue.mission; a stage is picked by
		/// dialogue.match.
		/// </summary>
		public MISSION[] missions;
	}

	[System.Serializable]
	public class MISSION {
		public int missionName, discription;   //sentence numbers
		public int maxTonAllow;
		public string mapTexturePath;
		public int missionTime;
		public int[] nationAllow;
		public STAGE[] stages;
	}

	[System.Serializable]
	public class STAGE {
		public int mapUse, bgmUse, attBGM;
		/// <summary>
		/// In solo play the battle is won once every enemy has sunk, and lost at time out while any
		/// is still afloat.
		/// </summary>
		public bool sunkAll;
		public Vector2[] battleArea;     //two corners of the area (x, z)
	}
}
