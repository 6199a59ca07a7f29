// Stands in for UnityEngine.Animator and AnimatorStateInfo: no animation runs; parameters are kept,
// and SetTrigger (layer 0) and Play set the state that GetCurrentAnimatorStateInfo reports.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string m_name;

		internal AnimatorStateInfo(string name) => m_name = name;

		public bool IsName(string name) => name == m_name;
	}

	public class Animator : Behaviour
	{
		// not copied by Instantiate: a copy starts with its own
		[NonSerialized] readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		[NonSerialized] readonly Dictionary<int, string> m_states = new Dictionary<int, string>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) => m_parameters[name] = value;
		public void SetInteger(string name, int value) => m_parameters[name] = value;

		public void SetTrigger(string name) => m_states[0] = name;
		public void Play(string stateName, int layer, float normalizedTime) => m_states[layer] = stateName;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
			new AnimatorStateInfo(m_states.TryGetValue(layerIndex, out string name) ? name : null);
	}
}
