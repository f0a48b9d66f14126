// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds and AsyncOperation (Unity engine API).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Game code cannot read it here; Unity's AsyncOperation has a public isDone property.
		/// </summary>
		internal bool isDone;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int resumeFrame;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal void Stop()
		{
			if (done) return;
			done = true;
			Host.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (Time.frameCount < resumeFrame) return false;
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= resumeAt - 1e-5f;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				default: return true;
			}
		}

		internal void Step()
		{
			while (!done)
			{
				if (stack.Count == 0) { Stop(); foreach (var w in waiters.ToArray()) if (!w.done && w.wait == this && w.Live()) w.Step(); return; }
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Host.LogException(e); Stop(); return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				wait = y;
				resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds ws) resumeAt = Time.time + ws.seconds;
				if (y is Coroutine c) { if (c.done) resumeFrame = Time.frameCount; else c.waiters.Add(this); }
				return;
			}
		}

		internal bool Live() => !owner.destroyed && owner.gameObject.activeInHierarchy;
	}
}
