/*
 * Keeps one list of running tweens that survives scene loads and steps them every fixed step.
 * Tweens register through AddTransition. FixedUpdate spends each tween's delay, runs it, and
 * unlinks those that return false. Remove uses the shared cursor Next_ForFixedUpdate so it stays
 * valid when a callback calls it mid-loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayObjectTransitionManager : MonoBehaviour
{

	public static PlayObjectTransitionManager shared = null;
	
	private LinkedListNode<PlayObjectTransitionBase> Next_ForFixedUpdate;
	private LinkedList<PlayObjectTransitionBase> LListTransition = new LinkedList<PlayObjectTransitionBase>();
	// Use this for initialization
	void Awake()
	{
		shared = this;
		DontDestroyOnLoad( gameObject );
	}

	public void FixedUpdate()
	{
		for (LinkedListNode<PlayObjectTransitionBase> node = LListTransition.First; node != null; node = Next_ForFixedUpdate)
		{
			Next_ForFixedUpdate = node.Next;

			if (node.Value.fDelay > 0.0f)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, and the tween runs on
				// the same step its delay reaches 0 or below.
				node.Value.fDelay -= Time.deltaTime;
			}

			if (node.Value.fDelay <= 0.0f)
			{
				if (node.Value.FixedUpdate() == false)
				{
					// Skips the unlink when the node has already left the list, for instance after
					// a callback called ClearAll.
					if (node.List != null)
					{
						LListTransition.Remove(node);
					}
				}
			}
		}
	}

	public void AddTransition( PlayObjectTransitionBase transition )
	{
		LListTransition.AddLast( transition );
	}


	public bool IsContain(PlayObjectBase playObjectBase)
	{		
		LinkedListNode<PlayObjectTransitionBase> nNext;
		for (LinkedListNode<PlayObjectTransitionBase> node = LListTransition.First; node != null; node = nNext)
		{
			nNext = node.Next;
			if (node.Value.playObjectBase == playObjectBase)
			{
				return true;
			}
		}

		return false;
	}

	public void Remove( PlayObjectBase playObjectBase )
	{
		int nCount = LListTransition.Count;
		if( nCount == 0 )
		{
			return;
		}

		LinkedListNode<PlayObjectTransitionBase> nNext;
		for (LinkedListNode<PlayObjectTransitionBase> node = LListTransition.First; node != null; node = nNext)
		{
			nNext = node.Next;
			if (node.Value.playObjectBase == playObjectBase)
			{
				if ( Next_ForFixedUpdate == node )
				{
					// Moves the loop's cursor past a node about to be unlinked, so FixedUpdate
					// does not follow a detached node.
					Next_ForFixedUpdate = Next_ForFixedUpdate.Next;
				}
				LListTransition.Remove(node);
			}
		}
	}
	
	public void ClearAll()
	{
		LListTransition.Clear();
	}

	void OnDestroy()
	{
		if( BF2Global.bOnApplicationQuit == true )
		{
			return;
		}
		LListTransition.Clear();
	}
}
