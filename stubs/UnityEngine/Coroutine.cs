// Stands in for the engine's Coroutine: a running IEnumerator of a MonoBehaviour. Yielding null waits
// a frame; WaitForSeconds waits game time; a Coroutine waits for it to end; an IEnumerator runs nested;
// any other object with a bool isDone property (AsyncOperation, WWW) waits until isDone.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string strMethod;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double dResumeTime;
		internal int iFrame;
		internal bool bDone;

		internal bool Ready()
		{
			// A coroutine waiting for another one goes on as soon as that one ends.
			if (wait is Coroutine)
				return ((Coroutine)wait).bDone;
			if (iFrame == Time.frameCount)
				return false;
			if (wait is WaitForSeconds)
				return Time.dTime >= dResumeTime - 1e-6;
			if (wait == null)
				return true;
			System.Reflection.PropertyInfo p = wait.GetType().GetProperty("isDone");
			return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(wait);
		}

		// Runs the coroutine to its next wait.
		internal void Advance()
		{
			while (!bDone)
			{
				IEnumerator top = stack.Peek();
				bool bMore;
				try
				{
					bMore = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					bDone = true;
					return;
				}
				if (!bMore)
				{
					stack.Pop();
					bDone = stack.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				wait = y;
				iFrame = Time.frameCount;
				if (y is WaitForSeconds)
					dResumeTime = Time.dTime + ((WaitForSeconds)y).fSeconds;
				return;
			}
		}
	}
}
