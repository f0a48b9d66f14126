// Stand-in for UnityEngine.Behaviour (Unity engine API): enabled sends OnEnable/OnDisable, written from the game's calls.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!destroyed && awoken && gameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
