using System;
using System.Collections;

namespace IPSurveillance.Utils
{
	/// <summary>
	/// Keyed list: m_oValues finds an item by its key, m_oKeys keeps the keys in order for access
	/// by index. Subclasses add to and remove from both.
	/// </summary>
	public class Hashlist
	{
		protected ArrayList m_oKeys = new ArrayList();
		protected Hashtable m_oValues = new Hashtable();

		public object this[string key]
		{
			get { return m_oValues[key]; }
		}

		public object this[int index]
		{
			get { return m_oValues[m_oKeys[index]]; }
		}

		public int Count
		{
			get { return m_oKeys.Count; }
		}

		public void Clear()
		{
			m_oKeys.Clear();
			m_oValues.Clear();
		}
	}
}
