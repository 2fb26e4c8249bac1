/// <summary>
/// One gear slot: its status and the id of the relic equipped there (0 = none).
/// </summary>
public class BTGearRelic
{
	public STATUS_GEAR _statusGear;
	public uint _idRelic;

	public BTGearRelic(STATUS_GEAR status, uint idRelic)
	{
		_statusGear = status;
		_idRelic = idRelic;
	}
}
