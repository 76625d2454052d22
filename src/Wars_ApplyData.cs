/*
 * Copies transforms, a material and gun data set on this prefab onto a ship's Wars_ShipLocalValue
 * or a gun's Wars_LocalGunData. It then removes only this component with Destroy(this), and its
 * GameObject stays in place. ApplyDataToObject and ApplyGunData also reparent this object under
 * the target with zeroed local position and rotation, while ApplyObjects only copies references.
 */
using UnityEngine;

public class Wars_ApplyData : MonoBehaviour {

	public Transform[] gunPos;
	public Material useMat;
	
	public Wars_LocalGunData.GunData[] gundata;
	
	public Transform[] rudders;
	public Transform[] cwPropellers;
	public Transform[] acPropellers;
	
	public Transform[] hydroplane;
	
	public Transform periscope;
	
	public Transform[] shipSteam;
	public ParticleSystem[] surfacePartS;
	public ParticleEmitter[] surfacePartE;
	
	void OnValidate(){
		// Trims gundata to its first entry, since ApplyGunData reads only index 0; that method
		// needs at least one entry.
		if(gundata!= null && gundata.Length > 1){
			Wars_LocalGunData.GunData useData = gundata[0];
			gundata = new Wars_LocalGunData.GunData[1];
			gundata[0] = useData;
		}
	}
	
	public void ApplyObjects(Transform target)
	{
		Wars_ShipLocalValue targetValue = target.GetComponent<Wars_ShipLocalValue>();
		targetValue.periscope = periscope;
		targetValue.cwPropellers = cwPropellers;
		targetValue.acPropellers = acPropellers;
		targetValue.surfacePartS = surfacePartS;
		targetValue.surfacePartE = surfacePartE;
		targetValue.rudders = rudders;
		targetValue.hydroplane = hydroplane;
		Destroy(this);
	}
	
	public void ApplyDataToObject(Transform target){
		transform.parent = target;
		transform.localEulerAngles = transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		// Flags are reallocated only when the gun count changes, so when the counts match the
		// existing assignment state is kept.
		if(target.GetComponent<Wars_ShipLocalValue>().gunAssinged.Length != gunPos.Length){
			target.GetComponent<Wars_ShipLocalValue>().gunAssinged = new bool[gunPos.Length];
		}	
		target.GetComponent<Wars_ShipLocalValue>().gunPos = gunPos;
		target.GetComponent<Wars_ShipLocalValue>().useMat = useMat;
		Destroy(this);
	}
	
	
	public void ApplyGunData(Transform target){
		transform.parent = target;
		transform.localEulerAngles = transform.localPosition = Vector3.zero;
		
		target.GetComponent<Wars_LocalGunData>().data = gundata[0];
		
		Destroy(this);
	}
}
