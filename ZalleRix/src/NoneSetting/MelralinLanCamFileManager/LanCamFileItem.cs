using System;
using System.Windows.Forms;

namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
	/// <summary>
	/// Kind of a storage item; the value is also the image index in the file tree.
	/// </summary>
	public enum LanCamFileItemType
	{
		TYPE_UNKNOW,
		TYPE_TAG,
		TYPE_JPG,
		TYPE_AVI
	}

	/// <summary>
	/// One file on the camera's storage card; size in K bytes.
	/// </summary>
	public class LanCamFileItem
	{
		public string fileName;
		public LanCamFileItemType type;
		public DateTime time;
		public long size;
	}

	/// <summary>
	/// The alarm a TAG file records: its first and last picture time and the picture count.
	/// </summary>
	public class LanCamFileAlarm
	{
		public DateTime startTime;
		public DateTime stopTime;
		public int count;
	}

	/// <summary>
	/// Tree node of a storage item; alarm is filled when the pictures of a TAG are listed.
	/// </summary>
	public class LanCamFileItemNode : TreeNode
	{
		private LanCamFileItem item;
		public LanCamFileAlarm alarm;

		public LanCamFileItemNode(LanCamFileItem item) : base(item.fileName, (int)item.type, (int)item.type)
		{
			this.item = item;
		}

		public LanCamFileItem Item
		{
			get { return item; }
		}
	}
}
