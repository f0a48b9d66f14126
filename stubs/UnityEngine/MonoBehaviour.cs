// Stand-in for UnityEngine.MonoBehaviour (Unity engine API): coroutines, Invoke and by-name calls, written from the game's calls.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);
		public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);
		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			var m = Host.Method(GetType(), methodName, hasValue ? 1 : 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanRun()) return null;
			return Begin(Host.Call(this, m, value) as IEnumerator, methodName);
		}

		bool CanRun()
		{
			if (!destroyed && gameObject.activeInHierarchy) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return false;
		}

		Coroutine Begin(IEnumerator routine, string method)
		{
			if (routine == null || !CanRun()) return null;
			var co = new Coroutine { owner = this, routine = routine, method = method };
			co.stack.Push(routine);
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var co in Host.coroutines.ToArray()) if (co.owner == (object)this && co.method == methodName) co.Stop();
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in Host.coroutines.ToArray()) if (co.owner == (object)this && co.routine == routine) co.Stop();
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == (object)this) routine.Stop(); }
		public void StopAllCoroutines()
		{
			foreach (var co in Host.coroutines.ToArray()) if (co.owner == (object)this) co.Stop();
		}

		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1f });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == (object)this);
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
		public bool IsInvoking() => Host.invokes.Any(i => i.owner == (object)this);
		public bool IsInvoking(string methodName) => Host.invokes.Any(i => i.owner == (object)this && i.method == methodName);
	}
}
