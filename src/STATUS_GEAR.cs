/// <summary>
/// State of a gear slot. A slot holding a relic is EQUIP; a saved EQUIP with relic id 0 loads as
/// OPEN (BTLocalUser.AssignGearRelic).
/// </summary>
public enum STATUS_GEAR {
	OPEN = 0,
	EQUIP = 1,
	LOCKED = 2,
}
