namespace IPSurveillance.Utils
{
	/// <summary>
	/// Raised by ScanNetDevices for each discovery reply.
	/// </summary>
	public delegate void DelegateDeviceFound(object sender, DevicePacket e);
}
