/*
 * Lets an animation event run whatever the serialized target delegate holds.
 */
using UnityEngine;

public class AnimationEventTrigger : MonoBehaviour {
	
	public EventDelegate target;
    public void Call()
    {
        target.Execute();
    }
}
