/*
 * Use takes a water source away for time seconds: it hides the mesh, disables the collider and
 * untags it so lookups for "water" skip it, then restores all three.
 */
using UnityEngine;
using System.Collections;

public class water_barrel : MonoBehaviour {

	public bool global_water = false;
	public int time = 30;
	public bool enable = true;

	public void Use () {
		enable = false;
		StartCoroutine ("wait");
	}

	IEnumerator wait(){
		MeshRenderer mesh = GetComponent<MeshRenderer> ();
		Collider col = GetComponent<Collider> ();

		mesh.enabled = false;
		col.enabled = false;
		tag = "Untagged";
		yield return new WaitForSeconds (time);
		mesh.enabled = true;
		col.enabled = true;
		tag = "water";
	}
}
