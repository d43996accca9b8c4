/*
 * Contract for file operations on a storage of a given StorageType: two file-list requests,
 * fetching a file as a stream, deleting, formatting and reading the capacity.
 */
using System.IO;

namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
	/// <summary>
	/// The camera commands CtrlLanCamFileManager works through.
	/// </summary>
	public interface IDFileManager
	{
		Stream ReceiveFileList(string fileName, StorageType type);
		Stream ReceiveFileList2(string fileName, StorageType type);
		void SendFormatCommand(StorageType type);
		void SendDeleteCommand(string fileName, StorageType type);
		StorageCapacity SendStorageCapacityCommand(StorageType type);
		Stream SendReceiveFileCommand(string fileName, StorageType type);
	}
}
