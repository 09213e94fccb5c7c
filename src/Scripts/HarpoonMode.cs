/// <summary>
/// Harpoon states: None, three charge levels, then Fire.
/// </summary>
public enum HarpoonMode {
	None,
	LowCharging,
	MedCharging,
	HighCharging,
	Fire
}
