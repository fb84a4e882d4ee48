/// <summary>
/// Adds thirteen float pl_ values on top of ObjectWithCaract: life, mana and stamina with their max
/// values, plus str, armor, mag, mr, speed, crit and parade.
/// </summary>
public class ObjectWithPLCaract : ObjectWithCaract
{
	public float pl_life {get; set;}
	public float pl_mana {get; set;}
	public float pl_stamina {get; set;}
	public float pl_maxLife {get; set;}
	public float pl_maxMana {get; set;}
	public float pl_maxStamina {get; set;}
	public float pl_str {get; set;}
	public float pl_armor {get; set;}
	public float pl_mag {get; set;}
	public float pl_mr {get; set;}
	public float pl_speed {get; set;}
	public float pl_crit {get; set;}
	public float pl_parade {get; set;}
}
