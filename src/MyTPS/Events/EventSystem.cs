/*
 * Base asset for scripted actions; missions and dialogues call Something, which does nothing
 * unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS.Events {
	public class EventSystem : ScriptableObject {

		public virtual void Something () {}
			
	}
}
