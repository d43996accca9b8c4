namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
	/// <summary>
	/// The camera's storage card: CF or SD.
	/// </summary>
	public enum StorageType
	{
		Cf,
		Sd
	}

	/// <summary>
	/// Used and left space of a storage card, in bytes.
	/// </summary>
	public class StorageCapacity
	{
		public long used;
		public long left;
	}
}
