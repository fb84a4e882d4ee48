public enum FightEventType {
	NONE,
	NORMAL,
	FOG,
	CRUMBLING,
	CAMOUFLAGE,
	SAND_STORM
}
