using UnityEngine;

/// <summary>
/// Interface for classes that need events corresponding to gaze and triggers.
/// 
/// We separate this out from GvrExecuteEventHandler's interface. In that
/// common use case, an object only needs OnHoverEnter and other events, and
/// then it will be forwarded onto all its children, too.
/// However, by splitting this out, we prevent situations where a child object
/// may want to listen for hover events, but its parent does. With this
/// interface, both parent and child can independently respond to hover.
/// </summary>
public interface IGvrGazeResponder
{
	/// <summary>Called when the user is looking on a GameObject with this script,
	/// as long as it is set to an appropriate layer (see GvrGaze).</summary>
	void OnGazeEnter();

	/// <summary>Called when the user stops looking on the GameObject, after
	/// OnGazeEnter was already called.</summary>
	void OnGazeExit();

	/// <summary>Called when the Trigger event is sent to the object being gazed at.</summary>
	void OnGazeTrigger();
}
