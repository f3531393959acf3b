/*
 * Calls UpdateSpring on every listed SpringBone, in array order, each LateUpdate after animation
 * has run.
 */
using UnityEngine;

namespace PronamaChan
{
	public class SpringManager : MonoBehaviour
	{
		public SpringBone[] springBones;

		void LateUpdate()
		{
			for (int i = 0; i < springBones.Length; i++)
			{
				springBones[i].UpdateSpring();
			}
		}
	}
}
