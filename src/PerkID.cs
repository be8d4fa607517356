/// <summary>
/// Perk1 to Perk8 take values 1 to 8, with None as 0.
/// </summary>
public enum PerkID {
	None, Perk1, Perk2, Perk3, Perk4, Perk5, Perk6, Perk7, Perk8
}
