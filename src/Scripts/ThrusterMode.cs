/// <summary>
/// Thruster states: None, Normal and three boost levels.
/// </summary>
public enum ThrusterMode {
	None,
	Normal,
	BoostLow,
	BoostMed,
	BoostHigh
}
