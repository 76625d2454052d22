using UnityEngine;
using System.Collections.Generic;

//The tech tree board of the menu: a nation's ships with their icons, level and name, which the menu
//loads through Wars_MenuFunction.LoadTechTreeIcons. The menu is paused while the board is active.
//clickButton: 0 closes, 1 + n shows nation n.

public class Wars_TechTree : Wars_SceneElements {
	public Wars_MenuFunction.ITEMSLOT[] slots;
	private Wars_MenuFunction.ITEMSLOT[] shown = new Wars_MenuFunction.ITEMSLOT[0];
	private Wars_MenuFunction menu;
	private Wars_ResourcePath paths;

	public void LoadTechTree ( int nation ) {
		if ( dialogue == null ) {
			InitializationElements ( true );
			menu = GameObject.FindWithTag ( "SceneStatus" ).GetComponent<Wars_MenuFunction> ();
			paths = GameObject.FindWithTag ( "DataPath" ).GetComponent<Wars_ResourcePath> ();
		}
		menu.LoadTechTreeIcons ( shown, false );

		List<Wars_MenuFunction.ITEMSLOT> use = new List<Wars_MenuFunction.ITEMSLOT> ();
		for ( int i = 0; i < paths.shipData.Length && use.Count < slots.Length; i++ ) {
			if ( Resources.Load<Wars_ObjectData> ( paths.shipData[i] ).shipData[0].nation == nation ) {
				slots[use.Count].number = i;
				use.Add ( slots[use.Count] );
			}
		}
		for ( int i = 0; i < slots.Length; i++ ) {
			slots[i].slotDisplay.SetActive ( i < use.Count );
			if ( i >= use.Count ) {
				slots[i].SetNullSlot ( true );
			}
		}
		shown = use.ToArray ();
		menu.LoadTechTreeIcons ( shown, true );
	}

	void Update () {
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
			menu.LoadTechTreeIcons ( shown, false );
			shown = new Wars_MenuFunction.ITEMSLOT[0];
			gameObject.SetActive ( false );
		} else {
			LoadTechTree ( button - 1 );
		}
	}
}
