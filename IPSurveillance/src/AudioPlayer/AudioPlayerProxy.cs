/*
 * Keeps one shared static wave player for the application. InitProxy must run first to build the
 * player and the preloaded alarm sound. PlayWave then plays audio supplied by the caller, and
 * PlayAlarm replays the stored alarm. Both throw while no player exists, before InitProxy or after
 * DestoryProxy.
 */
using System;

using ApoWaveLib;
using IPSurveillance.Utils;

namespace IPSurveillance.AudioPlayer
{
    public class AudioPlayerProxy
    {
        private static ApoWaveWapper m_AlarmSoundWapper;
        private static ApoWavePlayer wavePlayer;

        public static void InitProxy()
        {
            // Loaded once from the embedded alarmring.wav resource as 8 kHz 8-bit audio and reused
            // by every PlayAlarm call.
            m_AlarmSoundWapper = new ApoWaveWapper(ConvertFunction.TransferRscToArray("IPSurveillance.AudioPlayer.alarmring.wav"), 
                                                    ApoWaveFormat.APOWF_8KHz8Bit);
            wavePlayer = new ApoWavePlayer();
            wavePlayer.InitialPlayer();
        }

        public static void DestoryProxy()
        {
            if (wavePlayer != null)
            {
                wavePlayer.DestoryPlayer();
                // Clearing the field makes later play calls throw until InitProxy runs again; a
                // second DestoryProxy call does nothing.
                wavePlayer = null;
            }
        }

        public static void PlayWave(byte[] audioBuffer, ApoWaveFormat format)
        {
            if (wavePlayer != null)
            {
                ApoWaveWapper audioWave = new ApoWaveWapper(audioBuffer, format);
                wavePlayer.PlayWave(audioWave);
            }
            else
            {
                throw new Exception("[AudioPlayerProxy] not be initialed!");
            }            
        }

        public static void PlayAlarm()
        {
            if (wavePlayer != null)
            {
                wavePlayer.PlayWave(m_AlarmSoundWapper);
            }
            else
            {
                throw new Exception("[AudioPlayerProxy] not be initialed!");
            }
        }
    }
}
