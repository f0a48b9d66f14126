// Stand-in for UnityEngine.MonoBehaviour (Unity engine API): coroutines, Invoke and by-name calls, written from the game's calls.
using System.Collections;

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
			return Begin(Host.Call(this, m, value) as IEnumerator, methodName);
		}

		Coroutine Begin(IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, method = method };
			co.stack.Push(routine);
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var co in Host.coroutines.ToArray()) if (co.owner == (object)this && co.method == methodName) co.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (var co in Host.coroutines.ToArray()) if (co.owner == (object)this) co.Stop();
		}

		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1f });
		/// <summary>
		/// Here a repeat rate of zero or less runs the method once. Unity throws for any rate at or
		/// below 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
	}
}
