/*
 * Starts, stops and disposes a fixed array of sequence players as one group, in array order.
 * Disposing only stops them, and the array is shared with the caller rather than copied.
 */
using System;

namespace IPSurveillance.Forms.Controls
{
    /// <summary>
    /// Runs the sequence players of all panes together.
    /// </summary>
    public class SeqPlayerManager : IDisposable
    {
        private SeqPlayer[] mPlayers;

        public SeqPlayerManager(SeqPlayer[] players)
        {
            mPlayers = players;
        }

        public SeqPlayer[] GetAllPlayItems()
        {
            return mPlayers;
        }

        public void PlayAll()
        {
            foreach (SeqPlayer player in mPlayers)
                player.Play();
        }

        public void StopAll()
        {
            foreach (SeqPlayer player in mPlayers)
                player.Stop();
        }

        public void Dispose()
        {
            StopAll();
        }
    }
}
