/// <summary>
/// Item subcategories numbered from 1: bow 1, mojo 2, shield 3, spear 4.
/// </summary>
public enum SubCategory
{
	bow = 1,
	mojo,
	shield,
	spear
}
