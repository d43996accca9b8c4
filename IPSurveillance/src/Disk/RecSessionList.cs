/*
 * Keeps RecSession entries on top of Hashlist under string session IDs. Each ID is stored both in
 * an ordered key collection and as the key of a value collection, so an entry can be found by ID
 * or by position.
 */
using System;
using System.Collections.Generic;
using IPSurveillance.Utils;

namespace IPSurveillance.Disk
{
    public class RecSessionList : Hashlist, ICloneable
    {
        public RecSessionList()
        {
        }

        /// <summary>
        /// Hides the base indexer and casts the stored value to RecSession, so a stored value of
        /// another type raises InvalidCastException.
        /// </summary>
        public new RecSession this[String strSessionID]
        {
            get
            {
                return (RecSession)base[strSessionID];
            }
        }

        public new RecSession this[int Index]
        {
            get
            {
                return (RecSession)base[Index];
            }
        }

        /// <summary>
        /// Updates both collections so that lookup by ID and lookup by position stay in step.
        /// </summary>
        public void Add(String strSessionID, RecSession recSession)
        {
            this.m_oKeys.Add(strSessionID);
            this.m_oValues.Add(strSessionID, recSession);
        }

        public Boolean Contains(String strSessionID)
        {
            return m_oValues.Contains(strSessionID);
        }

        public Boolean ContainsKey(String strSessionID)
        {
            return m_oValues.ContainsKey(strSessionID);
        }

        public void Remove(String strSessionID)
        {
            m_oValues.Remove(strSessionID);
            m_oKeys.Remove(strSessionID);
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares the original's key and
        /// value collections. A change made through either list shows in both.
        /// </summary>
        public Object Clone()
        {
            //shallow copy only
            Object obj = this.MemberwiseClone();
            return obj;
        }

        #endregion
    }
}
