// Stands in for Unity's AnimationCurve and Keyframe (keys evaluated with straight lines between them).
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// Kept sorted by time.
		public Keyframe[] keys {
			get { return (Keyframe[])m_Keys.Clone(); }
			set {
				m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return m_Keys.Length; } }

		// Before the first key and after the last the curve holds that key's value.
		public float Evaluate(float time) {
			if (m_Keys.Length == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++) {
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				if (time <= b.time) {
					float span = b.time - a.time;
					return span > 0f ? a.value + (b.value - a.value) * ((time - a.time) / span) : b.value;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}
