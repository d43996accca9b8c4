namespace PtzPluginInterface
{
	/// <summary>
	/// Протокол управления
	/// </summary>
	public enum PtzProtocol
	{
		/// <summary>
		/// RS485 is 0 and RS232 is 1; reordering changes any stored numeric values.
		/// </summary>
		RS485, RS232
	}

	/// <summary>
	/// Intrerface for PTZ-extension
	/// </summary>
	public interface IPtzInfo
	{
		/// <summary>
		/// Получить название модели камеры
		/// по этому можно найти файл, описывающий команды для камеры
		/// </summary>
		string PtzModelName
		{
			// Used to find the command description file for this camera model, so it must stay
			// stable across versions.
			get;
		}

		/// <summary>
		/// Минимальный ID камеры в канале
		/// для Sony 0 или 1 в зависимости от режима 485/DIP
		/// </summary>
		ushort MinPtzID
		{ get; }

		/// <summary>
		/// Максимальный ID камеры в канале
		/// для Sony 0 или 1 в зависимости от режима 485/DIP
		/// </summary>
		ushort MaxPtzID
		{ get; }

		/// <summary>
		/// ID камеры в канале
		/// для Sony 0 или 1 в зависимости от режима 485/DIP
		/// </summary>
		ushort PtzID
		{ get; set; }

		/// <summary>
		/// Используемый протокол связи
		/// </summary>
		PtzProtocol PtzProtocolType
		{ get; set; }
		

		/// <summary>
		/// Get the cmd to tilt up
		/// далее все строковые переменные - hex-строки
		/// </summary>
		string cmdTiltUp
		{ get; }

		/// <summary>
		/// Get the cmd to tilt down
		/// </summary>
		string cmdTiltDown
		{ get; }

		/// <summary>
		/// Get the cmd to pan left
		/// </summary>
		string cmdPanLeft
		{ get; }

		/// <summary>
		/// Get the cmd to pan right
		/// </summary>
		string cmdPanRight
		{ get; }

		/// <summary>
		/// Get the cmd to step up
		/// </summary>
		string cmdStepUp
		{ get; }

		/// <summary>
		/// Get the cmd to step down
		/// </summary>
		string cmdStepDown
		{ get; }

		/// <summary>
		/// Get the cmd to step left
		/// </summary>
		string cmdStepLeft
		{ get; }

		/// <summary>
		/// Get the cmd to step right
		/// </summary>
		string cmdStepRight
		{ get; }

		/// <summary>
		/// Get the cmd to zoom in
		/// </summary>
		string cmdZoomIn
		{ get; }

		/// <summary>
		/// Get the cmd to zoom out
		/// </summary>
		string cmdZoomOut
		{ get; }


		/// <summary>
		/// Get the cmd to aperture enlarge
		/// </summary>
		string cmdApertureEnlarge
		{ get; }

		/// <summary>
		/// Get the cmd to aperture dwindle
		/// </summary>
		string cmdApertureDwindle
		{ get; }

		/// <summary>
		/// Get the cmd to focus far
		/// </summary>
		string cmdFocusFar
		{ get; }

		/// <summary>
		/// Get the cmd to focus near
		/// </summary>
		string cmdFocusNear
		{ get; }

		/// <summary>
		/// Get the cmd to auto-pan
		/// </summary>
		string cmdAutoPan
		{ get; }

		/// <summary>
		/// Каманда перехода к указанной точке
		/// </summary>
		/// <param name="number">Номер точки</param>
		string cmdGotoLocaion(ushort number);

		/// <summary>
		/// Каманда сохранения точки
		/// </summary>
		/// <param name="number">Номер точки</param>
		string cmdSetLocation(ushort number);

		/// <summary>
		/// Закончить движение здесь, например остановить линию переходов
		/// в случае Pelco команды не существует
		/// </summary>
		string cmdEndOper
		{ get; }
	}

}
