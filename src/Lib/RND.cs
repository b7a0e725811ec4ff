/*
 * Returns true or false at roughly even odds and logs the rolled value.
 */
using UnityEngine;

namespace Lib
{
	public class RND
	{
		public static bool FlipCoin()
		{
			float roll = Random.value;
			Debug.Log(roll);
			return roll > 0.5f;
		}
	}
}
