// Stands in for UnityEngine.Behaviour and MonoBehaviour: the enabled switch, coroutines and the Invoke family.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				HeadlessEngine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_EnabledSent; } }

		internal override bool IsSwitchedOn { get { return m_Enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		// ----- coroutines -----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return HeadlessEngine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result;
			if (!HeadlessEngine.CallMethod(this, methodName, true, value, out result)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			return routine != null ? HeadlessEngine.StartCoroutine(this, routine, methodName) : null;
		}

		public void StopCoroutine(string methodName)
		{
			HeadlessEngine.StopCoroutines(this, c => c.m_MethodName == methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			HeadlessEngine.StopCoroutines(this, c => c.m_Routine == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			HeadlessEngine.StopCoroutines(this, c => c == routine);
		}

		public void StopAllCoroutines()
		{
			HeadlessEngine.StopCoroutines(this, c => true);
		}

		// ----- Invoke -----

		public void Invoke(string methodName, float time)
		{
			HeadlessEngine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			HeadlessEngine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			HeadlessEngine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			HeadlessEngine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return HeadlessEngine.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return HeadlessEngine.IsInvoking(this, methodName);
		}
	}
}
