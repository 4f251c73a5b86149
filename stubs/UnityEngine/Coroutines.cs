// Stands in for Unity's coroutine handles and yield instructions (the engine's loop resumes them; see HeadlessEngine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Child, Custom, Async }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal bool m_Done;
		internal Wait m_Kind;
		internal int m_ReadyFrame;
		internal double m_ResumeAt;
		internal CustomYieldInstruction m_Custom;
		internal AsyncOperation m_Async;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// Resumes the coroutine once keepWaiting turns false.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	// A scene load started by Application.LoadLevelAsync: progress rises over a few frames, then the scene loads and isDone turns true.
	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;
		internal float m_Progress;
		internal bool m_IsDone;

		internal AsyncOperation()
		{
		}

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
	}
}
