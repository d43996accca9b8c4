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
		RS485, RS232,
		PTZRS485 = RS485,
		/// <summary>
		/// Приёмник DV840: команды идут через dv840output, не через RS485/RS232
		/// </summary>
		Receiver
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
		string cmdTiltUp(int speed);

		/// <summary>
		/// Get the cmd to tilt down
		/// </summary>
		string cmdTiltDown(int speed);

		/// <summary>
		/// Get the cmd to pan left
		/// </summary>
		string cmdPanLeft(int speed);

		/// <summary>
		/// Get the cmd to pan right
		/// </summary>
		string cmdPanRight(int speed);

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
		/// Get the cmd to auto-scan
		/// </summary>
		string cmdAutoScan
		{ get; }

		/// <summary>
		/// Get the cmd to stop auto-scan
		/// </summary>
		string cmdAutoScanStop
		{ get; }

		/// <summary>
		/// Каманда перехода к указанной точке
		/// </summary>
		/// <param name="number">Номер точки</param>
		string cmdGotoLocaion(int number);

		/// <summary>
		/// Каманда сохранения точки
		/// </summary>
		/// <param name="number">Номер точки</param>
		string cmdSetLocation(int number);

		/// <summary>
		/// Каманда удаления точки
		/// </summary>
		/// <param name="number">Номер точки</param>
		string cmdLocationDelete(int number);

		/// <summary>
		/// Закончить движение здесь, например остановить линию переходов
		/// в случае Pelco команды не существует
		/// </summary>
		/// <param name="number">Группа действий: 0 движение, 1 фокус, 2 зум</param>
		string cmdEndOper(int number);

		/// <summary>
		/// Меню камеры
		/// </summary>
		string cmdMenu
		{ get; }

		/// <summary>
		/// Запись, остановка и запуск маршрута
		/// </summary>
		string cmdPatternStart
		{ get; }

		string cmdPatternStop
		{ get; }

		string cmdPatternRun
		{ get; }

		/// <summary>
		/// Поворот на 180 градусов
		/// </summary>
		string cmdFlip
		{ get; }

		/// <summary>
		/// Возврат в нулевую точку
		/// </summary>
		string cmdZero
		{ get; }

		/// <summary>
		/// Движение по диагонали
		/// </summary>
		/// <param name="panspd">Скорость по горизонтали</param>
		/// <param name="tiltspd">Скорость по вертикали</param>
		string cmdTopLeft(int panspd, int tiltspd);

		string cmdTopRight(int panspd, int tiltspd);

		string cmdBottomLeft(int panspd, int tiltspd);

		string cmdBottomRight(int panspd, int tiltspd);
	}

}
