/*
 * Stacks windows in depth through shared static counters. Each WindowBaseStart pushes a window 5
 * more units along negative z, and each WindowBaseDestroy must pair with one start.
 */
using UnityEngine;

public abstract class WindowBase : MonoBehaviour
{
	static int sDepthCount = 0;
	static int sDepthRenderQueue = 0;

	public void WindowBaseStart ()
	{
		sDepthCount++;
		sDepthRenderQueue++;
		transform.localPosition = new Vector3(0, 0, -(5.0f * sDepthCount));
	}
	
	public void WindowBaseDestroy()
	{		
		sDepthCount--;
		// The render-queue counter resets only when the last open window closes.
		if (sDepthCount == 0) {		
			sDepthRenderQueue = 0;
		}	
	}
	
	public void Show()
	{
	}
}
