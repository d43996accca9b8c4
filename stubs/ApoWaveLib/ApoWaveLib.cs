// Stands in for ApoWaveLib, the sound output library AudioPlayer/AudioPlayerProxy.cs calls: this
// host has no sound device, so a wave is taken and not played.
namespace ApoWaveLib
{
	public enum ApoWaveFormat
	{
		APOWF_8KHz8Bit
	}

	public class ApoWaveWapper
	{
		public ApoWaveWapper(byte[] buffer, ApoWaveFormat format)
		{
		}
	}

	public class ApoWavePlayer
	{
		private bool initialed;

		public void InitialPlayer()
		{
			initialed = true;
		}

		public void DestoryPlayer()
		{
			initialed = false;
		}

		public void PlayWave(ApoWaveWapper wave)
		{
			if (!initialed)
				throw new System.InvalidOperationException("ApoWavePlayer not initialed");
		}
	}
}
