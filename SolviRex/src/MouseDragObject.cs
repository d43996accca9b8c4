namespace SolviRex
{
	/// <summary>
	/// What a drag from the device tree or from a pane carries: the channel, and the pane it comes from (0 = none).
	/// </summary>
	public class MouseDragObject
	{
		private int channelID;
		private int sourceScreenID;

		public MouseDragObject(int channelID)
		{
			this.channelID = channelID;
		}

		public int ChannelID
		{
			get { return this.channelID; }
		}

		public int SourceScreenID
		{
			get { return this.sourceScreenID; }
			set { this.sourceScreenID = value; }
		}
	}
}
