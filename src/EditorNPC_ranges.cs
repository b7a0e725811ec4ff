/*
 * Draws three debug range outlines around an NPC: red for its attack range, green for its
 * calm-down distance and yellow for the auto-battle aggro range. Each drawing method scales four
 * offsets (left, right, forward, back) by one radius. It then joins them with Debug.DrawLine into
 * a diamond raised one unit above the object's position. ExecuteInEditMode lets the component's
 * callbacks run in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorNPC_ranges : MonoBehaviour {

	/// <summary>
	/// Supplies attack_range and calm_down_distance, the radii of the red and green outlines.
	/// </summary>
	public NPCBehaviour npc_behaviour;
	/// <summary>
	/// Supplies agrro_range_sqr, a squared distance that the yellow outline turns back into a
	/// radius.
	/// </summary>
	public NPCAutoBattleRange battle_range;

	void Update () {
	}

	void DrawAttack()
	{		
		// The array order is left, right, forward, back, and the lines below join indices 0→2,
		// 1→3, 2→1 and 3→0. Each side therefore links a side axis to a forward/back axis. With
		// attack_range 2 the four corners lie 2 units out along x and z, forming a diamond.
		Vector3[] attack_range = new Vector3[]{ Vector3.left * npc_behaviour.attack_range,
		Vector3.right * npc_behaviour.attack_range,
		Vector3.forward * npc_behaviour.attack_range,
		Vector3.back * npc_behaviour.attack_range };
		// Vector3.up lifts every corner one unit above the pivot. No duration is passed, so each
		// line lasts a single frame.
		Debug.DrawLine(Vector3.up + transform.position + attack_range[0], Vector3.up + transform.position + attack_range[2], Color.red);
		Debug.DrawLine(Vector3.up + transform.position + attack_range[1], Vector3.up + transform.position + attack_range[3], Color.red);
		Debug.DrawLine(Vector3.up + transform.position + attack_range[2], Vector3.up + transform.position + attack_range[1], Color.red);
		Debug.DrawLine(Vector3.up + transform.position + attack_range[3], Vector3.up + transform.position + attack_range[0], Color.red);
	}

	void DrawCalmDown()
	{		
		// Same diamond construction as DrawAttack, sized by calm_down_distance and drawn in green.
		Vector3[] calm_down_range = new Vector3[]{ Vector3.left * npc_behaviour.calm_down_distance,
		Vector3.right * npc_behaviour.calm_down_distance,
		Vector3.forward * npc_behaviour.calm_down_distance,
		Vector3.back * npc_behaviour.calm_down_distance };
		Debug.DrawLine(Vector3.up + transform.position + calm_down_range[0], Vector3.up + transform.position + calm_down_range[2], Color.green);
		Debug.DrawLine(Vector3.up + transform.position + calm_down_range[1], Vector3.up + transform.position + calm_down_range[3], Color.green);
		Debug.DrawLine(Vector3.up + transform.position + calm_down_range[2], Vector3.up + transform.position + calm_down_range[1], Color.green);
		Debug.DrawLine(Vector3.up + transform.position + calm_down_range[3], Vector3.up + transform.position + calm_down_range[0], Color.green);
	}


	void DrawBattleSerch()
	{
		// The battle range holds a squared distance, so the radius is its square root:
		// agrro_range_sqr 25 gives corners 5 units out.
		var battleSearchDistance = Mathf.Sqrt(battle_range.agrro_range_sqr);
		Vector3[] battle_serch_range = new Vector3[]{ Vector3.left * battleSearchDistance,
		Vector3.right * battleSearchDistance,
		Vector3.forward * battleSearchDistance,
		Vector3.back * battleSearchDistance };
		Debug.DrawLine(Vector3.up + transform.position + battle_serch_range[0], 
			Vector3.up + transform.position + battle_serch_range[2], Color.yellow);
		Debug.DrawLine(Vector3.up + transform.position + battle_serch_range[1], 
			Vector3.up + transform.position + battle_serch_range[3], Color.yellow);
		Debug.DrawLine(Vector3.up + transform.position + battle_serch_range[2], 
			Vector3.up + transform.position + battle_serch_range[1], Color.yellow);
		Debug.DrawLine(Vector3.up + transform.position + battle_serch_range[3],
			 Vector3.up + transform.position + battle_serch_range[0], Color.yellow);
	
	}

}
